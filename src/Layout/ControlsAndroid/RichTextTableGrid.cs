/*
 * Turns a rich-text table into nested measured grids for layout on Android. The table constructor
 * creates one auto-height row per table row and one column per table column with that column's
 * width. It then calls CreateContent(ITable), which gives every cell two levels of
 * RichTextTableGrid. An outer Cell-kind grid sits at the cell's position in the table, and an
 * inner Control-kind grid inside it holds the paragraphs, either as one label or as a one-column
 * grid of paragraph controls. Each cell grid takes its background from the cell, row or column,
 * and action controls found in nested content are passed up from inner grid to outer grid to
 * table.
 */
using System.Collections.Generic;
using Android.Content;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Layout.Types;
using Android.Graphics;
using PritaNor.Blaise.Layout.Actions;
using Color = Android.Graphics.Color;
using GridType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType;
using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;
using Thickness = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;
using GridUnit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit;
using GridUnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnitType;
using Unit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit;
using UnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.UnitType;


namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class RichTextTableGrid : RichTextGrid
    {
        private RenderState _state;
        private GridType _gridType;

        private Color _gridLineColor;
        private int _gridLineWidth;

        private Thickness _borderWidth;
        private Color _borderColor;

        private List<ITableColumn> _columns;
        private List<ITableRow> _rows;
        /// <summary>
        /// Cell marks the outer grid that fills a table cell and stretches to its height; Control
        /// marks the inner grid that builds the cell's content and sizes to it.
        /// </summary>
        public enum CellGridKind
        {
            Cell,
            Control
        }

        private bool _isLeftToRight;
        private FontInfo _mainFont;
        public VerticalAlignment VerticalTextAlignment;

        private VerticalAlignment _verticalTextAlignment;
        private HorizontalAlignment _horizontalTextAlignment;

        /// <summary>
        /// Builds the grid for a whole table. CreateContent runs last because CreateCellGrid writes
        /// into _base.Cells, which must already be sized to the column and row counts.
        /// </summary>
        public RichTextTableGrid(Context context, ITable table, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, RenderState state, FontInfo fontInfo, bool isLeftToRight)
            : base(context, null, columnPool, rowPool, null)
        {
            _state = state;
            _mainFont = fontInfo;
            _isLeftToRight = isLeftToRight;

            // The table's own background drawable is built with no parent grid, whereas cell
            // backgrounds pass their parent.
            SetBackgroundDrawable(AndroidConverter.GetBackgroundDrawable(table.GetBackground(), null));

            //create columns
            _columns = new List<ITableColumn>(table.GetColumns());
            // A table without columns gets one default column so the measured grid has at least
            // one.
            if (_columns.Count == 0)
                _columns.Add(new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.TableColumn());

            //create rows
            _rows = new List<ITableRow>(table.GetRows());
            foreach (ITableRow row in _rows)
            {
                MeasuredRow measuredRow = new MeasuredRow(null);
                measuredRow.Height.UnitType = GridUnitType.Auto; //measurements auto size according to content
                _base.Rows.Add(measuredRow);
            }

            foreach (ITableColumn col in _columns)
            {
                MeasuredColumn measuredCol = new MeasuredColumn(null);
                // Column widths keep the unit type and value given by the table, whereas rows
                // always size to their content.
                measuredCol.Width.UnitType = col.Width.UnitType;
                measuredCol.Width.Value = col.Width.Value;
                _base.Columns.Add(measuredCol);
            }

            _base.Width = new Unit { UnitType = UnitType.Auto };    //the size of the table is determined by the size of the control in which the table is located
            _base.Height = new Unit { UnitType = UnitType.Auto };   //the size of the table is determined by the size of the control in which the table is located

            _base.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible; //From inspection of Blaise 4.8 CaptionStyle::RichText::Table

            //create cells, which are in the cells of the table grid
            //cells which have a ColSpan or RowSpan are accounted for in the other cells, those cells may not be added separately
            _base.Cells = new MeasuredGridCell[_columns.Count, _rows.Count];

            _gridLineColor = AndroidConverter.ConvertColor(table.GridColor);
            _gridLineWidth = table.GridWidth;

            _borderColor = AndroidConverter.ConvertColor(table.BorderColor);
            _borderWidth = table.BorderWidth;

            // Grid line and border settings above are only stored here and exposed through the
            // read-only properties below.
            _base.ControlKind = ControlKind.TableControl;

            this.CreateContent(table);
        }

        //cell
        public RichTextTableGrid(Context context, ITableCell cell, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, RenderState state, CellGridKind gridKind, FontInfo fontInfo, bool isLeftToRight)
            : base(context, null, columnPool, rowPool, null)
        {
            // Builds a 1 x 1 grid for a single cell; span, background and margin are copied from
            // the cell so the parent grid can place and size it.
            _state = state;
            _mainFont = fontInfo;
            _isLeftToRight = isLeftToRight;
            _base.ColSpan = cell.ColSpan;
            _base.RowSpan = cell.RowSpan;
            _base.Background = cell.GetBackground();
            _base.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible; //From inspection of Blaise 4.8 CaptionStyle::RichText::TextBox

            _base.Margin = new Thickness();
            // When the cell has no margin, the new Thickness is kept as constructed.
            if (cell.Margin != null)
            {
                _base.Margin.Left = cell.Margin.Left;
                _base.Margin.Top = cell.Margin.Top;
                _base.Margin.Right = cell.Margin.Right;
                _base.Margin.Bottom = cell.Margin.Bottom;
            }

            this.VerticalTextAlignment = cell.VerticalTextAlignment;
            // The private copy is the one passed to labels and paragraph controls in
            // CreateContent.
            this._verticalTextAlignment = cell.VerticalTextAlignment;

            // Column and row come from the pools passed in; a relative width of 1 makes the single
            // column take the full width.
            MeasuredColumn measuredCol = columnPool.Acquire();
            measuredCol.Width = new GridUnit { UnitType = GridUnitType.Relative, Value = 1 };
            this.MeasuredGrid.Columns.Add(measuredCol);

            MeasuredRow measuredRow = rowPool.Acquire();
            // Cell-kind grids fill the height given to them by the table row; Control-kind grids
            // grow with their content. Any other kind keeps the row height the pool returned.
            switch (gridKind)
            {
                case CellGridKind.Cell:
                    measuredRow.Height = new GridUnit { UnitType = GridUnitType.Relative };
                    _base.Height = new Unit { UnitType = UnitType.Stretch };
                    break;
                case CellGridKind.Control:
                    measuredRow.Height = new GridUnit { UnitType = GridUnitType.Auto };
                    _base.Height = new Unit { UnitType = UnitType.Auto };
                    break;
            }
            _base.Rows.Add(measuredRow);

            _base.Cells = new MeasuredGridCell[1, 1];

            _base.Width = new Unit { UnitType = UnitType.Stretch, Value = 1 };

            // Only the inner Control grid builds content; the outer Cell grid receives that grid
            // as a child through CreateCellGrid.
            if (gridKind == CellGridKind.Control)
            {
                this.CreateContent(cell);
            }
        }

        public GridType GridType
        {
            get { return _gridType; }
        }

        public Color GridLineColor
        {
            get { return _gridLineColor; }
        }

        public int GridLineWidth
        {
            get { return _gridLineWidth; }
        }

        public Thickness BorderWidth
        {
            get { return _borderWidth; }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
        }

        /// <summary>
        /// Creates a cell grid and registers it in parent's cell array at colIndex, rowIndex. The
        /// background comes from the cell, else the row, else the column; when none is set, null is
        /// passed to GetBackgroundDrawable.
        /// </summary>
        private RichTextTableGrid CreateCellGrid(int colIndex, int rowIndex,
            MeasuredGrid parent, ITableCell cell, ITableColumn column, ITableRow row, CellGridKind gridKind)
        {
            RichTextTableGrid gridControl = new RichTextTableGrid(Helper.Context, cell, Helper.ColumnPool, Helper.RowPool, _state, gridKind, _mainFont, _isLeftToRight);
            gridControl.MeasuredGrid.ColumnIndex = colIndex;
            gridControl.MeasuredGrid.RowIndex = rowIndex;
            gridControl.MeasuredGrid.Parent = parent;

            IBrush brush = null;
            if (cell.GetBackground() != null)
            {
                brush = cell.GetBackground();
            }
            else if (row.GetBackground() != null)
            {
                brush = row.GetBackground();

            }
            else if (column.GetBackground() != null)
            {
                brush = column.GetBackground();

            }

            gridControl.SetBackgroundDrawable(AndroidConverter.GetBackgroundDrawable(brush, parent));
            
            MeasuredGridCell gridCell = parent.Cells[colIndex, rowIndex];
            // The MeasuredGridCell is created on first use, so later controls for the same
            // position are added to the existing cell.
            if (gridCell == null)
            {
                gridCell = new MeasuredGridCell();
                parent.Cells[colIndex, rowIndex] = gridCell;
            }
            // The grid's measured control, not the grid itself, goes into the cell and gets parent
            // as its parent.
            gridCell.Controls.Add(((IHasMeasuredControl)gridControl).MeasuredControl);
            ((IHasMeasuredControl)gridControl).MeasuredControl.Parent = parent;

            return gridControl;
        }

        /// <summary>
        /// Turns the cell's paragraphs into one control placed in cell 0,0 of this grid. If any
        /// paragraph needs a grid, each paragraph gets its own auto-height row in a one-column
        /// RichTextGrid; otherwise all paragraphs go into one BlaiseLabel as rich text.
        /// </summary>
        private void CreateContent(ITableCell cell)
        {
            bool addGrid = false;
            foreach (IParagraph paragraph in cell.GetParagraphs())
            {
                if (PritaNor.Blaise.Layout.Measurement.Util.ParagraphNeedsGrid(paragraph))
                {
                    addGrid = true;
                    break;
                }
            }

            IHasMeasuredControl control = null;
            if (addGrid)
            {
                // Starts at -1 so that after the loop it equals the last row index, one less than
                // the paragraph count.
                int rowIndex = -1;
                int colIndex = 0;
                RichTextGrid grid = new RichTextGrid(Helper.Context, null, Helper.ColumnPool, Helper.RowPool, _state);

                Dictionary<int, MeasuredGridCell> cells = new Dictionary<int, MeasuredGridCell>();
                
                foreach(IParagraph paragraph in cell.GetParagraphs())
                {
                    rowIndex++;

                    IHasMeasuredControl childControl = AndroidConverter.GetRichTextControl(paragraph, _mainFont, this._verticalTextAlignment,
                        this._horizontalTextAlignment, colIndex, rowIndex, _state, _isLeftToRight);
                    // A paragraph that yields no control still takes a row, and its entry in the
                    // cell array stays null. Example: with three paragraphs where the second
                    // yields null, rows 0 to 2 exist and cells are filled only at 0 and 2.
                    if (childControl != null)
                    {
                        MeasuredGridCell gridCell = new MeasuredGridCell();

                        cells.Add(rowIndex, gridCell);

                        gridCell.Controls.Add(childControl.MeasuredControl);

                        childControl.MeasuredControl.Parent = grid.MeasuredGrid;

                        // Action controls of nested rich-text grids are collected here so the
                        // table can reach them through this grid.
                        if (childControl is RichTextGrid)
                            foreach(IActionsControl actionControl in (childControl as RichTextGrid).ActionControls)
                            {
                                ActionControls.Add(actionControl);
                            }
                    }
                }
                        
                MeasuredColumn measuredCol = Helper.ColumnPool.Acquire();
                measuredCol.Width = new GridUnit { UnitType = GridUnitType.Relative, Value = 1 };
                grid.MeasuredGrid.Columns.Add(measuredCol);

                // Loops to rowIndex inclusive, so one row is added per paragraph.
                for (int i = 0; i <= rowIndex; i++)
                {
                    MeasuredRow measuredRow = Helper.RowPool.Acquire();
                    measuredRow.Height = new GridUnit { UnitType = GridUnitType.Auto };
                    grid.MeasuredGrid.Rows.Add(measuredRow);
                }
            
                {
                    // The array is one column wide and one entry per row, indexed [0, row].
                    MeasuredGridCell[,] cellArray = new MeasuredGridCell[1, rowIndex + 1];
                    foreach (int y in cells.Keys)
                    {
                        cellArray[0, y] = cells[y];
                    }
                    grid.MeasuredGrid.Cells = cellArray;
                    control = grid;
                }
            }
            else
            {
                BlaiseLabel outputLabel = new BlaiseLabel(Helper.Context, null);
                IRichText richText = null;
                // The rich-text class is chosen by the runtime element type of the paragraph
                // sequence; if neither type matches, richText stays null.
                if (cell.GetParagraphs() is IEnumerable<RichTextElement201606>)
                {
                    richText = new RichText201606();
                    (richText as RichText201606).TextElements = new List<RichTextElement201606>(cell.GetParagraphs() as IEnumerable<RichTextElement201606>);
                }
                else if (cell.GetParagraphs() is IEnumerable<RichTextElement201603>)
                {
                    richText = new RichText201603();
                    (richText as RichText201603).TextElements = new List<RichTextElement201603>(cell.GetParagraphs() as IEnumerable<RichTextElement201603>);
                }

                outputLabel.MeasuredControl.Text = richText;

                outputLabel.MeasuredControl.VerticalContentAlignment = this._verticalTextAlignment;
                outputLabel.MeasuredControl.HorizontalContentAlignment = this._horizontalTextAlignment;

                // The table's font takes precedence; without it the typeface comes from the rich
                // text itself.
                if (_mainFont != null)
                    AndroidConverter.SetTypeface(outputLabel, _mainFont, false);
                else
                    AndroidConverter.SetTypeface(outputLabel, richText);

                //creates a SpannableContent text object
                AndroidConverter.AddRichText(outputLabel, richText, null);

                control = outputLabel;
            }

            //add the grid with the contents of the cell to the grid with 1 x 1 cell
            if (control != null)
            { 
                // Whichever control was built is parented to this grid and added to its only cell,
                // creating the MeasuredGridCell if that cell is still empty.
                control.MeasuredControl.Parent = _base;
                MeasuredGridCell gridCell = _base.Cells[0, 0];
                if (gridCell == null)
                {
                    gridCell = new MeasuredGridCell();
                    _base.Cells[0, 0] = gridCell;
                }
                gridCell.Controls.Add(control.MeasuredControl);
            }
        }

        /// <summary>
        /// Walks the rows and their cells in order. colIndex counts the cells given in each row, so
        /// a row's n-th cell is matched with the n-th column whatever the spans. Each cell gets an
        /// outer Cell grid in the table and an inner Control grid at 0,0 of that outer grid. Both
        /// get the same background brush, since each goes through CreateCellGrid.
        /// </summary>
        private void CreateContent(ITable table)
        {
            int rowIndex = 0;
            List<ITableColumn> cols = new List<ITableColumn>(table.GetColumns());
            foreach (ITableRow row in table.GetRows())
            {
                int colIndex = 0;
                foreach (ITableCell cell in row.GetCells())
                {
                    RichTextTableGrid childGrid = CreateCellGrid(colIndex, rowIndex, _base, cell, cols[colIndex], row, CellGridKind.Cell);

                    //add content to cell
                    RichTextTableGrid gridControl = CreateCellGrid(0, 0, childGrid.MeasuredGrid, cell, cols[colIndex], row, CellGridKind.Control);

                    // Copying inner to outer before outer to table means the table also receives
                    // the content's action controls.
                    foreach (IActionsControl actionControl in gridControl.ActionControls)
                    {
                        childGrid.ActionControls.Add(actionControl);
                    }
                    foreach (IActionsControl actionControl in childGrid.ActionControls)
                    {
                        _actionControls.Add(actionControl);
                    }

                    colIndex++;
                }

                rowIndex++;
            }
        }
    }
}
