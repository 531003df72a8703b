/*
 * Models one control placed in a cell range of a parent MeasuredGrid and computes its size and
 * position in two passes. Measure derives a desired size from the view's intrinsic size, from
 * fixed pixel values or from the parent's column and row definitions, and may raise those columns'
 * and rows' desired sizes. Arrange then sets the actual size from the final slot minus margins.
 * Left and Top are recomputed on every read from the parent's column and row actual sizes, so they
 * hold only after the grid has sized its columns and rows. Walks up Parent answer questions about
 * absolute position, scrolling and auto-sizing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Point = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Point;

namespace PritaNor.Blaise.Layout.Measurement
{
    
    public class MeasuredControl : MeasuredBaseControl, IMeasuredControl
    {
        /// <summary>
        /// Raised by the Parent setter after every assignment, even when the same grid is assigned
        /// again. Reset and SetBaseControl clear the field directly and do not raise it.
        /// </summary>
        public event EventHandler ParentChanged;
        /// <summary>
        /// The rendered object. Sizing casts it to ICalculatesSize, so the intrinsic-size paths of
        /// Measure and GetIntrinsicSize need a view that implements that interface; otherwise the
        /// cast yields null and the call throws.
        /// </summary>
        protected object _view;
        /// <summary>
        /// _left and _top hold the last position computed by the Left and Top getters or passed to
        /// their setters; the getters never read them back.
        /// </summary>
        private float _left = 0;
        private float _top = 0;
        /// <summary>
        /// The containing grid, whose Columns and Rows supply the cell sizes for measuring and
        /// positioning. When it is null, Measure produces 0 by 0, and Left and Top depend only on
        /// margins and alignment.
        /// </summary>
        private MeasuredGrid _parent;
        private IMeasuredControl _panel;

        /// <summary>
        /// Desired sizes come from Measure and include margins; actual sizes come from Arrange or
        /// PerformPostArrangeActions and exclude margins.
        /// </summary>
        private float _desiredWidth = 0;
        private float _actualWidth = 0;
        private float _desiredHeight = 0;
        private float _actualHeight = 0;

        private float _minWidth = 0;
        private float _minHeight = 0;
        private float _maxWidth = 0;
        private float _maxHeight = 0;
        private bool _hasMedia = false;
        private string _imageID;

        private HorizontalAlignment _horizontalContentAlignment;
        private VerticalAlignment _verticalContentAlignment;

        /// <summary>
        /// Set by each Arrange call and read by the Left getter to choose between the left-to-right
        /// and right-to-left margin rules.
        /// </summary>
        private bool _isLeftToRight = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public MeasuredControl(object view, IBaseControl baseControl): base(baseControl)
        {
            _view = view;
        }

        /// <summary>
        /// Creates a control with no base control and no view; View must be assigned before any
        /// Measure path that asks for an intrinsic size.
        /// </summary>
        public MeasuredControl():base(null)
        {
            
        }

        /// <summary>
        /// Declared without override or new, so it hides the base method and is reached only
        /// through a MeasuredControl-typed reference. Passing null also detaches the control from
        /// its grid and view before the base class stores the null.
        /// </summary>
        public void SetBaseControl(IBaseControl baseControl)
        {
            if (baseControl == null)
            {
                _parent = null;
                _panel = null;
                _view = null;
            }

            base.SetBaseControl(baseControl);
        }

        /// <summary>
        /// Declared new, so a call through a base-class reference runs only the base Reset. Returns
        /// every field of this class to its initial value, with content alignment back to Left and
        /// Top, and clears _parent directly so ParentChanged is not raised.
        /// </summary>
        public new void Reset()
        {
            _left = 0;
            _top = 0;
            _view = null;

            _parent = null;
            _panel = null;

            _desiredWidth = 0;
            _actualWidth = 0;
            _desiredHeight = 0;
            _actualHeight = 0;

            _minWidth = 0;
            _minHeight = 0;
            _maxWidth = 0;
            _maxHeight = 0;
            _hasMedia = false;
            _imageID = null;

            _isLeftToRight = true;

            _horizontalContentAlignment = HorizontalAlignment.Left;
            _verticalContentAlignment = VerticalAlignment.Top;

            base.Reset();
        }

        /// <summary>
        /// These four flags pass straight through to fields kept outside this class.
        /// </summary>
        public bool IsPanel
        {
            get { return _isPanel; }
            set { _isPanel = value; }
        }

        public bool IsGrid
        {
            get { return _isGrid; }
            set { _isGrid = value; }
        }

        public bool IsVerticalScrollable
        {
            get { return _isVerticalScrollable; }
            set { _isVerticalScrollable = value; }
        }

        public bool IsHorizontalScrollable
        {
            get { return _isHorizontalScrollable; }
            set { _isHorizontalScrollable = value; }
        }

        /// <summary>
        /// Recalculates the actual size along any axis whose unit is Percentage from the parent's
        /// already-arranged columns or rows, so it must run after the grid has set their
        /// ActualWidth and ActualHeight. Other unit types keep the size Arrange gave them, and
        /// without a parent nothing changes.
        /// </summary>
        public virtual void PerformPostArrangeActions()
        {
             if (this.Parent != null)
             {
                 // Sums the columns the control spans, stopping at the grid's last column, then
                 // removes the horizontal margins and clamps at 0. For example, spanned columns of
                 // 100 and 50 with margins of 5 and 5 give 140; a span running past the last
                 // column counts only the columns that exist.
                 if (this.Width.UnitType == UnitType.Percentage)
                 {
                     // Writes the backing field, so an override of the ActualWidth setter is not
                     // invoked here.
                     this._actualWidth = 0;
                     int numCols = this.Parent.Columns.Count;
                     for (int i = this.ColumnIndex; i < this.ColumnIndex + this.ColSpan && i < numCols; i++)
                         this._actualWidth += this.Parent.Columns[i].ActualWidth;
                     this._actualWidth = Math.Max(0, this._actualWidth - this._margin.Left - this._margin.Right);
                 }

                 // The same rule applies to rows: for example, rows of 30 and 30 with top and
                 // bottom margins of 4 give 52.
                 if (this.Height.UnitType == UnitType.Percentage)
                 {
                     this._actualHeight = 0;
                     int numRows = this.Parent.Rows.Count;
                     for (int i = this.RowIndex; i < this.RowIndex + this.RowSpan && i < numRows; i++)
                         this._actualHeight += this.Parent.Rows[i].ActualHeight;
                     this._actualHeight = Math.Max(0, this._actualHeight - this._margin.Top - this._margin.Bottom);
                 }
             }
        }

        /// <summary>
        /// Creates a view based on the dimensions and styling properties of the measured control.
        /// </summary>
        public virtual void CreateView()
        {
        }

        /// <summary>
        /// Performes the logic needed to refresh the existing view and is
        /// called by the BaseControlPresenter.
        /// </summary>
        public virtual void RefreshView()
        {
        }

        /// <summary>
        /// Adds the Top of this control and of every ancestor grid below the one that shares the
        /// target's BaseControl; the target's own Top is not included. For example, Top 10 inside a
        /// grid at Top 40 inside the target gives Y = 50. If no ancestor matches, the walk runs to
        /// the root and sums every Top. Each Top read recomputes the position from the current row
        /// heights.
        /// </summary>
        public Point GetOffsetToControl(IMeasuredControl control)
        {
            Point result = new Point();

            // Loop over parent controls, untill we reach the target control
            var parentControl = this.Parent;
            var offsetY = Top;

            while (parentControl != null && parentControl.BaseControl != control.BaseControl)
            {
                offsetY += parentControl.Top;

                parentControl = parentControl.Parent;
            }

            // The X of a control is alawys the left of the entire wizard
            result.X = 0;
            result.Y = offsetY;

            return result;
        }

        /// <summary>
        /// Adds this control's Left to each ancestor's Left up the Parent chain, recomputing every
        /// Left from the current column widths; a control with no parent returns its own Left.
        /// </summary>
        public float AbsolutePositionX
        {
            get
            {
                if (this.Parent == null)
                    return Left;

                return Parent.AbsolutePositionX + Left;
            }
        }

        /// <summary>
        /// Vertical counterpart that sums Top values up the chain; for example, Top 12 in a grid at
        /// Top 30 in a root at Top 0 gives 42.
        /// </summary>
        public float AbsolutePositionY
        {
            get
            {
                if (this.Parent == null)
                    return Top;

                return Parent.AbsolutePositionY + Top;
            }
        }

        /// <summary>
        /// The setter calls the base SetBaseControl directly, bypassing this class's version, so
        /// assigning null here keeps Parent and View.
        /// </summary>
        public IBaseControl BaseControl
        {
            get { return BlaiseBaseControl; }
            set { base.SetBaseControl(value); }
        }

        /// <summary>
        /// Returns or sets the id of the associated image, as defined in the Manifest file.
        /// </summary>
        public string ImageID
        {
            get { return _imageID; }
            set { _imageID = value; }
        }

        /// <summary>
        /// True only when Background holds an ImageBrush instance; any other brush, or no brush,
        /// gives false.
        /// </summary>
        public bool HasImageBrush
        {
            get { return Background != null && Background is ImageBrush; }
        }

        /// <summary>
        /// True when the control has a media-related reference in its Text Output.
        /// </summary>
        public bool HasMedia
        {
            get { return _hasMedia; }
            set { _hasMedia = value; }
        }

        /// <summary>
        /// Background and ID pass straight through to the base class; ID is declared new, so code
        /// that holds a base reference reaches the base member directly.
        /// </summary>
        public IBrush Background
        {
            get { return base.Background; }
            set { base.Background = value; }
        }

        public new string ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }
        /// <summary>
        /// Iterates the columns in the grid, starting with the ColumnIndex setting of the control
        /// and stopping after checking the Colspan elements. Thus returning all columns that the 
        /// control must take into account.
        /// </summary>
        /// <param name="getFirstOnly">Quick fix for only underlying 1 cell.</param>
        /// <returns>A list of columns</returns>
        private List<MeasuredColumn> GetInvolvedColumns(bool getFirstOnly = false)
        {
            // Indices past the last column are skipped rather than clamped, so a span of 3
            // starting at column 2 of a 4-column grid yields columns 2 and 3. A ColSpan of 0 or
            // less, or no parent, yields an empty list.
            List<MeasuredColumn> InvolvedColumns = new List<MeasuredColumn>();
            if (this.Parent != null)
            {
                for (int a = 0; a < this.ColSpan; a++)
                {
                    int actualIndex = this.ColumnIndex + a;
                    if (actualIndex < this.Parent.Columns.Count)
                    {
                        MeasuredColumn involvedColumn = this.Parent.Columns[actualIndex];
                        InvolvedColumns.Add(involvedColumn);
                    }

                    // With getFirstOnly the loop stops after its first pass, so the result holds
                    // at most one column and is empty when ColumnIndex is already past the last
                    // column.
                    if (getFirstOnly)
                        break;
                }
            }
            return InvolvedColumns;
        }


        /// <summary>
        /// Iterates the rows in the grid, starting with the RowIndex setting of the control
        /// and stopping after checking the RowSpan elements. Thus returning all rows that the 
        /// control must take into account.
        /// </summary>
        /// <param name="getFirstOnly">Quick fix for only underlying 1 cell.</param>
        /// <returns>A list of rows</returns>
        private List<MeasuredRow> GetInvolvedRows(bool getFirstOnly = false)
        {
            // Follows the same rules as GetInvolvedColumns, applied to RowIndex, RowSpan and the
            // parent's Rows.
            List<MeasuredRow> InvolvedRows = new List<MeasuredRow>();
            if (this.Parent != null)
            {
                for (int a = 0; a < this.RowSpan; a++)
                {
                    int actualIndex = this.RowIndex + a;
                    if (actualIndex < this.Parent.Rows.Count)
                    {
                        MeasuredRow involvedRow = this.Parent.Rows[actualIndex];
                        InvolvedRows.Add(involvedRow);
                    }

                    if (getFirstOnly)
                        break;
                }
            }
            return InvolvedRows;
        }

        /// <summary>
        /// Virtual hook that subclasses may override; this implementation changes no state for any
        /// width unit type.
        /// </summary>
        public virtual void PerformPostMeasureActions()
        {
            switch (this.Width.UnitType)
            {
                case UnitType.Auto:
                    break;
                case UnitType.Pixel:
                    break;
                case UnitType.Percentage:
                    break;
                case UnitType.Stretch:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Calculates the intrinsic size of this control
        /// </summary>
        /// <param name="availableWidth"></param>
        /// <param name="availableHeight"></param>
        public virtual  void Measure(float availableWidth, float availableHeight)
        {
            // If the control is invisible, just reset desired size properties and return
            if (this.Visibility == Visibility.Hidden)
            {
                // Only Hidden short-circuits here; a Collapsed control is measured like a visible
                // one. The early return leaves the parent's column and row desired sizes
                // untouched.
                this._desiredHeight = 0;
                this._desiredWidth = 0;

                return;
            }
            
            SizeF size = new SizeF();
            // Stays null when the view does not implement ICalculatesSize; the branches below that
            // call GetIntrinsicSize then throw, while the Pixel width and Pixel height branches
            // never use it.
            ICalculatesSize control = this.View as ICalculatesSize;

            // Both stay 0 when there is no parent or when the cell index is past the grid's
            // columns or rows, and a Stretch axis also adds nothing, so such a control reports 0
            // on that axis.
            float width = 0;
            float height = 0;

            // Loop over involved columns
            List<MeasuredColumn> involvedColumns = this.GetInvolvedColumns(true);

            // The list comes from GetInvolvedColumns(true), so only the starting column is
            // examined and this loop runs at most once, even for a control that spans several
            // columns.
            foreach (MeasuredColumn column in involvedColumns)
            {
                // An Auto width is the intrinsic width at the available size plus the horizontal
                // margins, whatever the column's unit; for example, an intrinsic width of 80 with
                // margins of 4 and 6 gives 90.
                switch (Width.UnitType)
                {
                    case UnitType.Auto:
                    {
                        switch (column.Width.UnitType)
                        {
                            case GridUnitType.Auto:
                                size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                width = size.Width + Margin.Left + Margin.Right;
                                break;
                            case GridUnitType.Pixels:
                                size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                width = size.Width + Margin.Left + Margin.Right;
                                break;
                            case GridUnitType.Star:
                                size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                width = size.Width + Margin.Left + Margin.Right;
                                break;
                            case GridUnitType.Percentage:
                                size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                width = size.Width + Margin.Left + Margin.Right;
                                break;
                        }
                        break;
                    }

                    // A Pixel width is the fixed Width.Value plus the margins, independent of the
                    // column and of the view, so no intrinsic size is requested.
                    case UnitType.Pixel:
                    {
                        switch (column.Width.UnitType)
                        {
                            case GridUnitType.Auto:
                                width = this.Width.Value + Margin.Left + Margin.Right;
                                break;
                            case GridUnitType.Pixels:
                                width = this.Width.Value + Margin.Left + Margin.Right;
                                break;
                            case GridUnitType.Star:
                                width = this.Width.Value + Margin.Left + Margin.Right;
                                break;
                            case GridUnitType.Percentage:
                                width = this.Width.Value + Margin.Left + Margin.Right;
                                break;
                        }
                        break;
                    }

                    // A Percentage width takes its value from the column rather than from
                    // Width.Value: the control either raises or reads the column's shared
                    // DesiredWidth, which other controls in the same column also raise.
                    case UnitType.Percentage:
                    {
                        switch (column.Width.UnitType)
                        {
                            // Raising with Math.Max keeps the widest request seen so far: a column
                            // at 120 stays at 120 when this control needs 90, and becomes 150 when
                            // it needs 150.
                            case GridUnitType.Auto:
                                size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                column.DesiredWidth = Math.Max(column.DesiredWidth,
                                    size.Width + Margin.Left + Margin.Right);
                                width += column.DesiredWidth;
                                break;
                            // A pixel column's DesiredWidth is used as it is; the control's own
                            // intrinsic width is not consulted.
                            case GridUnitType.Pixels:
                                width += column.DesiredWidth;
                                break;
                            case GridUnitType.Star:
                                // Als de hele kolom in auto k000mt te staan. dan moeten
                                // we allemaal elementen de intrinsic size laten hebben.
                                if (this.HasAutoWidthParent || this.IsInAutoWidthColumn)
                                {
                                    // Only inside an auto-sizing context does the control push its
                                    // intrinsic width into a star column; otherwise it adopts
                                    // whatever DesiredWidth the column already has.
                                    size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                    column.DesiredWidth = Math.Max(column.DesiredWidth,
                                        size.Width + Margin.Left + Margin.Right);
                                }
                                width += column.DesiredWidth;
                                break;
                            case GridUnitType.Percentage:
                                // The column's percentage is applied to availableWidth, not to the
                                // control's or the grid's width: 25 percent of an available 400
                                // adds 100. The column's DesiredWidth is not changed here.
                                double percentage = (column.Width.Value / 100);
                                double v = availableWidth;
                                float availableNeededWidth = Convert.ToSingle(v * percentage);
                                width += availableNeededWidth;
                                break;
                        }
                        break;
                    }
                    // Stretch adds nothing, so the desired width stays 0.
                    case UnitType.Stretch:
                        break;
                }
            }

            // Loop over involved rows
            List<MeasuredRow> involvedRows = this.GetInvolvedRows(true);

            // As with columns, only the starting row is considered. The width computed above is
            // reused as the wrap width for Auto heights, so the column pass must run first.
            foreach (MeasuredRow row in involvedRows)
            {
                switch (Height.UnitType)
                {
                    case UnitType.Auto:
                    {
                        switch (row.Height.UnitType)
                        {
                            case GridUnitType.Auto:
                            {
                                // The content is measured at the width just computed plus 1,
                                // capped by a positive availableWidth: with 100 available, a width
                                // of 80 measures at 81, a width of 120 measures at 100, and a
                                // width of 0 falls back to availableWidth. With no positive
                                // availableWidth the cap is dropped. The width already includes
                                // the horizontal margins.
                                if (availableWidth > 0)
                                    size = control.GetIntrinsicSize(
                                        width > 0 ? Math.Min(width + 1, availableWidth) : availableWidth,
                                        availableHeight);
                                else
                                    size = control.GetIntrinsicSize(width > 0 ? width + 1 : availableWidth,
                                        availableHeight);

                                height = size.Height + Margin.Top + Margin.Bottom;
                                break;
                            }
                            // Under an Auto height, every row unit type repeats the same
                            // width-constrained measurement.
                            case GridUnitType.Pixels:
                            {
                                if (availableWidth > 0)
                                    size = control.GetIntrinsicSize(
                                        width > 0 ? Math.Min(width + 1, availableWidth) : availableWidth,
                                        availableHeight);
                                else
                                    size = control.GetIntrinsicSize(width > 0 ? width + 1 : availableWidth,
                                        availableHeight);

                                height = size.Height + Margin.Top + Margin.Bottom;
                                break;
                            }
                            case GridUnitType.Star:
                            {
                                if (availableWidth > 0)
                                    size = control.GetIntrinsicSize(
                                        width > 0 ? Math.Min(width + 1, availableWidth) : availableWidth,
                                        availableHeight);
                                else
                                    size = control.GetIntrinsicSize(width > 0 ? width + 1 : availableWidth,
                                        availableHeight);

                                height = size.Height + Margin.Top + Margin.Bottom;
                                break;
                            }
                            case GridUnitType.Percentage:
                            {
                                if (availableWidth > 0)
                                    size = control.GetIntrinsicSize(
                                        width > 0 ? Math.Min(width + 1, availableWidth) : availableWidth,
                                        availableHeight);
                                else
                                    size = control.GetIntrinsicSize(width > 0 ? width + 1 : availableWidth,
                                        availableHeight);

                                height = size.Height + Margin.Top + Margin.Bottom;
                                break;
                            }
                        }
                        break;
                    }

                    // A Pixel height is Height.Value plus the vertical margins, whatever the row's
                    // unit.
                    case UnitType.Pixel:
                    {
                        switch (row.Height.UnitType)
                        {
                            case GridUnitType.Auto:
                                height = this.Height.Value + Margin.Top + Margin.Bottom;
                                break;
                            case GridUnitType.Pixels:
                                height = this.Height.Value + Margin.Top + Margin.Bottom;
                                break;
                            case GridUnitType.Star:
                                height = this.Height.Value + Margin.Top + Margin.Bottom;
                                break;
                            case GridUnitType.Percentage:
                                height = this.Height.Value + Margin.Top + Margin.Bottom;
                                break;
                        }
                        break;
                    }

                    case UnitType.Percentage:
                    {
                        switch (row.Height.UnitType)
                        {
                            // Unlike the Auto-height branch, this intrinsic call uses the full
                            // availableWidth rather than the width computed above; as with
                            // columns, the row's DesiredHeight keeps the tallest request.
                            case GridUnitType.Auto:
                                size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                row.DesiredHeight = Math.Max(row.DesiredHeight,
                                    size.Height + Margin.Top + Margin.Bottom);
                                height += row.DesiredHeight;
                                break;
                            // A pixel row contributes its current DesiredHeight unchanged.
                            case GridUnitType.Pixels:
                                height += row.DesiredHeight;
                                break;
                            case GridUnitType.Star:
                                // Als de hele kolom in auto k000mt te staan. dan moeten
                                // we allemaal elementen de intrinsic size laten hebben.
                                if (this.IsInAutoHeightRow || this.HasAutoHeightParent)
                                {
                                    // The intrinsic height is pushed into a star row only when
                                    // this row or an ancestor sizes automatically.
                                    size = control.GetIntrinsicSize(availableWidth, availableHeight);
                                    row.DesiredHeight = Math.Max(row.DesiredHeight,
                                        size.Height + Margin.Top + Margin.Bottom);
                                }
                                height += row.DesiredHeight;
                                break;
                            case GridUnitType.Percentage:
                                // For example, a row at 50 percent with an availableHeight of 600
                                // adds 300.
                                double percentage = (row.Height.Value / 100);
                                double v = availableHeight;
                                float availableNeededHeight = Convert.ToSingle(v * percentage);
                                height += availableNeededHeight;
                                break;
                        }
                        break;
                    }

                    case UnitType.Stretch:
                        break;
                }
            }
            // Stored through the virtual setters, so subclass overrides of DesiredWidth and
            // DesiredHeight see the result.
            this.DesiredWidth = width;
            this.DesiredHeight = height;
        }

        /// <summary>
        /// Performes the layout operation, aka set Left and Top
        /// of the control according to its Horizontal and Vertical Alignment settings
        /// </summary>
        /// <param name="finalWidth"></param>
        /// <param name="finalHeight"></param>
        public virtual void Arrange(float finalWidth, float finalHeight, bool isLeftToRight)
        {
            // Stored first because the Left getter read below depends on it.
            _isLeftToRight = isLeftToRight;

            if (_margin.Left == 75)
            {
                Console.WriteLine();
            }
            // The slot size minus margins is not clamped: a finalWidth of 200 with margins of 10
            // and 5 gives 185, while a finalWidth of 12 gives -3.
            this.ActualWidth = finalWidth - _margin.Left - _margin.Right;
            this.ActualHeight = finalHeight - _margin.Top - _margin.Bottom;

            // Reading Top and Left after the actual size is set lets their Center and Right
            // alignment use the new size. Each getter already stores its result in the field, so
            // these assignments re-store the same value.
            this._top = this.Top;
            this._left = this.Left;
        }

        /// <summary>
        /// Measure checks this value and treats Hidden as zero size.
        /// </summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                // The value is stored even when no view exists, so Measure sees it regardless of
                // the early return below.
                _visibility = value;

                // If no view has been set yet, skip manipulation of control specific visibilty
                if (_view == null)
                    return;

                // Side note: toggling Visibility may require the parent and/or container
                //            control to be reworked. This is handled by BaseControlPresenter.
                switch (_visibility)
                {
                    case Visibility.Visible:

                        break;
                    case Visibility.Collapsed:

                        break;
                    case Visibility.Hidden:

                        break;
                }
            }
        }

        /// <summary>
        /// Height and Width select the Measure branch through their UnitType; their Value is read
        /// only for Pixel units.
        /// </summary>
        public Unit Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Unit Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// These span and index properties locate the control in the parent grid. ColumnIndex and
        /// RowIndex are also used unchecked as list indices by Left, Top and the auto-column and
        /// auto-row walks, so they must lie within the parent's columns and rows.
        /// </summary>
        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }

        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; }
        }

        public int ColumnIndex
        {
            get { return _columnIndex; }
            set { _columnIndex = value; }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public object View
        {
            get { return _view; }
            set { _view = value; }
        }

        public MeasuredGrid Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                
                if (this.ParentChanged != null)
                    this.ParentChanged(this, EventArgs.Empty);
            }
        }

        public IMeasuredControl Panel
        {
            get
            {
                // Walks up from the parent grid and returns the nearest ancestor whose BaseControl
                // implements IPanel, or null when none does.
                IMeasuredControl parent = _parent;

                while (parent != null)
                {
                    if (parent.BaseControl is IPanel)
                        return parent;

                    parent = parent.Parent;
                }

                // no Panel parent found, so return null
                return parent;
            }

            set { _panel = value; }
        }

        /// <summary>
        /// Desired and actual sizes are virtual so subclasses can intercept assignment; Measure and
        /// Arrange assign through them, while PerformPostArrangeActions writes the backing fields.
        /// </summary>
        public virtual float DesiredWidth
        {
            get { return _desiredWidth; }
            set
            {
                _desiredWidth = value;
            }
        }

        public virtual float ActualWidth
        {
            get { return _actualWidth; }
            set 
            {
                _actualWidth = value;
            }
        }

        public virtual float DesiredHeight
        {
            get { return _desiredHeight; }
            set 
            { 
                _desiredHeight = value;
            }
        }

        public virtual float ActualHeight
        {
            get { return _actualHeight; }
            set 
            { 
                _actualHeight = value;
            }
        }

        /// <summary>
        /// The margin is included in desired sizes and subtracted from actual sizes; Left and Top
        /// add it according to alignment.
        /// </summary>
        public Thickness Margin
        {
            get { return _margin; }
            set
            {
                _margin = value;
            }
        }

        /// <summary>
        /// HorizontalAlignment drives the switch in the Left getter, and VerticalAlignment drives
        /// the switch in Top.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set
            {
                _horizontalAlignment = value;
                
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set 
            {
                _verticalAlignment = value;
            }
        }

        /// <summary>
        /// Content alignments are only stored here; Reset returns them to Left and Top.
        /// </summary>
        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return _horizontalContentAlignment; }
            set
            {
                _horizontalContentAlignment = value;

            }
        }

        public VerticalAlignment VerticalContentAlignment
        {
            get { return _verticalContentAlignment; }
            set
            {
                _verticalContentAlignment = value;
            }
        }


        public virtual float Left
        {
            get
            {
                // Recomputed on each read: left starts at the summed actual widths of the columns
                // before ColumnIndex, and totalWidth is the width of the spanned columns up to the
                // grid's last column.
                float left = 0;
                float totalWidth;

                if (_isLeftToRight)
                {
                    totalWidth = 0.0f;

                    if (_parent != null)
                    {
                        for (int i = 0; i < ColumnIndex; i++)
                        {
                            left += _parent.Columns[i].ActualWidth;
                        }

                        // Update totalWidth based on participating columns
                        int numCols = _parent.Columns.Count;
                        for (int i = ColumnIndex; i < ColumnIndex + ColSpan && i < numCols; i++)
                            totalWidth += _parent.Columns[i].ActualWidth;
                    }

                    switch (HorizontalAlignment)
                    {
                        // Center places the control within the span minus both margins, offset by
                        // the left margin: preceding columns of 100, a span of 200, margins of 10
                        // and 10 and an ActualWidth of 100 give 100 + 10 + 40 = 150.
                        case HorizontalAlignment.Center:
                            totalWidth -= this.Margin.Left;
                            totalWidth -= this.Margin.Right;
                            left += this.Margin.Left + (totalWidth - this.ActualWidth) / 2.0f;
                            break;
                        case HorizontalAlignment.Left:
                            left += this.Margin.Left;
                            break;
                        // Right alignment ends the control one right margin before the end of the
                        // span: with the numbers above, 100 + 200 - 100 - 10 = 190. Any alignment
                        // value not listed adds nothing to the preceding-column offset.
                        case HorizontalAlignment.Right:
                            left += totalWidth - this.ActualWidth - this.Margin.Right;
                            break;
                    }
                }
                else
                {
                    // The right-to-left branch still measures from the grid's left edge with the
                    // same column sums; only the margin used for Left and Right alignment is
                    // swapped, so Left adds Margin.Right and Right subtracts Margin.Left.
                    totalWidth = 0.0f;

                    if (_parent != null)
                    {
                        for (int i = 0; i < ColumnIndex; i++)
                        {
                            left += _parent.Columns[i].ActualWidth;
                        }

                        // Update totalWidth based on participating columns
                        int numCols = _parent.Columns.Count;
                        for (int i = ColumnIndex; i < ColumnIndex + ColSpan && i < numCols; i++)
                            totalWidth += _parent.Columns[i].ActualWidth;
                    }

                    switch (HorizontalAlignment)
                    {
                        case HorizontalAlignment.Center:
                            totalWidth -= this.Margin.Left;
                            totalWidth -= this.Margin.Right;
                            left += this.Margin.Left + (totalWidth - this.ActualWidth) / 2.0f;
                            break;
                        case HorizontalAlignment.Left:
                            left += this.Margin.Right;
                            break;
                        case HorizontalAlignment.Right:
                            left += totalWidth - this.ActualWidth - this.Margin.Left;
                            break;
                    }
                }

                // Negative offsets, as when the control is wider than its span under Right
                // alignment, are clamped to 0 and cached in _left.
                _left = Math.Max(0, left);

                return _left;
            }
            set
            {
                _left = value;
            }
        }

        public float Top
        {
            get
            {
                // Top follows the same scheme with rows, but Center ignores both vertical margins:
                // preceding rows of 40, a span of 60 and an ActualHeight of 20 give 40 + 20 = 60.
                float totalHeight = 0.0f;
                float top = 0;

                if (_parent != null)
                {
                    for (int i = 0; i < RowIndex; i++)
                    {
                        top += _parent.Rows[i].ActualHeight;
                    }

                    // Update totalHeight based on participating rows
                    int numRows = _parent.Rows.Count;
                    for (int i = RowIndex; i < RowIndex + RowSpan && i < numRows; i++)
                        totalHeight += _parent.Rows[i].ActualHeight;
                }

                switch (VerticalAlignment)
                {
                    case VerticalAlignment.Center:
                        top += (totalHeight - Math.Max(this.ActualHeight, 0)) / 2.0f;
                        break;
                    case VerticalAlignment.Top:
                        top += this.Margin.Top;
                        break;
                    case VerticalAlignment.Bottom:
                        // Bottom clamps its own offset at 0 before adding it, so a control taller
                        // than its rows sits at the top of the span: with preceding rows of 40, a
                        // span of 60, an ActualHeight of 20 and a bottom margin of 5, the result
                        // is 75.
                        top += Math.Max(totalHeight - this.ActualHeight - this.Margin.Bottom, 0);
                        break;
                }

                // A negative total is clamped to 0 here, and the result is cached in _top.
                _top = Math.Max(top, 0);

                return _top;
            }
            set
            {
                _top = value;
            }
        }

        public float MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }

        public float MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; }
        }

        public float MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; }
        }

        public float MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; }
        }

        /// <summary>
        /// Delegates to the view; a view that does not implement ICalculatesSize makes the cast
        /// null, and the call then throws a NullReferenceException.
        /// </summary>
        public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return (_view as ICalculatesSize).GetIntrinsicSize(availableWidth, availableHeight);
        }

        #region Grid / Scroll area helperproperties


        /// <summary>
        /// Walks from the parent grid to the root and returns true at the first ancestor that
        /// allows horizontal scrolling, either through IHasScrollBars set to Both, Horizontal or
        /// Auto, or through a defined horizontal ScrollBarVisibility of Visible or Auto. An
        /// ancestor that forbids scrolling does not end the walk, so an outer scrollable grid still
        /// counts; with no such ancestor the result is false.
        /// </summary>
        public bool IsInHorizontalScrollableArea
        {
            get
            {
                bool result = false;

                MeasuredGrid parentControl = _parent;
                ScrollBarVisibility visibility = default(ScrollBarVisibility);

                while (parentControl != null)
                {
                    // Loop trough parent grids (and undefined UIElements) looking for 
                    // 'IHasScrollBars' or 'IHasScrollBarVisibilityDefined' interface implementations 
                    // untill a grid has one that allows scrolling.

                    if (parentControl.BlaiseBaseControl is IHasScrollBars)
                    {
                        var scrollBars = (parentControl.BlaiseBaseControl as IHasScrollBars).ScrollBars;

                        result = scrollBars == PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars.Both ||
                                 scrollBars == PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars.Horizontal ||
                                 scrollBars == PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars.Auto;

                        if (result)
                            break;
                    }

                    if (parentControl.BlaiseBaseControl is IHasScrollBarVisibilityDefined)
                    {
                        if ((parentControl.BlaiseBaseControl as IHasScrollBarVisibilityDefined).HorizontalScrollBarDefined(out visibility))
                        {
                            result = visibility == ScrollBarVisibility.Visible ||
                                     visibility == ScrollBarVisibility.Auto;

                            if (result)
                                break;
                        }
                    }

                    parentControl = parentControl.Parent;
                }

                return result;
            }
        }

        /// <summary>
        /// Performs the same walk as IsInHorizontalScrollableArea, accepting Both, Vertical or Auto
        /// scroll bars and a defined vertical visibility of Visible or Auto.
        /// </summary>
        public bool IsInVerticalScrollableArea
        {
            get
            {
                bool result = false;

                MeasuredGrid parentControl = _parent;
                ScrollBarVisibility visibility = default(ScrollBarVisibility);

                while (parentControl != null)
                {
                    // Loop trough parent grids (and undefined UIElements) looking for 
                    // 'IHasScrollBars' or 'IHasScrollBarVisibilityDefined' interface implementations 
                    // untill a grid has one that allows scrolling.
                    if (parentControl.BlaiseBaseControl is IHasScrollBars)
                    {
                        var scrollBars = (parentControl.BlaiseBaseControl as IHasScrollBars).ScrollBars;

                        result = scrollBars == PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars.Both ||
                                 scrollBars == PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars.Vertical ||
                                 scrollBars == PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars.Auto;

                        if (result)
                            break;
                    }

                    if (parentControl.BlaiseBaseControl is IHasScrollBarVisibilityDefined)
                    {
                        if ((parentControl.BlaiseBaseControl as IHasScrollBarVisibilityDefined).VerticalScrollBarDefined(out visibility))
                        {
                            result = visibility == ScrollBarVisibility.Visible ||
                                     visibility == ScrollBarVisibility.Auto;

                            if (result)
                                break;
                        }
                    }

                    parentControl = parentControl.Parent;
                }

                return result;
            }
        }

        /// <summary>
        /// Checks ancestors from the nearest outward: the first Auto width gives true, the first
        /// Pixel width ends the walk with false, and Percentage or Stretch grids let it continue.
        /// For example, a Percentage parent inside an Auto grid gives true, while a Pixel parent
        /// inside an Auto grid gives false.
        /// </summary>
        public bool HasAutoWidthParent
        {
            get
            {
                // If not all parents have percentage as a width unit type,
                // we are in some sort of smart-widht area and need te 
                // care about intrinsic sizes etc.

                bool result = false;

                MeasuredGrid parentControl = _parent;

                while (parentControl != null && !result)
                {
                    result = parentControl.Width.UnitType == UnitType.Auto;

                    if (result || parentControl.Width.UnitType == UnitType.Pixel)
                        break;

                    parentControl = parentControl.Parent;
                }

                return result;
            }
        }

        /// <summary>
        /// At each level it tests the column that holds the current element, then climbs with the
        /// grid itself as the element. So a control in a star column of a grid that sits in an Auto
        /// column of its own parent gives true. A Pixel-wide grid ends the walk after its own
        /// column is tested.
        /// </summary>
        public bool IsInAutoWidthColumn
        {
            get
            {
                bool result = false;

                IMeasuredControl currentControl = this;
                MeasuredGrid parentControl = _parent;

                while (parentControl != null && !result)
                {
                    // ColumnIndex is used directly as an index, so each element on the path must
                    // sit inside its grid's column range.
                    result = parentControl.Columns[currentControl.ColumnIndex].Width.UnitType == GridUnitType.Auto;

                    if (result)
                        break;

                    if (parentControl.Width.UnitType == UnitType.Pixel)
                        break;

                    currentControl = parentControl;
                    parentControl = parentControl.Parent;
                }
                return result;
            }
        }

        /// <summary>
        /// Height counterpart of HasAutoWidthParent: an Auto height gives true, a Pixel height
        /// stops the walk with false, and other units let it continue.
        /// </summary>
        public bool HasAutoHeightParent
        {
            get
            {
                // If not all parents have percentage as a width unit type,
                // we are in some sort of smart-widht area and need te 
                // care about intrinsic sizes etc.

                bool result = false;

                var parentControl = _parent;

                while (parentControl != null && !result)
                {
                    result = parentControl.Height.UnitType == UnitType.Auto;

                    if (result || parentControl.Height.UnitType == UnitType.Pixel)
                        break;

                    parentControl = parentControl.Parent;
                }

                return result;
            }
        }

        /// <summary>
        /// Row counterpart of IsInAutoWidthColumn: it tests the row at each element's RowIndex and
        /// stops after a grid with a Pixel height.
        /// </summary>
        public bool IsInAutoHeightRow
        {
            get
            {
                bool result = false;

                IMeasuredControl currentControl = this;
                MeasuredGrid parentControl = this._parent;

                while (parentControl != null && !result)
                {
                    // RowIndex is used directly as an index, so each element on the path must sit
                    // inside its grid's row range.
                    result = parentControl.Rows[currentControl.RowIndex].Height.UnitType == GridUnitType.Auto;

                    if (result)
                        break;

                    if (parentControl.Height.UnitType == UnitType.Pixel)
                        break;

                    currentControl = parentControl;
                    parentControl = parentControl.Parent;
                }

                return result;
            }
        }

        #endregion
    }
}
