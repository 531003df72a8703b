/*
 * Draws a 12-point special-answer radio button: an ellipse filling the bounding box with a 1-point
 * dark gray outline. It is filled light gray when selected and white otherwise, and a black dot is
 * added when selected. Selection needs both the special answer's flag and the setting to display
 * user values.
 */
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using SizeF = System.Drawing.SizeF;
using Color = iTextSharp.text.BaseColor;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfSpecialAnswerRadioButtonControl : PdfBaseControl<ISpecialAnswerRadioButton>
    {
        #region Fields
        /// <summary>
        /// Inset of the dot from each box edge, so a 12-point box leaves a 4-point dot.
        /// </summary>
        private const float CircleMargin = 4;
        #endregion
        #region Constructors

        public PdfSpecialAnswerRadioButtonControl(ISpecialAnswerRadioButton control, SpecialAnswer specialAnswer, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
            SpecialAnswer = specialAnswer;
        }

        #endregion
        #region Properties

        public SpecialAnswer SpecialAnswer { get; set; }
        #endregion

        #region Overrides

        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return new SizeF(12, 12);
        }

        public override void DrawPath()
        {
            Content.NewPath();
            // The ellipse touches all four sides of the bounding box, so it is a circle only when
            // the box is square, as with the 12 by 12 intrinsic size.
            Content.Ellipse(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Right, BoundingBox.Top);
            Content.ClosePath();
        }

        public override void RenderBackground()
        {
            DrawPath();
            Content.SetColorFill(IsSelected ? ColorAdapter.WpfLightGray : Color.White);
            Content.Fill();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();
        }

        /// <summary>
        /// The dot is filled and outlined in black. Returns true only when the dot is drawn, and
        /// false when the answer is missing or unselected or user values are hidden.
        /// </summary>
        public override bool RenderUserValue()
        {
            if (IsSelected)
            {
                Content.Ellipse(BoundingBox.Left + CircleMargin, BoundingBox.Bottom + CircleMargin, BoundingBox.Right - CircleMargin, BoundingBox.Top - CircleMargin);
                Content.SetLineWidth(1);
                Content.SetColorStroke(Color.Black);
                Content.SetColorFill(Color.Black);
                Content.FillStroke();

                return true;
            }
            return false;
        }

        #endregion
        #region Properties

        public virtual bool IsSelected
        {
            get
            {
                return SpecialAnswer != null && SpecialAnswer.IsSelected && PdfCreator.Settings.DisplayUserValues;
            }
        }

        #endregion
    }
}
