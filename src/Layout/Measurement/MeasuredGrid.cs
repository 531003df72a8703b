/*
 * Lays out a two-dimensional grid of measured child controls. The constructor picks columns and
 * rows by the wrapped control's kind, drawing each from the supplied pools, and allocates a cell
 * array indexed [column, row]. Measure splits the available space over the tracks by unit type
 * (Auto, Star, Percentage, AbsoluteStar), measures each child against the tracks it spans and
 * widens them to fit, and reports changes to Parent through SetDesiredColumnWidth and
 * SetDesiredRowHeight. PerformPostMeasureActions recomputes sizes from the children, Arrange turns
 * desired sizes into actual ones and places the children, and PerformPostArrangeActions re-splits
 * percentage-sized grids. Columns, Rows and Cells are shared by all passes, so each pass reads the
 * sizes the previous one left behind.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using Visibility = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility;

namespace PritaNor.Blaise.Layout.Measurement
{
    /// <summary>
    /// Children live in MeasuredGridCell entries of Cells. Each child's ColumnIndex, RowIndex,
    /// ColSpan and RowSpan decide which Columns and Rows entries it reads space from and widens.
    /// </summary>
    public class MeasuredGrid : MeasuredControl
    {
        #region Fields

        /// <summary>
        /// Indexed [column, row]; a null slot is an empty cell, and every pass skips it. Its
        /// dimensions are fixed when it is allocated and must match Columns.Count and Rows.Count,
        /// because several passes index the lists with the array's bounds.
        /// </summary>
        private MeasuredGridCell[,] _cells;

        /// <summary>
        /// Per-column sizing state. Width holds the declared unit and value, DesiredWidth holds the
        /// measure result and ActualWidth holds the arrange result. A right-to-left Arrange
        /// replaces this list with a reversed copy.
        /// </summary>
        public List<MeasuredColumn> Columns;

        /// <summary>
        /// Per-row counterpart of Columns: Height is the declared unit and value, DesiredHeight and
        /// ActualHeight are the measure and arrange results.
        /// </summary>
        public List<MeasuredRow> Rows;

        /// <summary>
        /// Exposed only through GridWidth and GridHeight; none of the sizing methods in this class
        /// read them.
        /// </summary>
        private GridUnit _gridWidth;
        private GridUnit _gridHeight;

        /// <summary>
        /// Controls spanning several columns. DesiredColWidth adds DesiredWidth / ColSpan for each
        /// of these whose span ends at or before the column being sized. The constructor creates
        /// the list empty.
        /// </summary>
        public List<IMeasuredControl> ColSpanControls;

        /// <summary>
        /// Row counterpart of ColSpanControls, read by DesiredRowHeight with RowSpan as the
        /// divisor.
        /// </summary>
        public List<IMeasuredControl> RowSpanControls;

        /// <summary>
        /// The pool the constructor acquired Rows from.
        /// </summary>
        private Pool<MeasuredRow> _rowPool;

        #endregion Fields 

        #region Constructors

        /// <summary>
        /// Fills Columns and Rows for the first matching control interface, in the order the
        /// branches are tested. Pool items are acquired one per track, and most are Reset before
        /// their sizes are set. If no branch matches, both lists stay empty and Cells stays null.
        /// </summary>
        public MeasuredGrid(IBaseControl control,
                            object view,
                            Pool<MeasuredColumn> columnPool,
                            Pool<MeasuredRow> rowPool,
                            RenderState state = null,
                            Page page = null,
                            ITableControl parentTableControl = null)
            : base(view, control)
        {

            // The lists are created before any branch runs, so every Add below has a list to add
            // to.
            Columns = new List<MeasuredColumn>();
            Rows = new List<MeasuredRow>();
            ColSpanControls = new List<IMeasuredControl>();
            RowSpanControls = new List<IMeasuredControl>();

            _view = view;
            _rowPool = rowPool;

            // The kind is Grid for every control handled here, including panels, drop-downs,
            // sliders and tables.
            _controlKind = ControlKind.Grid;

            if (control is IGrid)
            {
// ReSharper disable RedundantTypeCheckInPattern
                var grid = (control as IGrid);
// ReSharper restore RedundantTypeCheckInPattern

                if (grid.Columns == null)
                {
                    // A grid with no column definitions still gets one column, so Cells has at
                    // least one column slot.
                    var col1 = columnPool.Acquire();
                    col1.Reset();
                    Columns.Add(col1);
                }
                else
                    foreach (GridUnit colDef in grid.Columns)
                    {
                        // One pooled column is added per definition, in order, and only
                        // Width.UnitType and Width.Value are copied from it.
                        MeasuredColumn col = columnPool.Acquire();
                        col.Width.UnitType = colDef.UnitType;
                        col.Width.Value = colDef.Value;

                        Columns.Add(col);
                    }

                // Rows follow the same rule as columns: one reset row when no definitions exist,
                // otherwise one pooled row per definition.
                if (grid.Rows == null)
                {
                    var row1 = rowPool.Acquire();
                    row1.Reset();
                    Rows.Add(row1);
                }
                else
                    foreach (GridUnit rowDef in grid.Rows)
                    {
                        MeasuredRow row = rowPool.Acquire();
                        row.Height.UnitType = rowDef.UnitType;
                        row.Height.Value = rowDef.Value;

                        Rows.Add(row);
                    }
            }
            else if (control is IPanel)
            {
                // Panel has 1 column and 1 row by default
                var col = columnPool.Acquire();
                // Both tracks are Star with weight 1, so in a fixed-size panel the single cell
                // receives all space left after margins.
                col.Width.UnitType = GridUnitType.Star;
                col.Width.Value = 1;
                Columns.Add(col);

                var row = rowPool.Acquire();
                row.Height.UnitType = GridUnitType.Star;
                row.Height.Value = 1;
                Rows.Add(row);
            }
            else if (control is IDropDownList)
            {
                // Drop down has 2 cols x 1 row (option + text box)
                var col = columnPool.Acquire();
                // The two columns and the row are reset and take no explicit size, leaving their
                // sizes to the reset defaults and to content.
                col.Reset();
                Columns.Add(col);
                col = columnPool.Acquire();
                col.Reset();
                Columns.Add(col);

                var row = rowPool.Acquire();
                row.Reset();
                Rows.Add(row);
            }
            else if (control is IDateControl || control is ITimeControl)
            {
                // Date and time controls get three reset columns over one reset row.
                var col = columnPool.Acquire();
                col.Reset();
                Columns.Add(col);
                col = columnPool.Acquire();
                col.Reset();
                Columns.Add(col);
                col = columnPool.Acquire();
                col.Reset();
                Columns.Add(col);

                var row = rowPool.Acquire();
                row.Reset();
                Rows.Add(row);
            }
            else if (control is INumberSlider)
            {
                // A number slider is one Star column of weight 1, so it spans the full width, over
                // three reset rows.
                var col = columnPool.Acquire();
                col.Reset();
                col.Width.UnitType = GridUnitType.Star;
                col.Width.Value = 1;
                Columns.Add(col);

                var row = rowPool.Acquire();
                row.Reset();
                Rows.Add(row);
                row = rowPool.Acquire();
                row.Reset();
                Rows.Add(row);
                row = rowPool.Acquire();
                row.Reset();
                Rows.Add(row);
            }
            else if (control is IParallelTabs)
            {
                // Parallel tabs get one full-width Star column and a fixed count of ten reset
                // rows. RearrangeItems in a child grid moves overflowing cells into grids found in
                // these rows.
                var col = columnPool.Acquire();
                col.Reset();
                col.Width.UnitType = GridUnitType.Star;
                col.Width.Value = 1;
                Columns.Add(col);

                for (int i = 0; i < 10; i++)
                {
                    MeasuredRow row = rowPool.Acquire();
                    row.Reset();
                    Rows.Add(row);
                }
            }
            else if (control is IIndexControl)
            {
                // Index controls use the same shape as parallel tabs: one Star column of weight 1
                // over ten reset rows.
                var col = columnPool.Acquire();
                col.Reset();
                col.Width.UnitType = GridUnitType.Star;
                col.Width.Value = 1;
                Columns.Add(col);

                for (int i = 0; i < 10; i++)
                {
                    MeasuredRow row = rowPool.Acquire();
                    row.Reset();
                    Rows.Add(row);
                }
            }
            else if (control is ITableControl)
            {
                // Columns are copied from the table's definitions, and rows follow the table's row
                // children, one row per child.
                var table = (control as ITableControl);
                foreach (GridUnit col in table.Columns)
                {
                    var column = columnPool.Acquire();
                    column.Width.UnitType = col.UnitType;
                    column.Width.Value = col.Value;
                    Columns.Add(column);
                }

                // With no row children a single reset row is used, so the table still has one row
                // of cells.
                IEnumerable<ITableRowControl> rows = table.GetChildren();
                if (rows == null)
                {
                    var row = rowPool.Acquire();
                    row.Reset();
                    Rows.Add(row);
                }
                else
                    foreach (ITableRowControl rowControl in rows)
                    {
                        var row = rowPool.Acquire();
                        row.Reset();
                        Unit unit;
                        // Every row takes the table's height, if one is defined. Pixel becomes
                        // Absolute with the same value, and Percentage becomes Star with the
                        // percentage as weight, e.g. 25% gives Star weight 25. Any other unit
                        // leaves the reset height.
                        if (table.HeightDefined(out unit))
                            switch (unit.UnitType)
                            {
                                case UnitType.Pixel:
                                    row.Height.UnitType = GridUnitType.Absolute;
                                    row.Height.Value = unit.Value;
                                    break;
                                case UnitType.Percentage:
                                    row.Height.UnitType = GridUnitType.Star;
                                    row.Height.Value = unit.Value;
                                    break;
                            }

                        Rows.Add(row);
                    }
            }
            else if (control is ITableRowControl)
            {
                // A table row is one Star column of weight 1 over one row, whose height is copied
                // from RowHeight when that is set.
                var tableRowControl = (control as ITableRowControl);
                var col = columnPool.Acquire();
                col.Reset();
                col.Width.UnitType = GridUnitType.Star;
                col.Width.Value = 1;
                Columns.Add(col);
                var row = rowPool.Acquire();
                row.Reset();
                if (tableRowControl.RowHeight != null)
                {
                    row.Height.UnitType = tableRowControl.RowHeight.UnitType;
                    row.Height.Value = tableRowControl.RowHeight.Value;
                }
                Rows.Add(row);
            }

            // Cells is sized [Columns.Count, Rows.Count]. When only one list has entries, one
            // dimension is zero; when both are empty, _cells stays null.
            if (Columns.Count > 0 || Rows.Count > 0)
                _cells = new MeasuredGridCell[Columns.Count, Rows.Count];
        }

        /// <summary>
        /// Adds one reset pooled column per section of page that is active or can be active, e.g.
        /// four sections of which two qualify give two columns. Rows are not touched and Cells is
        /// not reallocated here.
        /// </summary>
        private void CreateIndexColumns(Page page,
                                        Pool<MeasuredColumn> columnPool,
                                        Pool<MeasuredRow> rowPool)
        {
            var activeSections = new List<Section>();
            foreach (Section sec in page.Sections)
            {
                if (sec.IsActive || sec.CanBeActive)
                {
                    MeasuredColumn col = null;
                    col = columnPool.Acquire();
                    col.Reset();
                    Columns.Add(col);
                }
            }
        }

        #endregion Constructors 

        #region Public Methods

        /// <summary>
        /// Clears measure results on this grid, on every column and row, and on each non-null child
        /// in Cells, recursing into child grids. A nested layout can then be measured again from
        /// zero desired and actual sizes.
        /// </summary>
        public void ResetMeasures()
        {
            // These assignments go through the overridden setters, which store a value only for a
            // Percentage unit; for Auto and Pixel the getters derive the size again on the next
            // read.
            DesiredHeight = 0;
            DesiredWidth = 0;
            ActualWidth = 0;
            ActualHeight = 0;

            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].DesiredWidth = 0;
                Columns[i].ActualWidth = 0;
            }

            for (int i = 0; i < Rows.Count; i++)
            {
                Rows[i].DesiredHeight = 0;
                Rows[i].ActualHeight = 0;
            }

            // Cells must be allocated here, because its bounds are read to walk every slot.
            MeasuredGridCell[,] grid = Cells;
            MeasuredGridCell cell;
            for (int x = grid.GetLowerBound(0); x <= grid.GetUpperBound(0); x++)
            {
                for (int y = grid.GetLowerBound(1); y <= grid.GetUpperBound(1); y++)
                {
                    cell = grid[x, y];
                    if (cell != null)
                    {
                        foreach (IMeasuredControl ctrl in cell.Controls)
                        {
                            if (ctrl != null)
                            {
                                ctrl.DesiredHeight = 0;
                                ctrl.ActualHeight = 0;
                                ctrl.ActualWidth = 0;
                                ctrl.ActualHeight = 0;
                                // Child grids clear their own tracks and children in turn, so the
                                // reset reaches every nesting level.
                                if (ctrl is MeasuredGrid)
                                    (ctrl as MeasuredGrid).ResetMeasures();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In each direction where this grid scrolls or sits in a scrolling area, the content
        /// extent is the sum of the desired sizes of the tracks that got a non-zero actual size;
        /// otherwise the actual size is used. For example, rows desired 40, 60 and 30, where the
        /// last has actual height 0, give maxHeight 100. The content size is set only when some
        /// extent exceeds the actual size and View is IScrollable.
        /// </summary>
        public void ApplyScrollAreas()
        {
            bool apply = false;

            float maxHeight = 0;
            float maxWidth = 0;

            // Tracks with an actual size of 0 were given no space by arrange, so their desired
            // size is left out of the scrollable extent.
            if (IsInVerticalScrollableArea || IsVerticalScrollable)
            {
                foreach (MeasuredRow row in Rows)
                    maxHeight += row.ActualHeight > 0 ? row.DesiredHeight : 0;
                if (maxHeight > ActualHeight)
                    apply = true;
            }
            else
                maxHeight = ActualHeight;

            if (IsInHorizontalScrollableArea || IsHorizontalScrollable)
            {
                foreach (MeasuredColumn column in Columns)
                    maxWidth += column.ActualWidth > 0 ? column.DesiredWidth : 0;
                if (maxWidth > ActualWidth)
                    apply = true;
            }
            else
                maxWidth = ActualWidth;

            // One SetContentSize call carries both extents. A direction that does not scroll
            // passes its actual size, so only the overflowing direction grows.
            if (apply)
                if (View is IScrollable)
                    (View as IScrollable).SetContentSize(maxWidth, maxHeight);

            // Now apply Scroll areas on sub-models
            MeasuredGridCell[,] grid = Cells;
            // Each child whose view is IScrollable applies its own scroll areas; the call goes
            // through the child's view, not through the measured control.
            MeasuredGridCell cell;
            for (int x = grid.GetLowerBound(0); x <= grid.GetUpperBound(0); x++)
            {
                for (int y = grid.GetLowerBound(1); y <= grid.GetUpperBound(1); y++)
                {
                    cell = grid[x, y];
                    if (cell != null)
                    {
                        foreach (IMeasuredControl ctrl in cell.Controls)
                            if (ctrl.View is IScrollable)
                                (ctrl.View as IScrollable).ApplyScrollAreas();
                    }
                }
            }
        }

        #endregion Public Methods 

        #region Properties

        /// <summary>
        /// The getter recomputes and stores the value on each read. Auto sums the row desired
        /// heights plus the top and bottom margins, e.g. rows 20 and 30 with margins 5 and 5 give
        /// 60. Pixel uses Height.Value plus margins. Percentage sums rows only in an auto-height
        /// context, and otherwise returns the value last stored through the setter.
        /// </summary>
        public override float DesiredHeight
        {
            get
            {
                float height = 0;

                switch (Height.UnitType)
                {
                    case UnitType.Auto:
                        for (int i = 0; i < Rows.Count; i++)
                            height += Rows[i].DesiredHeight;
                        base.DesiredHeight = height + Margin.Top + Margin.Bottom;
                        break;
                    case UnitType.Pixel:
                        base.DesiredHeight = Height.Value + Margin.Top + Margin.Bottom;
                        break;
                    case UnitType.Percentage:
                        if (HasAutoHeightParent || IsInAutoHeightRow ||
                            Height.UnitType == UnitType.Auto)
                        {
                            for (int i = 0; i < Rows.Count; i++)
                                height += Rows[i].DesiredHeight;
                            base.DesiredHeight = height + Margin.Top + Margin.Bottom;
                        }
                        break;
                }
                return base.DesiredHeight;
            }
            // Only a Percentage height accepts a value from outside; for Auto and Pixel the getter
            // derives the height, so assignments are dropped.
            set
            {
                UnitType unitType = Height.UnitType;
                switch (unitType)
                {
                    case UnitType.Percentage:
                        base.DesiredHeight = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Receives a width reported for column colIndex, which must be within Columns. Absolute
        /// columns keep their width, and every other unit keeps the larger of the reported and
        /// current widths, e.g. current 80 and report 120 gives 120, while a report of 100 against
        /// 150 keeps 150. Every case then reports this grid's ColumnIndex and recomputed
        /// DesiredWidth to Parent, so the change climbs the whole chain of grids.
        /// </summary>
        public void SetDesiredColumnWidth(int colIndex, float desiredWidth)
        {
            GridUnit gridUnit = Columns[colIndex].Width;
            switch (gridUnit.UnitType)
            {
                case GridUnitType.Auto:
                    float width = Math.Max(desiredWidth, Columns[colIndex].DesiredWidth);
                    Columns[colIndex].DesiredWidth = width;
                    if (Parent != null)
                        Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);
                    break;
                case GridUnitType.Absolute:
                    if (Parent != null)
                        Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);
                    break;
                default:
                    width = Math.Max(desiredWidth, Columns[colIndex].DesiredWidth);
                    Columns[colIndex].DesiredWidth = width;
                    if (Parent != null)
                        Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);
                    break;
            }
        }

        /// <summary>
        /// Row counterpart of SetDesiredColumnWidth. Auto and Absolute rows always pass the report
        /// up to Parent, but other units pass it up only when the row actually grew, which stops
        /// equal reports from climbing the chain again.
        /// </summary>
        public void SetDesiredRowHeight(int rowIndex, float desiredHeight)
        {
            GridUnit gridUnit = Rows[rowIndex].Height;
            switch (gridUnit.UnitType)
            {
                case GridUnitType.Auto:
                    float width = Math.Max(desiredHeight, Rows[rowIndex].DesiredHeight);
                    Rows[rowIndex].DesiredHeight = width;
                    if (Parent != null)
                        Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);
                    break;
                case GridUnitType.Absolute:
                    if (Parent != null)
                        Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);
                    break;
                default:
                    width = Math.Max(desiredHeight, Rows[rowIndex].DesiredHeight);
                    if (Rows[rowIndex].DesiredHeight != width)
                    {
                        Rows[rowIndex].DesiredHeight = width;
                        if (Parent != null)
                            Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);
                    }
                    break;
            }
        }

        /// <summary>
        /// Pass-through to the base value; unlike the desired sizes, no derivation happens on read
        /// or write.
        /// </summary>
        public override float ActualHeight
        {
            get { return base.ActualHeight; }
            set { base.ActualHeight = value; }
        }

        public override float ActualWidth
        {
            get { return base.ActualWidth; }
            set { base.ActualWidth = value; }
        }

        /// <summary>
        /// Same scheme as DesiredHeight. Auto sums the column desired widths plus the left and
        /// right margins, e.g. columns 100 and 50 with margins 4 and 4 give 158. Pixel is
        /// Width.Value plus margins. Percentage sums columns only in an auto-width context, and
        /// otherwise returns what the setter last stored.
        /// </summary>
        public override float DesiredWidth
        {
            get
            {
                float width = 0;
                switch (Width.UnitType)
                {
                    case UnitType.Auto:
                        for (int i = 0; i < Columns.Count; i++)
                            width += Columns[i].DesiredWidth;
                        width += Margin.Left + Margin.Right;
                        base.DesiredWidth = width;
                        break;
                    case UnitType.Pixel:
                        width = Width.Value;
                        width += Margin.Left + Margin.Right;
                        base.DesiredWidth = width;
                        break;
                    case UnitType.Percentage:
                        if (HasAutoWidthParent || IsInAutoWidthColumn ||
                            Width.UnitType == UnitType.Auto)
                        {
                            for (int i = 0; i < Columns.Count; i++)
                                width += Columns[i].DesiredWidth;
                            width += Margin.Left + Margin.Right;
                            base.DesiredWidth = width;
                        }
                        break;
                }
                return base.DesiredWidth;
            }
            // Only a percentage width accepts a value from outside. For Auto and Absolute widths
            // the value is always derived, so setting it has no effect.
            set
            {
                UnitType unitType = Width.UnitType;
                switch (unitType)
                {
                    case UnitType.Percentage:
                        base.DesiredWidth = value;
                        break;
                }
            }
        }

        /// <summary>
        /// The passes use _cells directly and walk it by its bounds, so a replacement array must
        /// keep dimensions that match Columns and Rows.
        /// </summary>
        public MeasuredGridCell[,] Cells
        {
            get { return _cells; }
            set { _cells = value; }
        }

        public GridUnit GridWidth
        {
            get { return _gridWidth; }
            set { _gridWidth = value; }
        }

        public GridUnit GridHeight
        {
            get { return _gridHeight; }
            set { _gridHeight = value; }
        }

        #endregion Properties 

        #region Protected Methods

        /// <summary>
        /// Seeds column desired widths from availableWidth less margins, in a fixed order: Auto
        /// columns keep their current desired width, AbsoluteStar columns take their fixed value,
        /// Percentage columns take shares of what is left, and Star columns share the rest by
        /// weight. Example: 400 available, margins 0, an Auto column at 100 and Star weights 1 and
        /// 2 leave 300, giving 100 and 200.
        /// </summary>
        protected virtual void InitializeDesiredColumnWidths(float availableWidth)
        {
            // Margins are subtracted only from a positive width, so an input of 0 stays 0 instead
            // of turning negative.
            if (availableWidth > 0f)
                availableWidth = availableWidth - (Margin.Left + Margin.Right);

            float remainingWidth = availableWidth;
            int totalStarWidths = 0;
            int totalPerCentWidths = 0;
            bool hasAutoWidth = true;

            for (int i = 0; i < Columns.Count; i++)
            {
                MeasuredColumn column = Columns[i];
                if (column.Width.UnitType == GridUnitType.Auto) //auto
                    remainingWidth -= column.DesiredWidth;
                else if (column.Width.UnitType == GridUnitType.Star) // star
                    totalStarWidths += column.Width.Value;
                else if (column.Width.UnitType == GridUnitType.Percentage) // percentage
                    totalPerCentWidths += column.Width.Value;
                else if (column.Width.UnitType == GridUnitType.AbsoluteStar) // abs
                {
                    column.DesiredWidth = column.Width.Value;
                    remainingWidth -= column.DesiredWidth;
                }
            }

            hasAutoWidth = hasAutoWidth && (Width.UnitType == UnitType.Percentage);

            // Each percentage is taken of the same remaining width and rounded, e.g. 25% of 333
            // rounds 83.25 to 83. The remainder is then clamped at 0 before stars are handled.
            if ((totalPerCentWidths > 0) && (remainingWidth > 0))
            {
                // total % can be > 100
                float totalPercentageWidths = 0;

                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Percentage)
                    {
                        double desiredWidth = ((remainingWidth*column.Width.Value)/100.0f);
                        column.DesiredWidth = (float) Math.Round(desiredWidth);
                        totalPercentageWidths += column.DesiredWidth;
                    }
                }
                remainingWidth = Math.Max(remainingWidth - totalPercentageWidths, 0);
            }

            if ((totalStarWidths > 0) && (remainingWidth > 0))
            {
                // One weight unit gets remainingWidth / totalStarWidths, and each Star column gets
                // that times its weight, rounded. E.g. 250 over weights 1 and 2 gives 83 and 167.
                double starWidth = (remainingWidth/totalStarWidths);
                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Star &&
                        !HasAutoWidthParent && !IsInAutoWidthColumn)
                        column.DesiredWidth = (float) Math.Round(starWidth*column.Width.Value);
                        // If parent has autowidth all star widths should be 0
                        // so controls inside that parent decide the width of the parent
                        // If in AutoWidthColumn also...
                }
            }
        }

        /// <summary>
        /// Row counterpart of InitializeDesiredColumnWidths, except that percentages are taken of
        /// the whole availableHeight less margins, not of the height left after Auto and
        /// AbsoluteStar rows. Example: 300 available, an AbsoluteStar row of 50 and a 50% row give
        /// that row 150, leaving 250 - 150 = 100 for stars.
        /// </summary>
        protected virtual void InitializeDesiredRowHeights(float availableHeight)
        {
            if (availableHeight > 0f)
                availableHeight = availableHeight - (Margin.Top + Margin.Bottom);

            float remainingHeight = availableHeight;
            int totalStarHeights = 0;
            int totalPerCentHeights = 0;

            float totalPercentageHeights;

            for (int i = 0; i < Rows.Count; i++)
            {
                MeasuredRow row = Rows[i];
                if (row.Height.UnitType == GridUnitType.Auto) //auto
                    remainingHeight -= row.DesiredHeight;

                if (row.Height.UnitType == GridUnitType.Star) // star
                    totalStarHeights += row.Height.Value;
                else if (row.Height.UnitType == GridUnitType.Percentage) // percentage
                    totalPerCentHeights += row.Height.Value;
                else if (row.Height.UnitType == GridUnitType.AbsoluteStar) // abs
                {
                    row.DesiredHeight = row.Height.Value;
                    remainingHeight -= row.DesiredHeight;
                }
            }

            totalPercentageHeights = 0;
            if ((totalPerCentHeights > 0) && (remainingHeight > 0))
            {
                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Percentage)
                    {
// ReSharper disable AssignNullToNotNullAttribute
                        double desiredHeight = ((availableHeight*row.Height.Value)/100.0f);
// ReSharper restore AssignNullToNotNullAttribute
                        row.DesiredHeight = (float) Math.Round(desiredHeight);
                        totalPercentageHeights += row.DesiredHeight;
                    }
                }
                remainingHeight = Math.Max(remainingHeight - totalPercentageHeights, 0);
            }

            // Stars are left alone in an auto-height context, where content decides the row
            // heights.
            if ((totalStarHeights > 0) && (remainingHeight > 0))
            {
                double starHeight = (remainingHeight/totalStarHeights);
                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Star &&
                        !IsInAutoHeightRow && !HasAutoHeightParent)
                        row.DesiredHeight = (float) Math.Round(starHeight*row.Height.Value);
                }
            }
        }

        #endregion Protected Methods 

        #region Private Methods

        /// <summary>
        /// For a Pixel-height grid, the height a Star row can offer is Height.Value less the fixed
        /// value of each AbsoluteStar row, e.g. 300 with one 40 AbsoluteStar row gives 260. Auto
        /// rows are not subtracted.
        /// </summary>
        private float GetAvailableHeightPixelStar(IMeasuredControl blaiseControl)
        {
            float usedHeight = Height.Value;
            foreach (MeasuredRow row in Rows)
                if (row.Height.UnitType == GridUnitType.AbsoluteStar)
                    usedHeight -= row.Height.Value;

            return usedHeight;
        }

        /// <summary>
        /// Same subtraction, but starting from the height the parent supplied instead of this
        /// grid's own Height.
        /// </summary>
        private float GetAvailableHeightStretchStar(IMeasuredControl blaiseControl,
                                                    float parentAvailableHeight)
        {
            float usedHeight = parentAvailableHeight;
            foreach (MeasuredRow row in Rows)
                if (row.Height.UnitType == GridUnitType.AbsoluteStar)
                    usedHeight -= row.Height.Value;

            return usedHeight;
        }

        /// <summary>
        /// Decides how much height one spanned row offers a child, from this grid's height unit and
        /// the row's unit. Pixel grids give Star and Percentage rows the pixel height less
        /// AbsoluteStar rows, and other rows their desired height. Auto grids give Auto rows the
        /// parent's height. Other grids give an unsized Auto or Star row the parent's height (less
        /// AbsoluteStar rows for Star), and otherwise the row's desired height.
        /// </summary>
        private float GetAvailableHeight(IMeasuredControl blaiseControl,
                                         MeasuredRow row,
                                         float parentAvailableHeight)
        {
            float height = 0;

            switch (Height.UnitType)
            {
                case UnitType.Auto:
                    switch (row.Height.UnitType)
                    {
                        case GridUnitType.Auto:
                            // Inside this case Height.UnitType is Auto, so the condition holds and
                            // an Auto row offers the full parentAvailableHeight.
                            if (IsInAutoHeightRow ||
                                HasAutoHeightParent ||
                                Height.UnitType == UnitType.Auto)
                                height = parentAvailableHeight;
                            else
                                height += row.DesiredHeight;
                            break;
                        case GridUnitType.AbsoluteStar:
                            height += row.DesiredHeight;
                            break;
                        default:
                            height += row.DesiredHeight;
                            break;
                    }
                    break;
                case UnitType.Pixel:
                    switch (row.Height.UnitType)
                    {
                        case GridUnitType.Auto:
                            height += row.DesiredHeight;
                            break;
                        case GridUnitType.AbsoluteStar:
                            height += row.DesiredHeight;
                            break;
                        default:
                            height += GetAvailableHeightPixelStar(blaiseControl);
                            break;
                    }
                    break;

                default:
                    switch (row.Height.UnitType)
                    {
                        case GridUnitType.Auto:
                            // A desired height of 0 means the row is not sized yet. E.g. with
                            // parent height 500, an unsized Auto row offers 500, while a row
                            // already at 120 offers 120.
                            if (row.DesiredHeight == 0 && parentAvailableHeight > 0)
                                height = parentAvailableHeight;
                            else
                                height += row.DesiredHeight;
                            break;
                        case GridUnitType.AbsoluteStar:
                            height += row.DesiredHeight;
                            break;
                        default:
                            if (row.DesiredHeight == 0 && parentAvailableHeight > 0)
                                height = GetAvailableHeightStretchStar(blaiseControl, parentAvailableHeight);
                            else
                                height += row.DesiredHeight;
                            break;
                    }
                    break;
            }
            return height;
        }

        /// <summary>
        /// Width counterpart of GetAvailableHeightPixelStar: Width.Value less the fixed value of
        /// each AbsoluteStar column, e.g. 600 with AbsoluteStar columns of 100 and 50 gives 450.
        /// </summary>
        private float GetAvailableWidthPixelStar(IMeasuredControl blaiseControl)
        {
            float usedWidth = Width.Value;
            foreach (MeasuredColumn column in Columns)
                if (column.Width.UnitType == GridUnitType.AbsoluteStar)
                    usedWidth -= column.Width.Value;

            return usedWidth;
        }

        /// <summary>
        /// Same subtraction starting from the width the parent supplied, used for unsized Star
        /// columns in grids that are neither Auto nor Pixel.
        /// </summary>
        private float GetAvailableWidthStretchStar(IMeasuredControl blaiseControl,
                                                   float parentAvailableWidth)
        {
            float usedWidth = parentAvailableWidth;
            foreach (MeasuredColumn column in Columns)
                if (column.Width.UnitType == GridUnitType.AbsoluteStar)
                    usedWidth -= column.Width.Value;

            return usedWidth;
        }

        /// <summary>
        /// Column counterpart of the per-row GetAvailableHeight, with one addition: in Auto and
        /// Pixel grids, a Percentage column offers that share of parentAvailableWidth, e.g. 25 of
        /// 400 gives 100. In other grids an Auto column always offers the parent's full width.
        /// </summary>
        private float GetAvailableWidth(IMeasuredControl blaiseControl,
                                        MeasuredColumn col,
                                        float parentAvailableWidth)
        {
            float width = 0;

            switch (Width.UnitType)
            {
                case UnitType.Auto:
                    switch (col.Width.UnitType)
                    {
                        case GridUnitType.Auto:
                            // Inside this case Width.UnitType is Auto, so the condition holds and
                            // an Auto column offers the full parentAvailableWidth.
                            if (IsInAutoWidthColumn ||
                                HasAutoWidthParent ||
                                Width.UnitType == UnitType.Auto)
                                width = parentAvailableWidth;
                            else
                                width += col.DesiredWidth;
                            break;
                        case GridUnitType.AbsoluteStar:
                            width += col.DesiredWidth;
                            break;
                        case GridUnitType.Percentage:
                            width += parentAvailableWidth*
                                     Convert.ToSingle(Convert.ToSingle(col.Width.Value)/100);
                            break;
                        default:
                            width += col.DesiredWidth;
                            break;
                    }
                    break;
                case UnitType.Pixel: // Fixed sized grid
                    switch (col.Width.UnitType)
                    {
                        case GridUnitType.Auto:
                            width += col.DesiredWidth;
                            break;
                        case GridUnitType.AbsoluteStar:
                            width += col.DesiredWidth;
                            break;
                        case GridUnitType.Percentage:
                            width += parentAvailableWidth*
                                     Convert.ToSingle(Convert.ToSingle(col.Width.Value)/100);
                            break;
                        default:
                            width += GetAvailableWidthPixelStar(blaiseControl);
                            break;
                    }
                    break;

                default:
                    switch (col.Width.UnitType)
                    {
                        case GridUnitType.Auto:
                            width = parentAvailableWidth;
                            break;
                        case GridUnitType.AbsoluteStar:
                            width += col.DesiredWidth;
                            break;
                        case GridUnitType.Percentage:
                            width += col.DesiredWidth;
                            break;
                        default:
                            // An unsized Star column offers the parent's width less AbsoluteStar
                            // columns. Once sized, it offers only its desired width.
                            if (col.DesiredWidth == 0 && parentAvailableWidth > 0)
                                width = GetAvailableWidthStretchStar(blaiseControl, parentAvailableWidth);
                            else
                                width += col.DesiredWidth;
                            break;
                    }
                    break;
            }

            return width;
        }

        /// <summary>
        /// Sums the offer of each column the control spans, skipping indices past the last column,
        /// then subtracts this grid's left and right margins. Example: ColSpan 2 from column 1,
        /// over columns offering 100 and 80, with margins 5 and 5, gives 170.
        /// </summary>
        private float GetAvailableWidth(IMeasuredControl blaiseControl,
                                        float parentAvailableWidth)
        {
            float width = 0;

            for (int i = 0; i < blaiseControl.ColSpan; i++)
            {

                int index = blaiseControl.ColumnIndex + i;
                if (index < Columns.Count)
                {
                    MeasuredColumn col = Columns[index];
                    width += GetAvailableWidth(blaiseControl, col, parentAvailableWidth);
                }
            }

            width -= Margin.Left;
            width -= Margin.Right;

            return width;
        }

        /// <summary>
        /// Row counterpart of the spanning width sum: adds each spanned row's offer, skipping rows
        /// past the end, then subtracts the top and bottom margins.
        /// </summary>
        private float GetAvailableHeight(IMeasuredControl blaiseControl,
                                         float parentAvailableHeight)
        {
            float height = 0;

            for (int i = 0; i < blaiseControl.RowSpan; i++)
            {
                int index = blaiseControl.RowIndex + i;
                if (index < Rows.Count)
                {
                    MeasuredRow row = Rows[index];
                    height += GetAvailableHeight(blaiseControl, row, parentAvailableHeight);

                    if (height == 0) // Be more gentle this time
                        height += GetAvailableHeight(blaiseControl,
                                                     row,
                                                     parentAvailableHeight);
                }
            }

            height -= Margin.Top;
            height -= Margin.Bottom;

            return height;
        }

        /// <summary>
        /// Width the column needs for its content. Each child in the column's cells contributes
        /// DesiredWidth / ColSpan, and so does each ColSpanControls entry whose span ends at or
        /// before this column. Percentage-width children count only when this grid's Width is Auto.
        /// Example: a 90-wide child and a 200-wide child spanning 2 give max(90, 100) = 100.
        /// </summary>
        private float DesiredColWidth(int colIndex)
        {
            float desiredWidth = 0;
            MeasuredGridCell cell = null;
            for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
            {
                cell = _cells[colIndex, rowIndex];
                if (cell != null)
                    foreach (IMeasuredControl baiseControl in cell.Controls)
                        if (baiseControl != null)
                        {
                            if (baiseControl.Width.UnitType != UnitType.Percentage ||
                                // skip width percentage on panel no !
                                Width.UnitType == UnitType.Auto)
                                desiredWidth = Math.Max(
                                    baiseControl.DesiredWidth/baiseControl.ColSpan,
                                    desiredWidth);
                        }
            }

            foreach (
                IMeasuredControl blaiseControl
                in ColSpanControls)
            {
                // ColumnIndex + ColSpan <= colIndex + 1 holds when the span's last column is at or
                // before colIndex. E.g. a control at column 0 spanning 2 counts for columns 1 and
                // later but not for column 0.
                if (blaiseControl.ColumnIndex + blaiseControl.ColSpan <=
                    colIndex + 1)
                    if (blaiseControl.Width.UnitType != UnitType.Percentage ||
                        // skip width percentage on panel no !
                        Width.UnitType == UnitType.Auto)
                        desiredWidth = Math.Max(
                            blaiseControl.DesiredWidth/blaiseControl.ColSpan,
                            desiredWidth);
            }
            return desiredWidth;
        }

        /// <summary>
        /// Row counterpart of DesiredColWidth; the spanning-control pass here reads
        /// RowSpanControls.
        /// </summary>
        private float DesiredRowHeight(int rowIndex)
        {
            float desiredHeight = 0;
            MeasuredGridCell cell = null;
            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
            {
                cell = _cells[colIndex, rowIndex];
                if (cell != null)
                    foreach (IMeasuredControl baiseControl in cell.Controls)
                        if (baiseControl != null)
                        {
                            // A child found in a cell counts with its full DesiredHeight, not
                            // divided by RowSpan; only the RowSpanControls entries below are
                            // divided.
                            if (baiseControl.Height.UnitType != UnitType.Percentage ||
                                // skip height percentage on panel no !
                                Height.UnitType == UnitType.Auto)
                                desiredHeight = Math.Max(baiseControl.DesiredHeight, desiredHeight);
                        }
            }

            foreach (
                IMeasuredControl blaiseControl
                in RowSpanControls)
            {
                // A control at row 1 spanning 3 ends at row 3, so it counts for rows 3 and later
                // with DesiredHeight / 3.
                if (blaiseControl.RowIndex + blaiseControl.RowSpan <=
                    rowIndex + 1)
                    if (blaiseControl.Height.UnitType != UnitType.Percentage ||
                        // skip height percentage on panel no !
                        Height.UnitType == UnitType.Auto)
                        desiredHeight = Math.Max(
                            blaiseControl.DesiredHeight/blaiseControl.RowSpan,
                            desiredHeight);
            }
            return desiredHeight;
        }

        /// <summary>
        /// Wraps the first row of this grid. Columns are walked left to right while a running sum
        /// of desired widths is kept. When a non-empty cell would push the sum past DesiredWidth,
        /// the sum restarts and a new target row begins; from then on, every non-empty cell moves
        /// to the MeasuredGrid that is the first control in Parent's cell [0, rowIndex]. Example:
        /// DesiredWidth 300 and columns 200, 150, 100 keep the first cell and move the second and
        /// third to parent row 1, at columns 0 and 1.
        /// </summary>
        private void RearrangeItems()
        {
            float width = 0;
            int rowIndex = 0;
            int colIndex = 0;
            int lastColIndex = 0;

            foreach (MeasuredColumn col in Columns)
            {
                MeasuredGridCell cell = Cells[colIndex, 0];
                if (cell != null)
                {
                    // Only non-empty cells can start a new row, but empty cells still add their
                    // column width to the running sum below.
                    if (width + col.DesiredWidth > DesiredWidth)
                    {
                        rowIndex++;
                        width = 0;

                        lastColIndex = 0;
                    }

                    if (rowIndex > 0)
                    {
                        var newCell = new MeasuredGridCell();

                        // The target grid is taken from Parent's column 0 in the current wrap row
                        // and is expected to be a MeasuredGrid.
                        var grid = (Parent.Cells[0, rowIndex].Controls[0]) as MeasuredGrid;
                        // Grids are added after a first measuring pass, hence we don't use traditional container logic
                        foreach (IMeasuredControl control in cell.Controls)
                        {
                            newCell.Controls.Add(control);
                            control.ColumnIndex = lastColIndex;
                            control.RowIndex = 0;
                            control.Parent = grid;
                            // Each moved control gets ColumnIndex lastColIndex, RowIndex 0 and the
                            // target grid as Parent, and the new cell is placed at that column in
                            // the target.
                            grid.Cells[lastColIndex, 0] = newCell;
                        }

                        // The source slot is cleared, so the moved controls are measured and
                        // arranged only through their new grid.
                        Cells[colIndex, 0] = null;

                        lastColIndex++;
                    }
                }

                width += col.DesiredWidth;
                colIndex++;
            }
        }
        #endregion Private Methods 

        /// <summary>
        /// Runs after Measure. It may first wrap cells under tab or index parents, then recomputes
        /// row heights and column widths from the children's desired sizes and reports both to
        /// Parent. It then recurses into each child and sets each percentage-sized child's desired
        /// size to the total of the tracks it spans in its parent.
        /// </summary>
        public override void PerformPostMeasureActions()
        {
            if (Parent != null)
            {
                if ((Parent.BaseControl is IParallelTabs) || (Parent.BaseControl is IIndexControl))
                {
                    // We Need to try to rearrange grids which are added by sectionrenderer (IF 2 Columns and no widths are specified)
                    if ((Parent.Height.UnitType == UnitType.Auto) &&
                        (Parent.Width.UnitType == UnitType.Percentage))
                    {
                        // The running column sum is checked after each column, and RearrangeItems
                        // runs on every column where the sum exceeds a positive DesiredWidth.
                        float width = 0;
                        for (int i = 0; i < Columns.Count; i++)
                        {
                            MeasuredColumn col = Columns[i];
                            width += col.DesiredWidth;
                            if ((width > DesiredWidth) && (DesiredWidth > 0))
                                RearrangeItems();
                        }
                    }
                }
            }

            // AbsoluteStar rows keep their fixed height. Auto rows always take the tallest child,
            // and Star rows do so only in an auto-height context, where they behave like Auto.
            int rowIndex = -1;
            foreach (MeasuredRow row in Rows)
            {
                rowIndex++;
                if (row.Height.UnitType != GridUnitType.AbsoluteStar)
                {
                    float desiredHeight = DesiredRowHeight(rowIndex);
                    {
                        if ((row.Height.UnitType == GridUnitType.Auto) ||
                            ((row.Height.UnitType == GridUnitType.Star) &&
                             (IsInAutoHeightRow ||
                              HasAutoHeightParent)))
                            row.DesiredHeight = desiredHeight;
                    }
                }
            }
            // This grid's full DesiredHeight is reported once all its own rows are updated, before
            // the columns are recomputed.
            if (Parent != null) // Bubble up 
                Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);

            // Columns follow the row rule with one addition: when this grid's own Width is Auto,
            // every column except AbsoluteStar columns, Star and Percentage included, takes its
            // content width.
            int colIndex = -1;
            foreach (MeasuredColumn column in Columns)
            {
                colIndex++;
                if (column.Width.UnitType != GridUnitType.AbsoluteStar)
                {
                    float desiredWidth = DesiredColWidth(colIndex);
                    {
                        if ((column.Width.UnitType == GridUnitType.Auto) ||
                            (Width.UnitType == UnitType.Auto) ||
                            ((column.Width.UnitType == GridUnitType.Star) &&
                             (HasAutoWidthParent || IsInAutoWidthColumn)))
                            column.DesiredWidth = desiredWidth;
                    }
                }
            }

            // A lone Star column is stretched to the grid's DesiredWidth, e.g. a column at 180 in
            // a grid of 250 becomes 250. Its controls are then measured again against the new
            // width and their rows' heights.
            if (Columns.Count == 1) // Increase width if needed
            {
                MeasuredColumn col = Columns[0];
                if ((col.Width.UnitType == GridUnitType.Star) &&
                    (col.DesiredWidth != DesiredWidth) && DesiredWidth > 0)
                {
                    col.DesiredWidth = DesiredWidth;
                    RemeasureControlsInColumn(0);
                }
            }
            if (Parent != null) // Bubble up
                Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);

            // Children are handled after this grid's tracks are final. Each fixes its percentage
            // size from its Parent's Columns and Rows, summing the DesiredWidth or DesiredHeight
            // of the tracks it spans.
            MeasuredGridCell cell = null;
            for (colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                for (rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (IMeasuredControl blaiseControl in cell.Controls)
                            if (blaiseControl != null)
                            {
                                blaiseControl.PerformPostMeasureActions();
                                if (blaiseControl.Parent != null)
                                {
                                    if (blaiseControl.Width.UnitType == UnitType.Percentage)
                                        // Necessary to fix this percentage
                                    {
                                        // E.g. a percentage child at column 1 spanning 2, over
                                        // columns of 120 and 80, gets DesiredWidth 200.
                                        float totalWidth = 0;
                                        for (int i = blaiseControl.ColumnIndex;
                                             i < blaiseControl.ColumnIndex + blaiseControl.ColSpan;
                                             i++)
                                            totalWidth +=
                                                blaiseControl.Parent.Columns[i].DesiredWidth;
                                        blaiseControl.DesiredWidth = totalWidth;
                                    }
                                    if (blaiseControl.Height.UnitType == UnitType.Percentage)
                                        //Necessary to fix this percentage
                                    {
                                        float totalHeight = 0;
                                        for (int i = blaiseControl.RowIndex;
                                             i < blaiseControl.RowIndex + blaiseControl.RowSpan; i++)
                                            totalHeight +=
                                                blaiseControl.Parent.Rows[i].DesiredHeight;
                                        blaiseControl.DesiredHeight = totalHeight;
                                    }
                                }
                            }
                }
        }

        /// <summary>
        /// Asks the view of each non-null child to create itself, column by column, with all rows
        /// of a column before the next column; this grid's own view is not created here.
        /// </summary>
        public override void CreateView()
        {
            MeasuredGridCell cell = null;
            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (
                            IMeasuredControl blaiseControl
                            in cell.Controls)
                            if (blaiseControl != null)
                                (blaiseControl.View as IHasMeasuredControl).
                                    CreateView();
                }
        }

        /// <summary>
        /// Refreshes each non-null child's view in the same column-by-column order as CreateView.
        /// </summary>
        public override void RefreshView()
        {
            MeasuredGridCell cell = null;

            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (
                            IMeasuredControl blaiseControl
                            in cell.Controls)
                            if (blaiseControl != null)
                                (blaiseControl.View as IHasMeasuredControl).RefreshView();
                }
        }

        /// <summary>
        /// Percentage grids get their final row and column split from the ActualHeight and
        /// ActualWidth left by Arrange, rows first. Every child then runs its own post-arrange
        /// step.
        /// </summary>
        public override void PerformPostArrangeActions()
        {
            if (Height.UnitType == UnitType.Percentage)
                FinalizeRows(ActualHeight);
            if (Width.UnitType == UnitType.Percentage)
                FinalizeColumns(ActualWidth);

            MeasuredGridCell cell = null;
            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (
                            IMeasuredControl blaiseControl
                            in cell.Controls)
                            if (blaiseControl != null)
                            {
                                blaiseControl.PerformPostArrangeActions();
                            }
                }
        }

        #region Private Methods

        /// <summary>
        /// Measures every control in column colIndex again, each against that column's desired
        /// width and its own row's desired height. A control spanning several columns still gets
        /// only this one column's width.
        /// </summary>
        private void RemeasureControlsInColumn(int colIndex)
        {
            for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
            {
                MeasuredGridCell cell = _cells[colIndex, rowIndex];
                if (cell != null)
                    foreach (IMeasuredControl blaiseControl in cell.Controls)
                        blaiseControl.Measure(Columns[colIndex].DesiredWidth, Rows[rowIndex].DesiredHeight);
            }
        }

        /// <summary>
        /// Row counterpart: each control in row rowIndex is measured again against its own column's
        /// desired width and this row's desired height.
        /// </summary>
        private void RemeasureControlsInRow(int rowIndex)
        {
            for (int colIndex = 0; colIndex < Columns.Count; colIndex++)
            {
                MeasuredGridCell cell = _cells[colIndex, rowIndex];
                if (cell != null)
                    foreach (IMeasuredControl blaiseControl in cell.Controls)
                        blaiseControl.Measure(Columns[colIndex].DesiredWidth, Rows[rowIndex].DesiredHeight);
            }
        }

        /// <summary>
        /// In any auto-width context, Star columns are permanently turned into Auto by changing
        /// Width.UnitType, so later passes size them by content; Percentage columns are left
        /// unchanged.
        /// </summary>
        private void SetAutoColumns()
        {
            if (IsInAutoWidthColumn ||
                HasAutoWidthParent ||
                Width.UnitType == UnitType.Auto)
            {
                foreach (MeasuredColumn column in Columns)
                    if (column.Width.UnitType == GridUnitType.Star)
                        column.Width.UnitType = GridUnitType.Auto;
            }
        }

        /// <summary>
        /// Same conversion for rows: in any auto-height context, Star rows become Auto.
        /// </summary>
        private void SetAutoRows()
        {
            if (IsInAutoHeightRow ||
                HasAutoHeightParent ||
                Height.UnitType == UnitType.Auto)
            {
                foreach (MeasuredRow row in Rows)
                    if (row.Height.UnitType == GridUnitType.Star)
                        row.Height.UnitType = GridUnitType.Auto;
            }
        }

        /// <summary>
        /// A child whose width or height is Percentage becomes Auto when the column or row of the
        /// cell it is stored in is Auto. The child's span is not considered, only the cell
        /// position.
        /// </summary>
        private void SetAutoSizeControls()
        {
            MeasuredGridCell cell = null;
            MeasuredColumn col;
            MeasuredRow row;

            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
            {
                // Columns and Rows are indexed with Cells bounds here, so the lists and the array
                // must have matching sizes.
                col = Columns[colIndex];
                for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    row = Rows[rowIndex];
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (
                            IMeasuredControl ctrl
                            in cell.Controls)
                            if (ctrl != null)
                            {
                                if (col.Width.UnitType == GridUnitType.Auto &&
                                    ctrl.Width.UnitType == UnitType.Percentage)
                                    ctrl.Width.UnitType = UnitType.Auto;

                                if (row.Height.UnitType == GridUnitType.Auto &&
                                    ctrl.Height.UnitType == UnitType.Percentage)
                                    ctrl.Height.UnitType = UnitType.Auto;
                            }
                }
            }
        }

        /// <summary>
        /// Runs after a child is measured. It widens the columns the child spans, reports to
        /// Parent, then, only when this grid's total width is known, spreads the leftover width
        /// over Percentage and Star columns. Auto columns take the child's width / ColSpan in a
        /// single-row grid, and DesiredColWidth(i) / ColSpan otherwise. Star and Percentage columns
        /// do the same only in an auto-width context, and AbsoluteStar columns take their fixed
        /// value.
        /// </summary>
        private void UpdateDesiredColumnWidths(IMeasuredControl blaiseControl, float availableWidth)
        {
            float width = blaiseControl.DesiredWidth;
            if (Math.Round(width) == 38)
                Console.WriteLine();

            float usedWidth = availableWidth;
            bool hasAutoWidthParent = blaiseControl.HasAutoWidthParent;
            // In an auto-width context the space is at least the child's own width, e.g. 300
            // available and a 350-wide child give 350.
            if (hasAutoWidthParent || blaiseControl.IsInAutoWidthColumn)
                usedWidth = Math.Max(availableWidth, width);
            int starWidthCount = 0;
            int percentageWidthCount = 0;

            float desiredWidth = 0;

            for (int colSpanCount = 0; colSpanCount < blaiseControl.ColSpan; colSpanCount++)
            {
                int i = blaiseControl.ColumnIndex + colSpanCount;
                if (i < Columns.Count)
                {
                    MeasuredColumn column = Columns[i];


                    switch (column.Width.UnitType)
                    {
                        case GridUnitType.Auto:
                            {
                                desiredWidth = Math.Max(column.DesiredWidth, width);
                                // A single-row grid uses this child's width split over its span,
                                // e.g. 200 over ColSpan 2 gives 100. With more rows,
                                // DesiredColWidth scans the whole column instead.
                                if (Rows.Count == 1)
                                    column.DesiredWidth = (width/blaiseControl.ColSpan);
                                else
                                    column.DesiredWidth = (DesiredColWidth(i)/
                                                           blaiseControl.ColSpan);
                            }
                            break;
                        case GridUnitType.Star:
                            {
                                if (!hasAutoWidthParent &&
                                    !blaiseControl.IsInAutoWidthColumn &&
                                    Width.UnitType != UnitType.Auto)
                                {
                                    // In this case Total availablewidth is determined prior to any arrangement/measuring
                                    break; // controls are NOT resized to full extent!! Like InforMed Grid
                                }

                                if (Rows.Count == 1)
                                    column.DesiredWidth = (width/blaiseControl.ColSpan);
                                else
                                    column.DesiredWidth = (DesiredColWidth(i)/
                                                           blaiseControl.ColSpan);
                            }
                            break;
                        case GridUnitType.Percentage:
                            {
                                if (!hasAutoWidthParent &&
                                    !blaiseControl.IsInAutoWidthColumn &&
                                    Width.UnitType != UnitType.Auto)
                                {
                                    // In this case Total availablewidth is determined prior to any arrangement/measuring
                                    break; // controls are NOT resized to full extent!! Like InforMed Grid
                                }

                                if (Rows.Count == 1)
                                    column.DesiredWidth = (width/blaiseControl.ColSpan);
                                else
                                    column.DesiredWidth = (DesiredColWidth(i)/
                                                           blaiseControl.ColSpan);
                            }
                            break;
                        case GridUnitType.AbsoluteStar:
                            // AbsoluteStar columns are reset to their fixed value whatever the
                            // child needs.
                            column.DesiredWidth = column.Width.Value;
                            break;
                        default:
                            break;
                    }
                }
            }

            if (Parent != null)
                Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);

            if (Width.UnitType == UnitType.Auto ||
                HasAutoWidthParent ||
                IsInAutoWidthColumn) // No total width known (in advance)
                return;

            // Star and Percentage columns add their weights to the counts. Every other column
            // takes its desired width off usedWidth, which is then clamped at 0.
            foreach (MeasuredColumn column in Columns)
            {
                if (column.Width.UnitType == GridUnitType.Star)
                    starWidthCount += column.Width.Value;
                else if (column.Width.UnitType == GridUnitType.Percentage)
                    percentageWidthCount += column.Width.Value;
                else
                    usedWidth -= column.DesiredWidth;
            }

            if (usedWidth < 0)
                usedWidth = 0;

            // Example: usedWidth 400 with a Percentage 25 column and Star weights 1 and 3 gives
            // the percentage column 100, leaving 300, so the stars get 75 and 225.
            if ((percentageWidthCount > 0) && (usedWidth > 0))
            {
                float percentageWidth = 0;
                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Percentage)
                    {
                        width = (float) Math.Round(usedWidth*column.Width.Value/100.0f);
                        // Parent is told only when a column actually changes, so repeated measures
                        // do not report sizes that did not change.
                        if (column.DesiredWidth != width)
                        {
                            column.DesiredWidth = width;
                            if (Parent != null)
                                Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);
                        }
                        percentageWidth += column.DesiredWidth;
                    }
                }
                usedWidth = Math.Max(usedWidth - percentageWidth, 0);
            }

            if ((starWidthCount > 0) && (usedWidth > 0))
            {
                double starWidth = (usedWidth/starWidthCount);
                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Star)
                    {
                        width = (float) Math.Round(starWidth*column.Width.Value);
                        if (column.DesiredWidth != width)
                        {
                            column.DesiredWidth = width;
                            if (Parent != null)
                                Parent.SetDesiredColumnWidth(ColumnIndex, DesiredWidth);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row counterpart of UpdateDesiredColumnWidths. In a single-column grid, an Auto or Star
        /// row takes the child's full height, not height / RowSpan; with more columns it takes
        /// DesiredRowHeight(i). A Percentage row in an auto-height context only grows.
        /// </summary>
        private void UpdateDesiredRowHeights(IMeasuredControl blaiseControl, float availableHeight)
        {
            float height = blaiseControl.DesiredHeight;

            float usedHeight = availableHeight;
            bool hasAutoHeightParent = blaiseControl.HasAutoHeightParent;
            // In an auto-height context the space is at least the child's own height, e.g. 200
            // available and a 260-high child give 260.
            if (hasAutoHeightParent || blaiseControl.IsInAutoHeightRow)
                usedHeight = Math.Max(availableHeight, height);

            int starHeightCount = 0;
            int percentageHeightCount = 0;
            float desiredHeight = 0;

            for (int rowSpanCount = 0; rowSpanCount < blaiseControl.RowSpan; rowSpanCount++)
            {
                int i = blaiseControl.RowIndex + rowSpanCount;
                if (i < Rows.Count)
                {
                    MeasuredRow row = Rows[i];

                    switch (row.Height.UnitType)
                    {
                        case GridUnitType.Auto:
                            {
                                desiredHeight = Math.Max(row.DesiredHeight, height);
                                if (Columns.Count == 1)
                                    row.DesiredHeight = height;
                                else
                                    row.DesiredHeight = (DesiredRowHeight(i));
                            }
                            break;
                        case GridUnitType.Star:
                            {
                                if (!hasAutoHeightParent &&
                                    !blaiseControl.IsInAutoHeightRow &&
                                    Height.UnitType != UnitType.Auto)
                                {
                                    break; // Controls are NOT resized to full composite size Like InforMed Grid
                                }

                                if (Columns.Count == 1)
                                    row.DesiredHeight = height;
                                else
                                    row.DesiredHeight = (DesiredRowHeight(i));
                            }
                            break;
                        case GridUnitType.Percentage:
                            {
                                if (!hasAutoHeightParent &&
                                    !blaiseControl.IsInAutoHeightRow &&
                                    Height.UnitType != UnitType.Auto)
                                {
                                    break; // Controls are NOT resized to full composite size Like InforMed Grid
                                }

                                // E.g. a row at 80 with a 120-high child becomes 120, while a row
                                // at 150 stays 150.
                                row.DesiredHeight = Math.Max(row.DesiredHeight, height);
                            }
                            break;
                        case GridUnitType.AbsoluteStar:
                            // AbsoluteStar rows are reset to their fixed value whatever the child
                            // needs.
                            row.DesiredHeight = row.Height.Value;
                            break;
                        default:
                            break;
                    }
                }
            }

            if (Parent != null)
                Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);

            // Without a known total height there is nothing to spread, so only the spanned rows
            // and the report to Parent change.
            if (Height.UnitType == UnitType.Auto ||
                hasAutoHeightParent ||
                IsInAutoHeightRow)
                return;

            // Star and Percentage rows add their weights to the counts. Auto and AbsoluteStar rows
            // take their desired height off usedHeight, which is then clamped at 0.
            foreach (MeasuredRow row in Rows)
            {
                if (row.Height.UnitType == GridUnitType.Star)
                    starHeightCount += row.Height.Value;
                else if (row.Height.UnitType == GridUnitType.Percentage)
                    percentageHeightCount += row.Height.Value;
                else
                    usedHeight -= row.DesiredHeight;
            }

            if (usedHeight < 0)
                usedHeight = 0;

            float totalPercentageHeight = 0;

            if ((percentageHeightCount > 0) && (usedHeight > 0))
            {
                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Percentage)
                    {
                        height = (float) Math.Round(usedHeight*row.Height.Value/100.0f);
                        if (row.DesiredHeight != height)
                        {
                            row.DesiredHeight = height;
                            if (Parent != null)
                                Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);
                        }
                        totalPercentageHeight += row.DesiredHeight;
                    }
                }
                usedHeight = Math.Max(usedHeight - totalPercentageHeight, 0);
            }
            // Example: usedHeight 200 over Star weights 1 and 1 gives 100 each. Each Star row
            // reports to Parent after it is set, whether or not its height changed.
            if ((starHeightCount > 0) && (usedHeight > 0))
            {
                double starHeight = (usedHeight/starHeightCount);
                foreach (MeasuredRow row in Rows)
                {
                    if (row.Height.UnitType == GridUnitType.Star)
                    {
                        row.DesiredHeight = (float) Math.Round(starHeight*row.Height.Value);
                        if (Parent != null)
                            Parent.SetDesiredRowHeight(RowIndex, DesiredHeight);
                    }
                }
            }
        }

        /// <summary>
        /// A collapsed grid gets zero desired sizes, and its children are skipped. Otherwise the
        /// tracks are seeded from the full space and the margins are removed. Each non-null child
        /// is then measured against the space of the tracks it spans, with negative space passed as
        /// 0. After each child the tracks it spans are updated, so later children see tracks
        /// already widened by earlier ones.
        /// </summary>
        public override void Measure(float availableWidth, float availableHeight)
        {
            // The base measure runs first, before the visibility check.
            base.Measure(availableWidth, availableHeight);

            if (Visibility == Runtime.DataContract.Layout.Types.Visibility.Collapsed)
            {
                // Through the overridden setters these zeros only stick for Percentage sizes; Auto
                // and Pixel grids derive their desired size from tracks and margins on the next
                // read.
                DesiredWidth = 0;
                DesiredHeight = 0;
                return;
            }

            // The Initialize methods take the full space, because they subtract the margins
            // themselves.
            InitializeDesiredColumnWidths(availableWidth);
            InitializeDesiredRowHeights(availableHeight);

            availableWidth -= (Margin.Left + Margin.Right);
            availableHeight -= (Margin.Bottom + Margin.Top);

            MeasuredGridCell cell = null;
            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (IMeasuredControl blaiseControl in cell.Controls)
                            if (blaiseControl != null)
                            {
                                float currAvailWidth = GetAvailableWidth(blaiseControl, availableWidth < 0 ? 0 : availableWidth);
                                float currAvailHeight = GetAvailableHeight(blaiseControl,
                                                                           availableHeight < 0 ? 0 : availableHeight);

                                blaiseControl.Measure(currAvailWidth, currAvailHeight);

                                // The update methods receive the margin-reduced space, which may
                                // be negative; only the measure call above clamps it at 0.
                                UpdateDesiredColumnWidths(blaiseControl, availableWidth);
                                UpdateDesiredRowHeights(blaiseControl, availableHeight);
                            }
                }
        }

        /// <summary>
        /// Turns desired widths into actual widths within availableWidth less margins. Auto columns
        /// get their desired width capped by what is left, AbsoluteStar columns get their desired
        /// width, and Star columns get theirs in an auto-width context. Percentage and the
        /// remaining Star columns then share what is left. Example: 500, margins 0, Auto 150,
        /// Percentage 20 and stars 1 and 1 give 150, 70, 140 and 140.
        /// </summary>
        private void ArrangeColumns(float availableWidth)
        {
            float remainingWidth = availableWidth - (Margin.Left + Margin.Right);
            int totalStarWidths = 0;
            int totalPerCentWidths = 0;

            for (int i = 0; i < Columns.Count; i++)
            {
                MeasuredColumn column = Columns[i];
                switch (column.Width.UnitType)
                {
                    case GridUnitType.Auto: //auto
                        // An Auto column never gets more than the space left, e.g. desired 300
                        // with 200 left gets 200 and leaves 0 for later columns.
                        column.ActualWidth = Math.Min(remainingWidth, column.DesiredWidth);
                        remainingWidth -= column.ActualWidth;
                        break;

                    case GridUnitType.Percentage: // percentage
                        totalPerCentWidths += column.Width.Value;
                        break;

                    case GridUnitType.AbsoluteStar: // abs
                        column.ActualWidth = column.DesiredWidth;
                        remainingWidth -= column.ActualWidth;
                        break;

                    case GridUnitType.Star: // star
                        if (HasAutoWidthParent ||
                            Width.UnitType == UnitType.Auto ||
                            (IsInAutoWidthColumn))
                        {
                            column.ActualWidth = column.DesiredWidth;
                            remainingWidth -= column.ActualWidth;
                        }
                        else
                            totalStarWidths += column.Width.Value;
                        break;
                }
            }

            // Percentages are taken of the width left after all the fixed and content-sized
            // columns, and rounded.
            if ((totalPerCentWidths > 0) && (remainingWidth > 0))
            {
                var totalPercentageWidth = 0.0f;

                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Percentage)
                    {
// ReSharper disable AssignNullToNotNullAttribute
                        double width = (remainingWidth*column.Width.Value)/100.0f;
// ReSharper restore AssignNullToNotNullAttribute
                        column.ActualWidth = (float) Math.Round(width);
                        totalPercentageWidth += column.ActualWidth;
                    }
                }
                remainingWidth = Math.Max(remainingWidth - totalPercentageWidth, 0);
            }

            // When no width is left, Star columns keep whatever ActualWidth they held before this
            // call.
            double starWidth = 0;
            if ((totalStarWidths > 0) && (remainingWidth > 0))
            {
                starWidth = (remainingWidth/totalStarWidths);

                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Star)
                    {
                        column.ActualWidth = (float) Math.Round(starWidth*column.Width.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Re-splits a Percentage-width grid after arrange over its actual width, with no margin
        /// subtraction. Auto and AbsoluteStar columns keep their actual widths, and Percentage then
        /// Star columns share the rest. Each resized column's desired width drops to its content
        /// width from DesiredColWidth when that fits, e.g. actual 140 and content 90 give
        /// DesiredWidth 90, while content 160 leaves it unchanged.
        /// </summary>
        private void FinalizeColumns(float availableWidth)
        {
            // A zero width leaves every column as it was.
            if (availableWidth == 0) return;

            float remainingWidth = availableWidth;
            int totalStarWidths = 0;
            int totalPerCentWidths = 0;

            for (int i = 0; i < Columns.Count; i++)
            {
                MeasuredColumn column = Columns[i];
                switch (column.Width.UnitType)
                {
                    case GridUnitType.Auto: //auto
                        remainingWidth -= column.ActualWidth;
                        break;

                    case GridUnitType.Percentage: // percentage
                        totalPerCentWidths += column.Width.Value;
                        break;

                    case GridUnitType.AbsoluteStar: // abs
                        remainingWidth -= column.ActualWidth;
                        break;

                    case GridUnitType.Star: // star
                        totalStarWidths += column.Width.Value;
                        break;
                }
            }

            if ((totalPerCentWidths > 0) && (remainingWidth > 0))
            {
                float totalPercentageWidth = 0;
                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Percentage)
                    {
                        double width = (remainingWidth*column.Width.Value)/100.0f;
                        // Percentage widths are rounded to whole pixels through an int cast.
                        column.ActualWidth = (int) Math.Round(width);

                        float desiredWidth = DesiredColWidth(i);
                        if (desiredWidth <= column.ActualWidth)
                            column.DesiredWidth = desiredWidth;
                        totalPercentageWidth += column.ActualWidth;
                    }
                }
                remainingWidth = Math.Max(remainingWidth - totalPercentageWidth, 0);
            }

            if ((totalStarWidths > 0) && (remainingWidth > 0))
            {
                double starWidth = 0;
                starWidth = (remainingWidth/totalStarWidths);

                for (int i = 0; i < Columns.Count; i++)
                {
                    MeasuredColumn column = Columns[i];
                    if (column.Width.UnitType == GridUnitType.Star)
                    {
                        column.ActualWidth = (float) Math.Round(starWidth*column.Width.Value);
                        float desiredWidth = DesiredColWidth(i);
                        if (desiredWidth <= column.ActualWidth)
                            column.DesiredWidth = desiredWidth;
                    }
                }
            }
        }

        // This method is only called on rows if it has a percentage height
        private void FinalizeRows(float availableHeight)
        {
            // A zero height leaves every row as it was. Otherwise rows are split as in
            // FinalizeColumns, and a resized row's desired height drops to its content height from
            // DesiredRowHeight when that fits.
            if (availableHeight == 0) return;

            float remainingHeight = availableHeight;
            int totalStarHeights = 0;
            int totalPerCentHeights = 0;

            for (int i = 0; i < Rows.Count; i++)
            {
                MeasuredRow row = Rows[i];
                switch (row.Height.UnitType)
                {
                    case GridUnitType.Auto: //auto
                        remainingHeight -= row.ActualHeight;
                        break;
                    case GridUnitType.Percentage: // percentage
                        totalPerCentHeights += row.Height.Value;
                        break;
                    case GridUnitType.AbsoluteStar: // abs
                        remainingHeight -= row.ActualHeight;
                        break;
                    case GridUnitType.Star: // star

                        totalStarHeights += row.Height.Value;
                        break;
                }
            }

            if ((totalPerCentHeights > 0) && (remainingHeight > 0))
            {
                float totalPercentageHeight = 0;
                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Percentage)
                    {
                        double height = (remainingHeight*row.Height.Value)/100.0f;
                        row.ActualHeight = (int) Math.Round(height);

                        float desiredHeight = DesiredRowHeight(i);
                        if (desiredHeight <= row.ActualHeight)
                            row.DesiredHeight = desiredHeight;

                        totalPercentageHeight += row.ActualHeight;
                    }
                }
                remainingHeight = Math.Max(remainingHeight - totalPercentageHeight, 0);
            }

            if ((totalStarHeights > 0) && (remainingHeight > 0))
            {
                double starHeight = 0;
                starHeight = (remainingHeight/totalStarHeights);

                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Star)
                    {
                        row.ActualHeight = (float) Math.Round(starHeight*row.Height.Value);
                        float desiredHeight = DesiredRowHeight(i);
                        if (desiredHeight <= row.ActualHeight)
                            row.DesiredHeight = desiredHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Row counterpart of ArrangeColumns, except that Auto rows take their full desired height
        /// without a cap. remainingHeight can therefore go negative, and then Percentage and Star
        /// rows get no new share.
        /// </summary>
        private void ArrangeRows(float availableHeight)
        {
            float remainingHeight = availableHeight - (Margin.Top + Margin.Bottom);
            int totalStarHeights = 0;
            int totalPerCentHeights = 0;

            for (int i = 0; i < Rows.Count; i++)
            {
                MeasuredRow row = Rows[i];
                switch (row.Height.UnitType)
                {
                    case GridUnitType.Auto:
                        row.ActualHeight = (row.DesiredHeight);
                        remainingHeight -= row.ActualHeight;
                        break;

                    case GridUnitType.Percentage:
                        totalPerCentHeights += row.Height.Value;
                        break;

                    case GridUnitType.AbsoluteStar:
                        row.ActualHeight = row.DesiredHeight;
                        remainingHeight -= row.ActualHeight;
                        break;

                    case GridUnitType.Star:
                        if (HasAutoHeightParent ||
                            IsInAutoHeightRow ||
                            Height.UnitType == UnitType.Auto)
                        {
                            row.ActualHeight = (row.DesiredHeight);
                            remainingHeight -= row.ActualHeight;
                        }
                        else
                            totalStarHeights += row.Height.Value;
                        break;
                }
            }

            if ((totalPerCentHeights > 0) && (remainingHeight > 0))
            {
                float totalPercentageHeight = 0;
                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Percentage)
                    {
                        double height = (remainingHeight*row.Height.Value)/100.0f;
                        // E.g. 30% of 250 remaining gives 75, which is subtracted before the stars
                        // share what is left.
                        row.ActualHeight = (int) Math.Round(height);
                        totalPercentageHeight += row.ActualHeight;
                    }
                }
                remainingHeight = Math.Max(remainingHeight - totalPercentageHeight, 0);
            }

            double starHeight = 0;
            if ((totalStarHeights > 0) && (remainingHeight > 0))
            {
                starHeight = (remainingHeight/totalStarHeights);

                for (int i = 0; i < Rows.Count; i++)
                {
                    MeasuredRow row = Rows[i];
                    if (row.Height.UnitType == GridUnitType.Star)
                    {
                        row.ActualHeight = (float) Math.Round(starHeight*row.Height.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Sets actualHeight on each Percentage-height control in row rowIndex across all columns;
        /// other controls keep their height.
        /// </summary>
        private void SetActualHeightsInRow(int rowIndex, float actualHeight)
        {
            for (int colIndex = 0; colIndex < Columns.Count; colIndex++)
            {
                MeasuredGridCell cell = _cells[colIndex, rowIndex];
                if (cell != null)
                    foreach (IMeasuredControl measuredControl in cell.Controls)
                        if (measuredControl.Height.UnitType == UnitType.Percentage)
                            measuredControl.ActualHeight = actualHeight;
            }
        }

        /// <summary>
        /// Sums ActualWidth over the columns the child spans, skipping indices past the end, then
        /// chooses by the child's width unit. Pixel takes the smaller of the desired width and the
        /// sum, e.g. 120 in columns totalling 100 gives 100. Percentage takes the sum, or the
        /// larger of sum and desired width in an auto-width context. Auto takes its desired width
        /// even past the columns, and other units take the sum.
        /// </summary>
        private float GetFinalWidth(IMeasuredControl blaiseControl)
        {
            float totalWidth = 0;

            for (int i = 0; i < blaiseControl.ColSpan; i++)
            {
                int indexCol = blaiseControl.ColumnIndex + i;
                if (indexCol < Columns.Count)
                {
                    MeasuredColumn col = Columns[indexCol];
                    totalWidth += col.ActualWidth;
                }
            }

            switch (blaiseControl.Width.UnitType)
            {
                case UnitType.Pixel:
                    return Math.Min(blaiseControl.DesiredWidth, totalWidth);
                case UnitType.Percentage:
                    {
                        if (blaiseControl.HasAutoWidthParent ||
                            blaiseControl.IsInAutoWidthColumn)
                            return Math.Max(totalWidth, blaiseControl.DesiredWidth);
                        else
                            return totalWidth;
                    }
                case UnitType.Auto:
                    return blaiseControl.DesiredWidth;
                default:
                    return (totalWidth);
            }
        }

        /// <summary>
        /// Row counterpart of GetFinalWidth, differing for Pixel: the child gets its full desired
        /// height, not capped by the rows' total.
        /// </summary>
        protected virtual float GetFinalHeight(IMeasuredControl blaiseControl)
        {
            float totalHeight = 0;

            for (int i = 0; i < blaiseControl.RowSpan; i++)
            {
                int indexRow = blaiseControl.RowIndex + i;
                if (indexRow < Rows.Count)
                {
                    MeasuredRow row = Rows[indexRow];
                    totalHeight += row.ActualHeight;
                }
            }

            switch (blaiseControl.Height.UnitType)
            {
                case UnitType.Pixel:
                    return blaiseControl.DesiredHeight;
                case UnitType.Percentage:
                    {
                        if (blaiseControl.HasAutoHeightParent ||
                            blaiseControl.IsInAutoHeightRow)
                            return Math.Max(totalHeight, blaiseControl.DesiredHeight);
                        else
                            return totalHeight;
                    }
                case UnitType.Auto:
                    return blaiseControl.DesiredHeight;
                default:
                    return (totalHeight);
            }
        }

        /// <summary>
        /// For right-to-left the Columns list is reversed and each child's ColumnIndex is mirrored,
        /// e.g. with 4 columns index 0 becomes 3 and 2 becomes 1. Cells itself keeps its order, and
        /// each right-to-left call flips again. Actual track sizes are then computed, each child is
        /// arranged to its final size, and the base arrange runs last.
        /// </summary>
        public override void Arrange(float finalWidth, float finalHeight, bool isLeftToRight)
        {
            MeasuredGridCell cell = null;
            if (!isLeftToRight) // Need to flip everything...
                // Create new column order
            {
                List<MeasuredColumn> newCols = new List<MeasuredColumn>();
                for (int i = Columns.Count - 1; i >= 0; i--)
                    newCols.Add(Columns[i]);
                Columns = newCols;

                // Update controls
                int maxCol = Columns.Count - 1;
                for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                    for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                    {
                        cell = _cells[colIndex, rowIndex];
                        if (cell != null)
                            foreach (IMeasuredControl blaiseControl in cell.Controls)
                                if (blaiseControl != null)
                                    blaiseControl.ColumnIndex = maxCol - blaiseControl.ColumnIndex;
                    }
            }

            // Actual track sizes must be set before any child is arranged, because GetFinalWidth
            // and GetFinalHeight sum them.
            ArrangeColumns(finalWidth);
            ArrangeRows(finalHeight);

            for (int colIndex = _cells.GetLowerBound(0); colIndex <= _cells.GetUpperBound(0); colIndex++)
                for (int rowIndex = _cells.GetLowerBound(1); rowIndex <= _cells.GetUpperBound(1); rowIndex++)
                {
                    cell = _cells[colIndex, rowIndex];
                    if (cell != null)
                        foreach (IMeasuredControl blaiseControl in cell.Controls)
                            if (blaiseControl != null)
                            {
                                float blaiseFinalWidth = GetFinalWidth(blaiseControl);
                                float blaiseFinalHeight = GetFinalHeight(blaiseControl);

                                blaiseControl.Arrange(blaiseFinalWidth, blaiseFinalHeight, isLeftToRight);
                            }
                }

            base.Arrange(finalWidth, finalHeight, isLeftToRight);
        }

        #endregion Private Methods 
    }
}
