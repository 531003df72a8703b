/*
 * Shows an enumeration answer as text inside an input box: the enumeration value converted to a
 * string for a Response, or the stored special answer text. SelectedText picks that text from the
 * data value. GetIntrinsicSize measures the text with the control's font to size the box, and
 * RenderUserValue draws the same text left-aligned and vertically centred, returning whether
 * anything was drawn. When there is no text, the base size is kept and nothing is drawn.
 */
using System.Drawing;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using iTextSharp.text;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Shows the code of an enumeration answer as plain text, or the special answer text.
    /// </summary>
    public class PdfEnumerationTextboxControl : PdfDataValueControl<IEnumerationTextBox>
    {
        #region Constructor

        public PdfEnumerationTextboxControl(IEnumerationTextBox control, IDataValueObject dataField,
            PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator)
        {
        }

        #endregion

        #region Methods

        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            var baseSize = base.GetIntrinsicSize(availableWidth, availableHeight);
            var selectedText = SelectedText;
            if (!string.IsNullOrEmpty(selectedText))
            {
                // When there is text to show, the measured text size replaces the base size, with
                // 5 units of horizontal padding.
                baseSize = TextAdapter.CalculateTextDimensions(Content, selectedText, Control.Font);
                // The height also comes from the measured text rather than the base size. For
                // example, text measuring 40 by 12 gives a size of 45 by 12.
                baseSize.Width += 5;
            }

            return baseSize;
        }

        public virtual string SelectedText
        {
            get
            {
                // A null data object gives an empty string, so sizing falls back to the base size
                // and nothing is rendered.
                if (DataValueObject != null)
                {

                    // An Answer that is not an enumeration value, and every other status, produce
                    // an empty string.
                    switch (DataValueObject.DataValue.AnswerStatus)
                    {
                        case Data.DataValues.AnswerStatus.Response:
                            {
                                var enumValue = DataValueObject.DataValue as Data.DataValues.IEnumerationValue;
                                if (enumValue != null)
                                {
                                    return enumValue.Value.ToString();
                                }
                                break;
                            }
                        case Data.DataValues.AnswerStatus.SpecialAnswer:
                            {
                                // The special answer is returned as stored. If it is null or
                                // empty, the callers treat it the same as no value.
                                return DataValueObject.DataValue.SpecialAnswer;
                            }
                    }
                }

                return string.Empty;
            }
        }

        public override bool RenderUserValue()
        {
            var renderedValue = false;
            var selectedText = SelectedText;

            // Returns false when nothing was drawn.
            if (!string.IsNullOrEmpty(selectedText))
            {
                var text = new Phrase(selectedText, FontAdapter.Convert(Control.Font));
                // Text goes inside the input text rectangle derived from BoundingBox, using
                // Control.Font so it matches the width measured in GetIntrinsicSize.
                var inputRectangle = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, text, inputRectangle, HorizontalAlignment.Left,
                    VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);

                renderedValue = true;
            }

            return renderedValue;
        }

        #endregion
    }
}
