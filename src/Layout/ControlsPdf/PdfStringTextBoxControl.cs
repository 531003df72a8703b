/*
 * Draws a PDF string text box from its control description and data field, relying on the base
 * data-value control for the shared rendering steps. The only drawing this class adds is the
 * watermark hint text.
 */
using System;
using System.Drawing;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class communicating with DataContract to draw correct control based on data value/layout
    /// </summary>
    public class PdfStringTextBoxControl : PdfDataValueControl<IStringTextBox>, IHasFontInfo
    {
        public PdfStringTextBoxControl(IStringTextBox control, IDataValueObject dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator) {}

        public FontInfo Font
        {
            get { return Control.Font; }
        }

        /// <summary>
        /// Returns the control's main font, the same value as Font, rather than a separate
        /// watermark font.
        /// </summary>
        public FontInfo WatermarkFont
        {
            get { return Control.Font; }
        }

        /// <summary>
        /// Draws only when the control implements IHasWatermark and its text is non-empty. The text
        /// uses that interface's WatermarkFont, sits on the left and is centred vertically in the
        /// text rectangle derived from the bounding box, and the writing direction comes from the
        /// creator settings.
        /// </summary>
        public override void RenderWatermark()
        {
            // First draw watermark (when applicable)
            var withWatermark = Control as IHasWatermark;
            if (withWatermark != null && !string.IsNullOrEmpty(withWatermark.Watermark))
            {
                var watermarkPhrase = new Phrase(withWatermark.Watermark, FontAdapter.Convert(withWatermark.WatermarkFont));
                var watermarkBoundingBox = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, watermarkPhrase, watermarkBoundingBox, HorizontalAlignment.Left, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
            }
        }
    }
}
