/*
 * Draws a category radio button as a 12-point circle with a dark gray outline. When its category
 * is selected, the circle is filled light gray and a black dot is drawn inside. As with the
 * checkbox, the base RenderControl calls background, border and user value in that order, and
 * drawing the dot makes it skip the watermark.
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
    public class PdfCategoryRadioButtonControl : PdfBaseControl<ICategoryRadioButton>
    {
        private readonly BaseCategory _category;
        /// <summary>
        /// Inset, in points, of the inner dot from each side of the bounding box.
        /// </summary>
        const float CircleMargin = 4;

        public PdfCategoryRadioButtonControl(ICategoryRadioButton control, BaseCategory category, PdfCreator pdfCreator) : base(control, pdfCreator) { _category = category; }

        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return new SizeF(12f, 12f);
        }

        /// <summary>
        /// The ellipse is given two opposite corners, not a width and height, so it fits the
        /// bounding box exactly.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();
            Content.Ellipse(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Right, BoundingBox.Top);
            Content.ClosePath();
        }

        public override void RenderBackground()
        {
            DrawPath();
            Content.SetColorFill(IsSelected ? ColorAdapter.WpfLightGray : iTextSharp.text.BaseColor.White);
            Content.Fill();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1f);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();
        }

        // also fills in outline
        public override bool RenderUserValue()
        {
            if (IsSelected)
            {
                // With a 12-point box at Left 0, Bottom 0, the dot spans (4,4) to (8,8), a 4-point
                // circle that is both filled and outlined in black.
                Content.Ellipse(BoundingBox.Left + CircleMargin, BoundingBox.Bottom + CircleMargin, BoundingBox.Right - CircleMargin, BoundingBox.Top - CircleMargin);
                Content.SetLineWidth(1f);
                Content.SetColorStroke(iTextSharp.text.BaseColor.Black);
                Content.SetColorFill(iTextSharp.text.BaseColor.Black);
                Content.FillStroke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also requires DisplayUserValues, so when user values are hidden the background stays
        /// white as well.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _category != null && _category.IsSelected && PdfCreator.Settings.DisplayUserValues; }
        }
    }
}
