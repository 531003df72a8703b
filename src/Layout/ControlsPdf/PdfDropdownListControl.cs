/*
 * Draws a dropdown list control into a PDF as a light gray rectangle with a dark gray border and a
 * downward chevron at its right edge. GetIntrinsicSize reserves room for that chevron.
 * RenderBackground and RenderBorder both rebuild the same rectangle through DrawPath before
 * filling or stroking it. RenderUserValue shows the selected category's text when the question has
 * a response, and RenderWatermark draws the watermark text unchanged in the same input area.
 */
using System.Drawing;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using iTextSharp.text;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfDropdownListControl : PdfDataValueControl<IDropDownList>
    {
        #region Constructor

        public PdfDropdownListControl(IDropDownList control, IDataValueObject dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator)
        {
        }

        #endregion

        #region Methods

        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            var baseSize = base.GetIntrinsicSize(availableWidth, availableHeight);
            // The 12 units match the chevron RenderBorder draws between 12 and 6 units from the
            // right edge.
            baseSize.Width += 12; // Dropdown icon
            return baseSize;
        }
        
        /// <summary>
        /// A plain rectangle over the whole bounding box; the path is only built here and is
        /// painted by the calling method.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();
            Content.Rectangle(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Width, BoundingBox.Height);
            Content.ClosePath();
        }

        /// <summary>
        /// Fills the whole box, including the arrow area, with light gray.
        /// </summary>
        public override void RenderBackground()
        {
            DrawPath();
            Content.SetColorFill(ColorAdapter.WpfLightGray);
            Content.Fill();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();

            // Draw Dropdown arrow.
            Content.NewPath();
            // The 2-unit line runs from 12 units left of the right edge and 2 above centre, down
            // to 1 below centre, and back up at 6 units from the edge.
            Content.SetLineWidth(2);
            Content.MoveTo(BoundingBox.Right - 12, BoundingBox.VerticalCenter() + 2);
            Content.LineTo(BoundingBox.Right - 9, BoundingBox.VerticalCenter() - 1);
            Content.LineTo(BoundingBox.Right - 6, BoundingBox.VerticalCenter() + 2);
            Content.Stroke();
        }

        /// <summary>
        /// Returns true only when non-empty text was drawn, so an unanswered field or a category
        /// with empty text reports false.
        /// </summary>
        public override bool RenderUserValue()
        {
            var renderedValue = false;
            var selectedText = SelectedCategoryText;
            if (!string.IsNullOrEmpty(selectedText))
            {
                var text = new Phrase(selectedText, FontAdapter.Convert(Control.Font));
                var inputRectangle = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, text, inputRectangle, HorizontalAlignment.Left,
                    VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);

                renderedValue = true;
            }

            return renderedValue;
        }

        /// <summary>
        /// Empty unless a data value exists, its status is Response, it is an enumeration value and
        /// GetCategory finds a category for it.
        /// </summary>
        public virtual string SelectedCategoryText
        {
            get
            {
                if (DataValueObject != null &&
                    DataValueObject.DataValue.AnswerStatus == Data.DataValues.AnswerStatus.Response)
                {
                    var enumValue = DataValueObject.DataValue as Data.DataValues.IEnumerationValue;
                    if (enumValue != null)
                    {
                        var category = DataValueObject.GetCategory(enumValue.Value);
                        if (category != null)
                        {
                            return category.Text;
                        }
                    }
                }

                return string.Empty;
            }
        }

        public override void RenderWatermark()
        {
            var control = Control as IHasWatermark;
            if (control != null && !string.IsNullOrEmpty(control.Watermark))
            {
                var text = new Phrase(control.Watermark, FontAdapter.Convert(control.WatermarkFont));
                var inputRectangle = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, text, inputRectangle, HorizontalAlignment.Left,
                    VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
            }
        }

        #endregion
    }
}
