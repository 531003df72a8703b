/*
 * Renders a grid container into a PDF. At construction, each child of the wrapped grid control is
 * turned into a PDF control by the creator's factory. Each one is placed by its column and row
 * index into the cell array of a measured grid; a child whose index is past the grid's bounds is
 * traced and skipped. Rendering raises the start event and lets the base class draw the container
 * itself. It then strokes the interior grid lines and renders the first measured control of each
 * cell one depth level deeper, column by column, before raising the completion event. Grid-line
 * settings always come from the wrapped control.
 */
using System.Linq;
using System.Diagnostics;

using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Grid control in PDF.
    /// </summary>
    public class PdfGridControl : PdfBaseContainerControl<IGrid>, IHasGridLinesDefined
    {
        #region private fields

        /// <summary>
        /// Measured instance for this Control.
        /// </summary>
        private MeasuredGrid _measuredGrid;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfGridControl.
        /// </summary>
        public PdfGridControl(IGrid control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
            // Children are placed into cells once, here, so Render only has to walk the cell
            // array.
            SetupMeasuredGrid();
        }

        #endregion

        #region methods

        public override PritaNor.Blaise.Layout.Measurement.IMeasuredControl MeasuredControl
        {
            get { return this._measuredGrid; }
            // Because of the "as" cast, assigning anything that is not a MeasuredGrid leaves the
            // field null.
            set { this._measuredGrid = value as MeasuredGrid; }
        }

        /// <summary>
        /// this is used to cast the control to IHasGridLinesDefined
        /// makes the code more readable
        /// </summary>
        private IHasGridLinesDefined GridLinesControl
        {
            // The cast yields null when the wrapped control does not implement
            // IHasGridLinesDefined, and the three forwarding methods below then throw
            // NullReferenceException. RenderGridlines does its own null check instead.
            get { return this.Control as IHasGridLinesDefined; }
        }

        /// <summary>
        /// forward to implementation in control
        /// </summary>
        /// <param name="gridLines"></param>
        /// <returns></returns>
        public bool GridLinesDefined(out GridType gridLines)
        {
            return GridLinesControl.GridLinesDefined(out gridLines);
        }

        /// <summary>
        /// forward to implementation in control
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public bool GridLineColorDefined(out Color color)
        {
            return GridLinesControl.GridLineColorDefined(out color);
        }

        /// <summary>
        /// forward to implementation in control
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public bool GridLineWidthDefined(out int width)
        {
            return GridLinesControl.GridLineWidthDefined(out width);
        }

        /// <summary>
        /// Setup the Grid part of the MeasuredGrid
        /// </summary>
        private void SetupMeasuredGrid()
        {
            // Cells is indexed as [column, row], so GetUpperBound(0) is the last column index and
            // GetUpperBound(1) is the last row index.
            this._measuredGrid = new MeasuredGrid(Control, this, Pool.ColumnPool, Pool.RowPool);
            // With no children, the grid keeps its cell array but no cell is filled.
            if (Control.GetChildren() == null)
            {
                return;
            }
            foreach (IBaseControl control in Control.GetChildren())
            {
                // The PDF control is created, with this grid as its parent, before the range
                // checks below.
                PritaNor.Blaise.Layout.ControlsPdf.Interfaces.IPdfControl pdfContre = (PritaNor.Blaise.Layout.ControlsPdf.Interfaces.IPdfControl)PdfCreator.ControlFactory.CreateControl(control, this);
                
                // Example: with 3 columns the upper bound is 2, so a child with ColumnIndex 3 is
                // traced and skipped.
                if (control.ColumnIndex > this._measuredGrid.Cells.GetUpperBound(0))
                {
                    Trace.Write(string.Format(
                        "Cannot add childcontrol with type '{0}' and ID '{1}' to column index {2} in grid.", control.GetType().Name, control.ID, control.ColumnIndex));
                    continue;
                }
                
                if (control.RowIndex > this._measuredGrid.Cells.GetUpperBound(1))
                {
                    Trace.Write(string.Format(
                        "Cannot add childcontrol with type '{0}' and ID '{1}' to row index {2} in grid.", control.GetType().Name, control.ID, control.RowIndex));
                    continue;
                }

                // Only the first child that reaches a cell is kept; a later child with the same
                // column and row is ignored without any trace.
                if (this._measuredGrid.Cells[control.ColumnIndex, control.RowIndex] == null)
                {
                    MeasuredGridCell measuredGridCell = new MeasuredGridCell();
                    this._measuredGrid.Cells[control.ColumnIndex, control.RowIndex] = measuredGridCell;
                    // A child without a measured control still claims the cell, but the cell's
                    // Controls stay empty, so Render draws nothing there.
                    IHasMeasuredControl hasPdfControl = pdfContre as IHasMeasuredControl;
                    if (hasPdfControl != null)
                    {
                        // The measured child is linked to this measured grid as its parent before
                        // it is added to the cell.
                        hasPdfControl.MeasuredControl.Parent = this._measuredGrid;
                        measuredGridCell.Controls.Add(hasPdfControl.MeasuredControl);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the control.
        /// </summary>
        /// <param name="callEventHandlers">
        /// Should the eventhandlers for this rendering be called?
        /// </param>
        public override void Render(bool callEventHandlers = true)
        {
            // The same event args instance is passed to both the start and the completion
            // handlers.
            RenderEventArgs renderArgs = new RenderEventArgs();

            if (callEventHandlers)
            {
                OnRenderStart(renderArgs);
            }

            // Handled by base class
            base.Render(false);

            // Upper bounds are inclusive indexes, hence the <= in the loops below.
            int maxColNr = this._measuredGrid.Cells.GetUpperBound(0);
            int maxRowNr = this._measuredGrid.Cells.GetUpperBound(1);

            // Render GridLines before the cells
            RenderGridlines(maxColNr, maxRowNr);

            // Render all direct children
            for (int colNr = 0; colNr <= maxColNr; colNr++)
            {
                for (int rowNr = 0; rowNr <= maxRowNr; rowNr++)
                {
                    if (this._measuredGrid.Cells[colNr, rowNr] != null && this._measuredGrid.Cells[colNr, rowNr].Controls != null)
                    {
                        // Only the first measured control in a cell is rendered; it is rendered
                        // through its view as a PDF control.
                        IMeasuredControl measuredControl = this._measuredGrid.Cells[colNr, rowNr].Controls.FirstOrDefault();
                        if (measuredControl != null)
                        {
                            RenderChildControl(measuredControl.View as IPdfControl);
                        }
                    }
                }
            }

            if (callEventHandlers)
            {
                OnRenderComplete(renderArgs);
            }
        }

        /// <summary>
        /// Render Gridlines
        /// </summary>
        public virtual void RenderGridlines(int boundX, int boundY)
        {
            
            IHasGridLinesDefined grid = Control as IHasGridLinesDefined;
            int lineWidth = 0;
            GridType gridlines = GridType.None;
            Color lineColor = null;

            // Lines are drawn only when the width is defined and positive, the line type is
            // defined and not None, and the color is defined and not fully transparent. Otherwise
            // the method returns before touching the graphics state.
            if (grid == null || !grid.GridLineWidthDefined(out lineWidth) || lineWidth <= 0 ||
                !grid.GridLinesDefined(out gridlines) || gridlines == GridType.None ||
                !grid.GridLineColorDefined(out lineColor) || lineColor.A == 0)
            {
                return;
            }

            // Saving and restoring the state keeps the stroke color and line width from carrying
            // over into the children, which are rendered after this method.
            Content.SaveState();
            Content.SetColorStroke(ColorAdapter.ConvertColor(lineColor));
            Content.SetLineWidth(lineWidth);

            // All lines go into one path, which is stroked once at the end.
            Content.NewPath();

            if (gridlines == GridType.Both || gridlines == GridType.Vertical)
            {
                float cumulativeX = this.BoundingBox.Left;

                // boundX is the last column index, so a line follows every column except the last,
                // giving interior lines only. Example: Left 100 with widths 50, 60 and 70 gives
                // lines at x 150 and 210.
                for (int colNr = 0; colNr < boundX; colNr++)
                {
                      cumulativeX += this._measuredGrid.Columns[colNr].ActualWidth;

                      Content.MoveTo(cumulativeX, this.BoundingBox.Top);
                      Content.LineTo(cumulativeX, this.BoundingBox.Bottom);
                }
            }

            if (gridlines == GridType.Both || gridlines == GridType.Horizontal)
            {
                // PDF y grows upward, so moving down the grid subtracts each row height from Top.
                float cumulativeY = this.BoundingBox.Top;

                for (int rowNr = 0; rowNr < boundY; rowNr++)
                {
                    cumulativeY -= this._measuredGrid.Rows[rowNr].ActualHeight;

                    Content.MoveTo(this.BoundingBox.Left, cumulativeY);
                    Content.LineTo(this.BoundingBox.Right, cumulativeY);
                }
            }

            Content.ClosePath();
            Content.Stroke();

            Content.RestoreState();
        }

        /// <summary>
        /// Override to render the child one level deeper.
        /// </summary>
        /// <param name="control">
        /// The child to render.
        /// </param>
        public override void RenderChildControl(IPdfControl control)
        {
            // Children that report they should not render are skipped; the others are drawn one
            // depth level below the grid.
            if (control.ShouldRender())
            {
                control.Depth = Depth + 1;
                control.Render();
            }
        }

        #endregion
    }
}
