/*
 * Draws a category checkbox as a fixed square with a white fill, a dark gray one-point outline and
 * a diagonal cross when its category is selected. The base RenderControl calls these overrides in
 * the order background, border, text, then user value, so the cross sits on top. When a cross is
 * drawn, RenderControl skips the watermark.
 */
using System.Drawing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfCategoryCheckboxControl : PdfBaseControl<ICategoryCheckBox>
    {
        /// <summary>
        /// Inset, in points, of each end of the cross from the box corners.
        /// </summary>
        const float CrossMargin = 2;
        private readonly BaseCategory _category;

        public PdfCategoryCheckboxControl(ICategoryCheckBox control, BaseCategory category, PdfCreator pdfCreator) : base(control, pdfCreator) { _category = category; }

        /// <summary>
        /// Always 12 by 12, ignoring the available space as well as the base measurement and page
        /// clamping.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return new SizeF(12f, 12f);
        }

        /// <summary>
        /// Plain rectangle with no corner radius and no PathDrawn events, so the border is stroked
        /// in one piece rather than side by side.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();
            Content.Rectangle(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Width, BoundingBox.Height);
            Content.ClosePath();
        }

        public override void RenderBackground()
        {
            DrawPath();
            Content.SetColorFill(iTextSharp.text.BaseColor.White);
            Content.Fill();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1f);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();
        }

        /// <summary>
        /// For a 12-point box at Left 0, Bottom 0, the two strokes run from (2,10) to (10,2) and
        /// from (2,2) to (10,10), an 8-point cross.
        /// </summary>
        public override bool RenderUserValue()
        {
            if (IsSelected)
            {
                Content.SetLineWidth(1f);
                Content.MoveTo(BoundingBox.Left + CrossMargin, BoundingBox.Top - CrossMargin);
                Content.LineTo(BoundingBox.Right - CrossMargin, BoundingBox.Bottom + CrossMargin);
                Content.Stroke();
                Content.MoveTo(BoundingBox.Left + CrossMargin, BoundingBox.Bottom + CrossMargin);
                Content.LineTo(BoundingBox.Right - CrossMargin, BoundingBox.Top - CrossMargin);
                Content.Stroke();
                return true;
            }
            return false;
        }

        public virtual bool IsSelected
        {
            get { return _category != null && _category.IsSelected && PdfCreator.Settings.DisplayUserValues; }
        }
    }
}
