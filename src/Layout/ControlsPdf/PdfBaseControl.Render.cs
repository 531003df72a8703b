using System;
using System.Drawing;
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Rectangle = iTextSharp.text.Rectangle;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// The background and text measuring half of the PDF control base class.
    /// </summary>
    public abstract partial class PdfBaseControl<TBlaiseControl>
    {
        /// <summary>
        /// Main rendering routine for backgrounds: fills the path of DrawPath with the control's
        /// background brush. Overridden by controls that draw a fixed background.
        /// </summary>
        public virtual void RenderBackground()
        {
            IBrush brush;
            var hasBackground = Control as IHasBackgroundDefined;
            // Without a background brush nothing is filled, so the page shows through.
            if (hasBackground == null || !hasBackground.BackgroundDefined(out brush) || brush == null)
                return;

            var gradient = brush as ILinearGradientBrush;
            if (gradient != null)
            {
                // The gradient shading paints the whole clip, so the clip is the control's outline.
                DrawPath();
                Content.Clip();
                Content.NewPath();
                ColorAdapter.RenderGradient(PdfCreator.Writer, Content, gradient, BoundingBox);
                return;
            }

            var color = ColorAdapter.ConvertBrush(brush);
            // A PDF fill has no alpha, so a transparent brush is not filled at all.
            if (color.IsTransparent())
                return;
            DrawPath();
            Content.SetColorFill(color);
            Content.Fill();
        }

        /// <summary>
        /// One line of text is measured by GetTextSize; multi-line text is laid out in the
        /// available width, and its height is the space the lines take.
        /// </summary>
        public virtual SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
        {
            var size = GetTextSize(s, fontInfo);
            if (!multiLine || s == null || size.Width <= availableWidth)
                return size;

            var column = new Rectangle(0, 0, availableWidth, Math.Max(availableHeight, PdfCreator.Settings.TargetHeight));
            var phrase = new Phrase(s, FontAdapter.Convert(fontInfo));
            float end = TextAdapter.RenderTextColumn(Content, column, phrase, Element.ALIGN_LEFT, true, PdfCreator.Settings.LeftToRight);
            return new SizeF(availableWidth, column.Top - end);
        }
    }
}
