/*
 * Sizes a read-only text control for PDF layout. It starts from the base size and caps the width
 * to the available width. When the control supplies rich text, it finds the height by laying that
 * text out in a very tall column. The font and horizontal alignment for that pass come from the
 * control when it offers them.
 */
using System.Drawing;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.ControlsPdf.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System;
namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class communicating with DataContract to draw correct control based on data value/layout
    /// </summary>
    public class PdfTextControl : PdfBaseControl<ITextControl>
    {
        public PdfTextControl(ITextControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator) {}

        /// <summary>
        /// Only the width cap and the measured height change the base result; with no text or no
        /// IHasGetText, the base size is returned except for the width cap.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            SizeF intrinsicSize = base.GetIntrinsicSize(availableWidth, availableHeight);

            if (availableWidth > 0)
            {
                // Always make the text fit, internally we need availableWidth to make the text fit
                intrinsicSize.Width = Math.Min(availableWidth, intrinsicSize.Width);
            }

            // A0 height (3370 points) serves as a column tall enough that ordinary text never runs
            // out of room during measurement.
            float heightA4Portrait = iTextSharp.text.PageSize.A0.Height;
            // Column width is the available width when one is given, otherwise the already capped
            // intrinsic width.
            var rect = new iTextSharp.text.Rectangle(0, 0, availableWidth > 0 ? availableWidth : intrinsicSize.Width, heightA4Portrait);

            var withText = (Control as IHasGetText);
            if(null != withText)
            {
                IRichText text = withText.GetText();

                // Measure Isn't hard, rendering in a rectangle makes it rather cumbersome
                if (null != text)
                {
                    var hasFont = this.Control as IHasFont;
                    IFontInfo fontInfo = null;
                    if (null != hasFont)
                    {
                        fontInfo = hasFont.Font;
                    }

                    // Left is the fallback when the control reports no alignment, since
                    // GetHorizontalTextAlignment returns a nullable value.
                    HorizontalAlignment align = HorizontalAlignment.Left;
                    if (null != Control)
                    {
                        IHasGetHorizontalTextAlignment textAlign = this.Control;
                        if(null != textAlign && textAlign.GetHorizontalTextAlignment().HasValue)
                        {
                        	align = textAlign.GetHorizontalTextAlignment().Value;
                        }
                    }

                    Phrase phrase = TextAdapter.CreatePhrase(text, fontInfo, PdfCreator);
                    // The result is read as the y position where the text ended, so the height is
                    // the column top minus it: text ending at y = 3300 gives a height of 70
                    // points. The true argument is passed along with the converted alignment and
                    // direction.
                    intrinsicSize.Height = heightA4Portrait - this.TextAdapter.RenderTextColumn(
                        this.Content, rect, phrase,
                        AlignmentAdapter.Instance.Convert(align),
                        true,
                        this.PdfCreator.Settings.LeftToRight);

                }
            }

            return intrinsicSize;
        }
    }
}
