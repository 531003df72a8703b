/*
 * Draws an ellipse shape control whose outline is the ellipse inscribed in the control's bounding
 * box; the rest of its rendering is inherited from PdfShapeControl.
 */
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfEllipseControl : PdfShapeControl
    {
        #region Constructor

        public PdfEllipseControl(IEllipse control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
        }

        #endregion

        public override void DrawPath()
        {
            Content.NewPath();
            // Ellipse takes two opposite corners, not a width and height.
            Content.Ellipse(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Right, BoundingBox.Top);
            Content.ClosePath();
        }
    }
}
