/*
 * Builds the path for a line shape inside its bounding box. A horizontal line runs from left to
 * right through the box's vertical center, and a vertical line runs from bottom to top through its
 * horizontal center. Any other orientation leaves the new path empty.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;


namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Line control in PDF.
    /// </summary>
    public class PdfLineControl : PdfShapeControl
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfLineControl.
        /// </summary>
        public PdfLineControl(ILine control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        #endregion

        /// <summary>
        /// Render the line.
        /// </summary>
        public override void DrawPath()
        {
            ILine control = this.Control as ILine;
            // If the wrapped control is not an ILine, the method returns before any path is
            // started.
            if (control == null)
            {
                return;
            }

            Content.NewPath();

            if(control.Orientation == Orientation.Horizontal)
            {
                Content.MoveTo(this.BoundingBox.Left, this.BoundingBox.VerticalCenter());
                Content.LineTo(this.BoundingBox.Right, this.BoundingBox.VerticalCenter());
            }
            else if (control.Orientation == Orientation.Vertical)
            {
                Content.MoveTo(this.BoundingBox.HorizontalCenter(), this.BoundingBox.Bottom);
                Content.LineTo(this.BoundingBox.HorizontalCenter(), this.BoundingBox.Top);
            }

            Content.ClosePath();
        }
 
    }
}
