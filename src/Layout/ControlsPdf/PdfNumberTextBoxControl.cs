/*
 * Renders a number text box into the PDF: the answered decimal as left-aligned text, or else the
 * control's watermark. Both are drawn into the same input rectangle derived from the bounding box,
 * using the text direction from the PDF settings.
 */
using System.Drawing;
using iTextSharp.text;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfNumberTextBoxControl : PdfDataValueControl<INumberTextBox>, IHasFontInfo
    {
        #region Constructors

        public PdfNumberTextBoxControl(INumberTextBox control, IDataValueObject dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator)
        {
        }
        #endregion

        /// <summary>
        /// Both font properties return the control's single font, so the watermark font reported
        /// through IHasFontInfo is the same as the value font.
        /// </summary>
        public FontInfo Font
        {
            get { return Control.Font; }
        }

        public FontInfo WatermarkFont
        {
            get { return Control.Font; }
        }

        /// <summary>
        /// Draws the value only when the field has a real response and holds a decimal. It is
        /// formatted with the PDF settings' culture, so the decimal separator follows that culture.
        /// Returns whether anything was drawn.
        /// </summary>
        public override bool RenderUserValue()
        {
            var rendered = false;
            if (DataValueObject != null && DataValueObject.DataValue.AnswerStatus == AnswerStatus.Response)
            {
                var dataValue = DataValueObject.DataValue as IDataValue<decimal>;
                if (dataValue != null)
                {
                    var phrase = new Phrase(dataValue.Value.ToString(PdfCreator.Settings.Culture), FontAdapter.Convert(Control.Font));

                    var rectangle = TextAdapter.GetInputTextRectangle(BoundingBox);

                    TextAdapter.RenderTextAligned(Content, phrase, rectangle, Runtime.DataContract.Layout.Types.HorizontalAlignment.Left, Runtime.DataContract.Layout.Types.VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
                    rendered = true;
                }
            }
            return rendered;
        }

        public override void RenderWatermark()
        {
            // The watermark text and its font come from the control itself through IHasWatermark,
            // not from this class's WatermarkFont; a missing or empty watermark draws nothing.
            var hasWatermark = Control as IHasWatermark;
            if (hasWatermark != null && !string.IsNullOrEmpty(hasWatermark.Watermark))
            {
                var phrase = new Phrase(hasWatermark.Watermark, FontAdapter.Convert(hasWatermark.WatermarkFont));
                var rectangle = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, phrase, rectangle, Runtime.DataContract.Layout.Types.HorizontalAlignment.Left, Runtime.DataContract.Layout.Types.VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
            }
        }
    }
}
