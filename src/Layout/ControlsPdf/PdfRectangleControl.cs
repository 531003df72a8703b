/*
 * Builds the path for a rectangle shape, inset by the stroke width so that the stroke falls inside
 * the bounding box; the inherited RenderBorder strokes it.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfRectangleControl : PdfShapeControl
    {
        #region Constructor
        public PdfRectangleControl(IRectangle control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
        }

        #endregion

        public override void DrawPath()
        {
            Content.NewPath();

            int lineWidth;
            if (Control.StrokeWidthDefined(out lineWidth))
            {
                // Example: a 100 by 50 box with stroke width 2 gives a 96 by 46 rectangle at Left
                // + 2, Bottom + 2. With no defined width the path stays empty.
                var roundRadius = lineWidth;
                Content.Rectangle(BoundingBox.Left + roundRadius, BoundingBox.Bottom + roundRadius, BoundingBox.Width - roundRadius * 2, BoundingBox.Height - roundRadius * 2);
            }
            Content.ClosePath();
        }
    }
}
