/*
 * Renders a classification field. When user values are displayed, it shows the field's
 * classification value as left-aligned, vertically centred text and sizes the control to fit that
 * text.
 */
using System.Drawing;
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfClassificationControl : PdfFieldControl<IClassificationControl>
    {
        public PdfClassificationControl(IClassificationControl control, DataField dataField, PdfCreator pdfCreator) : base(control, dataField, pdfCreator) { }

        /// <summary>
        /// When a value exists, the text's own height and its width plus 5 replace the base size
        /// entirely, so the base page clamping does not apply. For text 40 wide, the result is 45
        /// wide.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            var size = base.GetIntrinsicSize(availableWidth, availableHeight);
            var vs = SelectedText;
            if (Field != null && !string.IsNullOrEmpty(vs))
            {
                size = TextAdapter.CalculateTextDimensions(Content, vs, Control.Font);
                size.Width += 5; // for extra padding around text
            }
            return size;
        }

        public virtual string SelectedText
        {
            // A missing field yields an empty string, so neither sizing nor rendering uses any
            // text.
            get { return Field == null ? string.Empty : Field.ClassificationValue; }
        }

        public override bool RenderUserValue()
        {
            var isRendered = false;
            var vs = SelectedText;
            if (Field != null && !string.IsNullOrEmpty(vs))
            {
                // The text goes in the input rectangle derived from the bounding box. Returning
                // true makes RenderControl skip the watermark.
                var phrase = new Phrase(vs, FontAdapter.Convert(Control.Font));
                var inputRect = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, phrase, inputRect, HorizontalAlignment.Left, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
                isRendered = true;
            }

            return isRendered;
        }
    }
}
