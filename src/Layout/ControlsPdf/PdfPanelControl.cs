/*
 * Renders a panel that holds one child control. The constructor builds a measured grid from the
 * shared column and row pools and places the child's PDF control in it, so layout can measure the
 * child through the grid. Render then draws the panel itself and afterwards the child, one depth
 * level deeper.
 */
using System.Linq;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfPanelControl : PdfBaseContainerControl<IPanel>
    {
        #region Fields

        /// <summary>
        /// Grid holding the panel's child; it is exposed as MeasuredControl.
        /// </summary>
        private MeasuredGrid _measuredGrid;

        #endregion

        #region Constructor

        public PdfPanelControl(IPanel control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
            SetupMeasuredGrid();
        }
        
        #endregion

        #region Properties

        public override IMeasuredControl MeasuredControl
        {
            get { return _measuredGrid; }
            // Assigning a value that is not a MeasuredGrid leaves the field null.
            set { _measuredGrid = value as MeasuredGrid; }
        }

        #endregion

        #region Methods

        private void SetupMeasuredGrid()
        {
            _measuredGrid = new MeasuredGrid(Control, this, Pool.ColumnPool, Pool.RowPool, null, null, null);

            var child = Control.GetChild();

            if (child != null)
            {
                // The factory result must be an IPdfControl, or the cast throws.
                var newControl = (IPdfControl)PdfCreator.ControlFactory.CreateControl(child, null);

                // The child goes into its own column and row only if that cell is empty. It joins
                // the cell only when its control has a measured control, and that measured
                // control's Parent is set to this grid.
                if (_measuredGrid.Cells[child.ColumnIndex, child.RowIndex] == null)
                {
                    var cell = new MeasuredGridCell();
                    _measuredGrid.Cells[child.ColumnIndex, child.RowIndex] = cell;

                    var measuredControl = newControl as IHasMeasuredControl;
                    if (measuredControl != null)
                    {
                        measuredControl.MeasuredControl.Parent = _measuredGrid;
                        cell.Controls.Add(measuredControl.MeasuredControl);
                    }
                }
            }
        }

        /// <summary>
        /// Calls base.Render with false and raises its own start and complete events when asked to,
        /// so the events fire once around both the panel and its child.
        /// </summary>
        public override void Render(bool callEventHandlers = true)
        {
            var renderEventArgs = new RenderEventArgs();
            if (callEventHandlers)
                OnRenderStart(renderEventArgs); 
            
            // Passing false stops the base from raising its own events, which would otherwise fire
            // before the child is drawn.
            base.Render(false);

            if (Control.GetChild() != null)
            {
                // The child is read back as the first measured control in cell (0, 0).
                var measuredControl = _measuredGrid.Cells[0, 0].Controls.FirstOrDefault();
                if (measuredControl != null)
                    RenderChildControl(measuredControl.View as IPdfControl);
            }
             
            if (callEventHandlers)
                OnRenderComplete(renderEventArgs);
        }

        /// <summary>
        /// Skips controls that should not render; any others are drawn one depth below the panel.
        /// </summary>
        public override void RenderChildControl(IPdfControl control)
        {
            if (control.ShouldRender())
            {
                control.Depth = Depth + 1;
                control.Render();
            }
        }

        #endregion
    }
}
