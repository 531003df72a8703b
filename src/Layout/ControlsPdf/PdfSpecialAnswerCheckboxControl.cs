/*
 * Draws a 12-point special-answer checkbox: a white square with a 1-point dark gray border, plus a
 * cross when the special answer is selected. IsSelected also requires the PDF settings to display
 * user values, so with that setting off every box stays empty.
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
    public class PdfSpecialAnswerCheckboxControl : PdfBaseControl<ISpecialAnswerCheckBox>
    {
        #region Fields
        /// <summary>
        /// Gap between the box edge and the ends of the cross.
        /// </summary>
        private const float CrossMargin = 2;
        #endregion
        
        #region Constructors

        public PdfSpecialAnswerCheckboxControl(ISpecialAnswerCheckBox control, SpecialAnswer specialAnswer, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
            SpecialAnswer = specialAnswer;
        }

        #endregion
        #region Properties

        public SpecialAnswer SpecialAnswer { get; set; }
        #endregion

        #region Overrides

        /// <summary>
        /// Fixed size, whatever space is offered.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return new SizeF(12, 12);
        }

        public override void DrawPath()
        {
            Content.NewPath();
            Content.Rectangle(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Width, BoundingBox.Height);
            Content.ClosePath();
        }

        public override void RenderBackground()
        {
            // Each render step rebuilds the path, because filling or stroking ends the current
            // one.
            DrawPath();
            Content.SetColorFill(Color.White);
            Content.Fill();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();
        }

        public override bool RenderUserValue()
        {
            // Draws two diagonals inset by CrossMargin, so in a 12-point box each spans 8 points.
            // Returns true only when the cross is drawn.
            if (IsSelected)
            {
                Content.SetLineWidth(1);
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

        #endregion

        #region Properties

        public virtual bool IsSelected
        {
            get
            {
                // False when no special answer is attached, when it is not selected, or when user
                // values are hidden.
                return SpecialAnswer != null && SpecialAnswer.IsSelected && PdfCreator.Settings.DisplayUserValues;
            }
        }

        #endregion
    }
}
