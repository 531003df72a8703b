/*
 * Builds an Android tab strip of buttons, one for each non-primary parallel that is active or can
 * become active, and shows them only while the current parallel is not the primary one. The
 * constructor counts those parallels and stacks ten inner grids in the outer grid's first column,
 * each with that many auto-width columns. It then fills only the first inner grid with buttons.
 * Each button pairs a layout description, built by CreateButton for whichever ParallelTabs
 * description type the base control is, with an action handler holding one SetParallelAction that
 * names the parallel. GetColumnCount and CreateParallelButtons apply the same filter, so the
 * column count and the button indices agree.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using Android.Content;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Outer grid whose column-0 cells hold the inner tab grids. ParallelButtons exposes the
    /// Android buttons created during construction.
    /// </summary>
    public class BlaiseParallelTabs : BlaiseGrid, IHasMeasuredControl
    {
        /// <summary>
        /// Kept so that CreateParallelButtons and GetColumnCount can read ParallelName and
        /// ParallelInfo from its LayoutModelState after the base constructor has run.
        /// </summary>
        private readonly RenderState _state;
        /// <summary>
        /// Assigned a new list at the start of CreateParallelButtons, before the PRIMARY check.
        /// After construction it is therefore an empty list rather than null when no tabs are
        /// shown.
        /// </summary>
        private List<BlaiseActionsButton> _parallelButtons;
        /// <summary>
        /// Number of inner grids stacked in the outer grid. Only the grid in row 0 receives
        /// buttons; rows 1 to 9 stay empty but are given the same column count.
        /// </summary>
        private const int TabRows = 10;

        public BlaiseParallelTabs(Context context, IBaseControl baseControl, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, RenderState state) :
            base(context, baseControl, columnPool, rowPool, state, null)
        {
            this._state = state;
            // The count is zero when the current parallel is PRIMARY. Every inner grid then gets
            // an empty column array, and CreateParallelButtons later adds no buttons.
            int _tColumnsCount = this.GetColumnCount(this._state.LayoutModelState);

            for (int _tRowIndex = 0; _tRowIndex < TabRows; _tRowIndex++)
            {
                // Each row gets its own grid description with RowIndex set to the row and an ID
                // ending in the row number.
                IGrid _tTabGrid = this.CreateGrid(_tRowIndex);
                List<GridUnit> _tGridUnitList = new List<GridUnit>();
                // Adds one Auto column per counted parallel, so each column sizes to the button
                // placed in it. For a count of 3 this yields three Auto units.
                for (int _tIndex = 0; _tIndex < _tColumnsCount; _tIndex++)
                {
                    _tGridUnitList.Add(new GridUnit { UnitType = GridUnitType.Auto });
                }

                _tTabGrid.Columns = _tGridUnitList.ToArray();
                // The inner grid shares this grid's context, measurement pools and render state.
                BlaiseGrid _tGrid = new BlaiseGrid(this.Context, _tTabGrid, columnPool, rowPool, this._state, null);

                MeasuredGridCell _tTabGridCell = new MeasuredGridCell();
                _tTabGridCell.Controls.Add(_tGrid.MeasuredControl);
                // Cells takes the column first and the row second, matching the ColumnIndex 0 and
                // RowIndex rowIndex set in CreateGrid. Outer cell (0, r) therefore holds inner
                // grid r, and each cell holds exactly one control.
                MeasuredGrid.Cells[0, _tRowIndex] = _tTabGridCell;
                // Links the inner grid's measured control back to the outer grid, so measurement
                // can walk from the child up to its container.
                _tGrid.MeasuredControl.Parent = this.MeasuredGrid;
            }

            // Must run after the loop, because it reads the inner grid stored in Cells[0, 0] by
            // the first iteration. Running it earlier would find no cell there.
            this.CreateParallelButtons();
        }		

        public List<BlaiseActionsButton> ParallelButtons
        {
            get { return this._parallelButtons; }
        }

		/// <summary>
		/// Counts the parallels that will get a tab. The count is zero when the current parallel is
		/// PRIMARY. Otherwise it counts each ParallelInfo entry that is not named PRIMARY and is
		/// either active or able to become active. Example: current "Visit2" with entries PRIMARY
		/// (active), Visit1 (active), Visit2 (can be active) and Visit3 (neither) gives 2.
		/// </summary>
		private int GetColumnCount(LayoutModelState state)
        {
            int _tCount = 0;
            // OrdinalIgnoreCase makes "primary" and "Primary" match as well. CreateParallelButtons
            // uses the same comparison, and the two must stay identical for button indices to fit
            // the columns.
            if (!StringComparer.OrdinalIgnoreCase.Equals(state.ParallelName, "PRIMARY"))
            {
                foreach (ParallelInfo _tParallelInfo in state.ParallelInfo)
                {
                    if (!StringComparer.OrdinalIgnoreCase.Equals(_tParallelInfo.Name, "PRIMARY")) // skip Primary for rendering
                    {
                        // A parallel needs only one of the two flags. An entry with both flags
                        // false gets neither a column nor a button.
                        if (_tParallelInfo.IsActive || _tParallelInfo.CanBeActive)
                        {
                            _tCount++;
                        }
                    }
                }
            }
            return _tCount;
        }

		/// <summary>
		/// Creates one BlaiseActionsButton for each parallel that passes the same filter as
		/// GetColumnCount. Each button goes into consecutive columns of row 0 of the first inner
		/// grid and is also recorded in _parallelButtons in ParallelInfo order.
		/// </summary>
		private void CreateParallelButtons()
        {
            // Retrieves the BlaiseGrid measured control that the constructor stored at outer cell
            // (0, 0). All buttons go into this grid only.
            MeasuredGrid _tContainerGrid = this.MeasuredGrid.Cells[0, 0].Controls[0] as MeasuredGrid;
            this._parallelButtons = new List<BlaiseActionsButton>();
            // The list is already assigned above, so when the current parallel is PRIMARY the
            // method leaves it empty and returns.
            if (!StringComparer.OrdinalIgnoreCase.Equals(_state.LayoutModelState.ParallelName, "PRIMARY"))
            {
                // Counts only the parallels that pass the filter, so buttons fill columns 0..n-1
                // without gaps even when PRIMARY or inactive entries sit between them in
                // ParallelInfo. Example: with entries PRIMARY, A and B, A lands in column 0 and B
                // in column 1.
                int _tIndex = 0;
                foreach (ParallelInfo _tParInfo in _state.LayoutModelState.ParallelInfo)
                {
                    if (!StringComparer.OrdinalIgnoreCase.Equals(_tParInfo.Name, "PRIMARY")) // skip Primary for rendering
                    {
                        if (_tParInfo.IsActive || _tParInfo.CanBeActive)
                        {
                            // Each button gets its own handler and action collection, holding a
                            // single SetParallelAction whose Parallel value is this entry's Name.
                            ActionsEventHandler _tActionEvHandler = new ActionsEventHandler();
                            SetParallelAction _tSetParAction = new SetParallelAction();
                            _tSetParAction.Parallel.Value = _tParInfo.Name;
                            var _tActionCollection = new ActionCollection();
                            _tActionCollection.Add(_tSetParAction);
                            _tActionEvHandler.Actions = _tActionCollection;

                            // The description's ColumnIndex equals _tIndex, so it agrees with the
                            // cell the button is placed in below.
                            IParallelButton _tMeasuredButton = this.CreateButton(_tParInfo, _tIndex);
                            
                            // The Android button is built from the handler and the description,
                            // then takes its rich text and background drawable from that same
                            // description.
                            var _tBlaiseActionsButton = new BlaiseActionsButton(Context, _tActionEvHandler, _tMeasuredButton);
                            AndroidConverter.SetRichText(_tBlaiseActionsButton, _tMeasuredButton);
                            var _tBackGroundDrawable = AndroidConverter.GetBackgroundDrawable(_tMeasuredButton);
                            _tBlaiseActionsButton.SetBackgroundDrawable(_tBackGroundDrawable);

                            // Makes the inner grid the button's measured parent, mirroring how the
                            // inner grids are parented to the outer grid.
                            _tBlaiseActionsButton.MeasuredControl.Parent = _tContainerGrid;
                            // Reuses the cell if one already exists at (column _tIndex, row 0) and
                            // creates one only when the slot is null. Either way the button's
                            // measured control is appended to that cell.
                            MeasuredGridCell _tGridCell = _tContainerGrid.Cells[_tIndex, 0];
                            if (_tGridCell == null)
                            {
                                _tGridCell = new MeasuredGridCell();
                                _tContainerGrid.Cells[_tIndex, 0] = _tGridCell;
                            }
                            _tGridCell.Controls.Add(_tBlaiseActionsButton.MeasuredControl);
                            // List order matches column order, so ParallelButtons[i] is the button
                            // in column i.
                            this._parallelButtons.Add(_tBlaiseActionsButton);
                            _tIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the description for one inner grid at column 0 of the given outer row. It has a
        /// one-pixel opaque black border on all sides, a Pixel-typed width, Auto height, zero left
        /// and right margins, and the base control's background when one is defined.
        /// </summary>
        private IGrid CreateGrid(int rowIndex)
        {
            Grid6 _tGrid = new Grid6();
            _tGrid.RowIndex = rowIndex;
            _tGrid.ColumnIndex = 0;
            _tGrid.ColSpan = 1;
            _tGrid.RowSpan = 1;

            // Border thickness is 1 on every side. The colour is alpha 255 with zero red, green
            // and blue, which is opaque black.
            _tGrid.BorderWidth = new Thickness();
            _tGrid.BorderWidth.Bottom = 1;
            _tGrid.BorderWidth.Left = 1;
            _tGrid.BorderWidth.Top = 1;
            _tGrid.BorderWidth.Right = 1;
            _tGrid.BorderColor = new Color();
            _tGrid.BorderColor.A = 255;
            _tGrid.BorderColor.R = 0;
            _tGrid.BorderColor.G = 0;
            _tGrid.BorderColor.B = 0;
            // Only the unit type is set here: Pixel for the width and Auto for the height.
            _tGrid.Width = new Unit
            {
                UnitType = UnitType.Pixel
            };
            _tGrid.Height = new Unit()
            {
                UnitType = UnitType.Auto
            };
            // The background is copied only when BackgroundDefined reports one. The explicit cast
            // to Brush2 throws InvalidCastException if the brush is of another type.
            IBrush _tBrush = null;
            if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
            {
                _tGrid.Background = (Brush2)_tBrush;
            }
            _tGrid.Margin = new Thickness();
            _tGrid.Margin.Left = 0;
            _tGrid.Margin.Right = 0;
            _tGrid.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
            // The ID is the base control's ID followed by the row index, so base ID "Tabs" at row
            // 3 gives "Tabs3".
            _tGrid.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, rowIndex);
            return _tGrid;
        }

		/// <summary>
		/// Builds a button description for one parallel, choosing the description type by testing
		/// the base control against ParallelTabs201606, 201603, 201511, 8, 7, 6 and 5 in that
		/// order. Every branch places the button at row 0 and column tabIndex, with a one-pixel
		/// black border, Auto size, a margin of 2 on the left and right, and the base control's
		/// background when defined. The result is null if the base control is none of these types.
		/// </summary>
		private IParallelButton CreateButton(ParallelInfo parInfo, int tabIndex)
        {
            IParallelButton _tParallelButton = null;

            // The 201606 branch sets its visual settings as named PropertyStyle entries rather
            // than typed properties. It sets no CornerRadius, unlike the older branches.
            if (this.MeasuredControl.BaseControl is ParallelTabs201606)
            {
                ParallelButton201606 _tButton = new ParallelButton201606();
                _tButton.RowIndex = 0;
                _tButton.ColumnIndex = tabIndex;
                _tButton.ColSpan = 1;
                _tButton.RowSpan = 1;

                // Collects the styles in the order BorderWidth, BorderColor, Width, Height,
                // optional Background, Margin. The list is then turned into the StylableProperties
                // array.
                List<PropertyStyle> _tStyleList = new List<PropertyStyle>();
                ThicknessPropertyValue201606 _tBorderWidth = new ThicknessPropertyValue201606();
                _tBorderWidth.Value = new Thickness();
                _tBorderWidth.Value.Bottom = 1;
                _tBorderWidth.Value.Left = 1;
                _tBorderWidth.Value.Top = 1;
                _tBorderWidth.Value.Right = 1;
                PropertyStyle _tBorderWidthStyle = new PropertyStyle();
                _tBorderWidthStyle.Name = "BorderWidth";
                _tBorderWidthStyle.Value = _tBorderWidth;
                _tStyleList.Add(_tBorderWidthStyle);

                ColorPropertyValue201606 _tBorderColor = new ColorPropertyValue201606();
                _tBorderColor.Value = new Color();
                _tBorderColor.Value.A = 255;
                _tBorderColor.Value.R = 0;
                _tBorderColor.Value.G = 0;
                _tBorderColor.Value.B = 0;
                PropertyStyle _tBorderColorStyle = new PropertyStyle();
                _tBorderColorStyle.Name = "BorderColor";
                _tBorderColorStyle.Value = _tBorderColor;
                _tStyleList.Add(_tBorderColorStyle);

                UnitPropertyValue201606 _tWidth = new UnitPropertyValue201606();
                _tWidth.Value = new Unit
                {
                    UnitType = UnitType.Auto
                };
                PropertyStyle _tWidthStyle = new PropertyStyle();
                _tWidthStyle.Name = "Width";
                _tWidthStyle.Value = _tWidth;
                _tStyleList.Add(_tWidthStyle);

                UnitPropertyValue201606 _tHeight = new UnitPropertyValue201606();
                _tHeight.Value = new Unit
                {
                    UnitType = UnitType.Auto
                };
                PropertyStyle _tHeightStyle = new PropertyStyle();
                _tHeightStyle.Name = "Height";
                _tHeightStyle.Value = _tHeight;
                _tStyleList.Add(_tHeightStyle);

                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    BrushPropertyValue201606 _tBackground = new BrushPropertyValue201606();
                    _tBackground.Value = (Brush2)_tBrush;
                    PropertyStyle _tBackgroundStyle = new PropertyStyle();
                    _tBackgroundStyle.Name = "Background";
                    _tBackgroundStyle.Value = _tBackground;
                    _tStyleList.Add(_tBackgroundStyle);
                }

                // Only Left and Right are set to 2, giving a two-unit gap between neighbouring
                // tabs.
                ThicknessPropertyValue201606 _tMargin = new ThicknessPropertyValue201606();
                _tMargin.Value = new Thickness();
                _tMargin.Value.Left = 2;
                _tMargin.Value.Right = 2;
                PropertyStyle _tMarginStyle = new PropertyStyle();
                _tMarginStyle.Name = "Margin";
                _tMarginStyle.Value = _tMargin;
                _tStyleList.Add(_tMarginStyle);

                _tButton.StylableProperties = _tStyleList.ToArray();

                // The font is copied unchanged from the tabs description.
                _tButton.Font = (this.MeasuredControl.BaseControl as ParallelTabs201606).Font;
                _tButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                // The ID is the base control's ID plus the parallel name, so "Tabs" and "Visit1"
                // give "TabsVisit1".
                _tButton.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);

                ParallelTabs201606 _tParTabs = (this.MeasuredControl.BaseControl as ParallelTabs201606);
                if (_tParTabs != null)
                {
                    // Text comes from the rich text item whose Name matches the parallel name,
                    // ignoring case. string.Compare with true compares culturally, unlike the
                    // ordinal PRIMARY check. If several items match, the last one wins; if none
                    // matches, Text stays unset.
                    foreach (RichTextItem201606 _tRchTxItem in _tParTabs.RichTextItems)
                    {
                        if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                        {
                            _tButton.Text = _tRchTxItem.Text;
                        }
                    }
                }
                _tParallelButton = _tButton;
            }
            else if (this.MeasuredControl.BaseControl is ParallelTabs201603)
            {
                // The 201603 branch and those that follow assign typed properties directly on the
                // button description. They also give it a default CornerRadius.
                _tParallelButton = new ParallelButton201603();
                _tParallelButton.RowIndex = 0;
                _tParallelButton.ColumnIndex = tabIndex;
                _tParallelButton.ColSpan = 1;
                _tParallelButton.RowSpan = 1;
                (_tParallelButton as ParallelButton201603).BorderWidth = new Thickness();
                (_tParallelButton as ParallelButton201603).BorderWidth.Bottom = 1;
                (_tParallelButton as ParallelButton201603).BorderWidth.Left = 1;
                (_tParallelButton as ParallelButton201603).BorderWidth.Top = 1;
                (_tParallelButton as ParallelButton201603).BorderWidth.Right = 1;
                (_tParallelButton as ParallelButton201603).BorderColor = new Color();
                (_tParallelButton as ParallelButton201603).BorderColor.A = 255;
                (_tParallelButton as ParallelButton201603).BorderColor.R = 0;
                (_tParallelButton as ParallelButton201603).BorderColor.G = 0;
                (_tParallelButton as ParallelButton201603).BorderColor.B = 0;
                (_tParallelButton as ParallelButton201603).Width = new Unit
                {
                    UnitType = UnitType.Auto
                };
                (_tParallelButton as ParallelButton201603).Height = new Unit()
                {
                    UnitType = UnitType.Auto
                };
                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    (_tParallelButton as ParallelButton201603).Background = (Brush2)_tBrush;
                }
                (_tParallelButton as ParallelButton201603).CornerRadius = new CornerRadius();
                (_tParallelButton as ParallelButton201603).Margin = new Thickness();
                (_tParallelButton as ParallelButton201603).Margin.Left = 2;
                (_tParallelButton as ParallelButton201603).Margin.Right = 2;
                (_tParallelButton as ParallelButton201603).Font = (this.MeasuredControl.BaseControl as ParallelTabs201603).Font;
                // Every branch marks the button Visible, whatever the visibility of the base
                // control.
                _tParallelButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                _tParallelButton.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);
                // Same text lookup as in the 201606 branch: case-insensitive, last match wins, and
                // Text stays unset when no item matches.
                ParallelTabs201603 _tParTabs = (this.MeasuredControl.BaseControl as ParallelTabs201603);
                if (_tParTabs != null)
                {
                    foreach (RichTextItem201603 _tRchTxItem in _tParTabs.RichTextItems)
                    {
                        if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                        {
                            (_tParallelButton as ParallelButton201603).Text = _tRchTxItem.Text;
                        }
                    }
                }
            }
            else if (this.MeasuredControl.BaseControl is ParallelTabs201511)
            {
                // Same settings as the 201603 branch, applied to the 201511 description types,
                // including font copying and the text lookup.
                _tParallelButton = new ParallelButton201511();
                _tParallelButton.RowIndex = 0;
                _tParallelButton.ColumnIndex = tabIndex;
                _tParallelButton.ColSpan = 1;
                _tParallelButton.RowSpan = 1;
                (_tParallelButton as ParallelButton201511).BorderWidth = new Thickness();
                (_tParallelButton as ParallelButton201511).BorderWidth.Bottom = 1;
                (_tParallelButton as ParallelButton201511).BorderWidth.Left = 1;
                (_tParallelButton as ParallelButton201511).BorderWidth.Top = 1;
                (_tParallelButton as ParallelButton201511).BorderWidth.Right = 1;
                (_tParallelButton as ParallelButton201511).BorderColor = new Color();
                (_tParallelButton as ParallelButton201511).BorderColor.A = 255;
                (_tParallelButton as ParallelButton201511).BorderColor.R = 0;
                (_tParallelButton as ParallelButton201511).BorderColor.G = 0;
                (_tParallelButton as ParallelButton201511).BorderColor.B = 0;
                (_tParallelButton as ParallelButton201511).Width = new Unit
                {
                    UnitType = UnitType.Auto
                };
                (_tParallelButton as ParallelButton201511).Height = new Unit()
                {
                    UnitType = UnitType.Auto
                };
                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    (_tParallelButton as ParallelButton201511).Background = (Brush2)_tBrush;
                }
                (_tParallelButton as ParallelButton201511).CornerRadius = new CornerRadius();
                (_tParallelButton as ParallelButton201511).Margin = new Thickness();
                (_tParallelButton as ParallelButton201511).Margin.Left = 2;
                (_tParallelButton as ParallelButton201511).Margin.Right = 2;
                (_tParallelButton as ParallelButton201511).Font = (this.MeasuredControl.BaseControl as ParallelTabs201511).Font;
                _tParallelButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                _tParallelButton.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);
                ParallelTabs201511 _tParTabs = (this.MeasuredControl.BaseControl as ParallelTabs201511);
                if (_tParTabs != null)
                {
                    foreach (RichTextItem201511 _tRchTxItem in _tParTabs.RichTextItems)
                    {
                        if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                        {
                            (_tParallelButton as ParallelButton201511).Text = _tRchTxItem.Text;
                        }
                    }
                }
            }
            else if (this.MeasuredControl.BaseControl is ParallelTabs8)
            {
                // Same settings as the 201603 branch, applied to the version-8 description types.
                _tParallelButton = new ParallelButton8();
                _tParallelButton.RowIndex = 0;
                _tParallelButton.ColumnIndex = tabIndex;
                _tParallelButton.ColSpan = 1;
                _tParallelButton.RowSpan = 1;
                (_tParallelButton as ParallelButton8).BorderWidth = new Thickness();
                (_tParallelButton as ParallelButton8).BorderWidth.Bottom = 1;
                (_tParallelButton as ParallelButton8).BorderWidth.Left = 1;
                (_tParallelButton as ParallelButton8).BorderWidth.Top = 1;
                (_tParallelButton as ParallelButton8).BorderWidth.Right = 1;
                (_tParallelButton as ParallelButton8).BorderColor = new Color();
                (_tParallelButton as ParallelButton8).BorderColor.A = 255;
                (_tParallelButton as ParallelButton8).BorderColor.R = 0;
                (_tParallelButton as ParallelButton8).BorderColor.G = 0;
                (_tParallelButton as ParallelButton8).BorderColor.B = 0;
                (_tParallelButton as ParallelButton8).Width = new Unit
                {
                    UnitType = UnitType.Auto
                };
                (_tParallelButton as ParallelButton8).Height = new Unit()
                {
                    UnitType = UnitType.Auto
                };
                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    (_tParallelButton as ParallelButton8).Background = (Brush2)_tBrush;
                }
                (_tParallelButton as ParallelButton8).CornerRadius = new CornerRadius();
                (_tParallelButton as ParallelButton8).Margin = new Thickness();
                (_tParallelButton as ParallelButton8).Margin.Left = 2;
                (_tParallelButton as ParallelButton8).Margin.Right = 2;
                (_tParallelButton as ParallelButton8).Font = (this.MeasuredControl.BaseControl as ParallelTabs8).Font;
                _tParallelButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                _tParallelButton.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);
                ParallelTabs8 _tParTabs = (this.MeasuredControl.BaseControl as ParallelTabs8);
                if (_tParTabs != null)
                {
                    foreach (RichTextItem8 _tRchTxItem in _tParTabs.RichTextItems)
                    {
                        if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                        {
                            (_tParallelButton as ParallelButton8).Text = _tRchTxItem.Text;
                        }
                    }
                }
            }
            else if (this.MeasuredControl.BaseControl is ParallelTabs7)
            {
                // Same settings as the 201603 branch, applied to the version-7 description types.
                _tParallelButton = new ParallelButton7();
                _tParallelButton.RowIndex = 0;
                _tParallelButton.ColumnIndex = tabIndex;
                _tParallelButton.ColSpan = 1;
                _tParallelButton.RowSpan = 1;
                (_tParallelButton as ParallelButton7).BorderWidth = new Thickness();
                (_tParallelButton as ParallelButton7).BorderWidth.Bottom = 1;
                (_tParallelButton as ParallelButton7).BorderWidth.Left = 1;
                (_tParallelButton as ParallelButton7).BorderWidth.Top = 1;
                (_tParallelButton as ParallelButton7).BorderWidth.Right = 1;
                (_tParallelButton as ParallelButton7).BorderColor = new Color();
                (_tParallelButton as ParallelButton7).BorderColor.A = 255;
                (_tParallelButton as ParallelButton7).BorderColor.R = 0;
                (_tParallelButton as ParallelButton7).BorderColor.G = 0;
                (_tParallelButton as ParallelButton7).BorderColor.B = 0;
                (_tParallelButton as ParallelButton7).Width = new Unit
                {
                    UnitType = UnitType.Auto
                };
                (_tParallelButton as ParallelButton7).Height = new Unit()
                {
                    UnitType = UnitType.Auto
                };
                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    (_tParallelButton as ParallelButton7).Background = (Brush2)_tBrush;
                }
                (_tParallelButton as ParallelButton7).CornerRadius = new CornerRadius();
                (_tParallelButton as ParallelButton7).Margin = new Thickness();
                (_tParallelButton as ParallelButton7).Margin.Left = 2;
                (_tParallelButton as ParallelButton7).Margin.Right = 2;
                (_tParallelButton as ParallelButton7).Font = (this.MeasuredControl.BaseControl as ParallelTabs7).Font;
                _tParallelButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                _tParallelButton.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);
                ParallelTabs7 _tParTabs = (this.MeasuredControl.BaseControl as ParallelTabs7);
                if (_tParTabs != null)
                {
                    foreach (RichTextItem7 _tRchTxItem in _tParTabs.RichTextItems)
                    {
                        if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                        {
                            (_tParallelButton as ParallelButton7).Text = _tRchTxItem.Text;
                        }
                    }
                }
            }
            else if (MeasuredControl.BaseControl is ParallelTabs6)
            {
                // Unlike the newer branches, the version-6 branch copies no font from the tabs
                // description, so the button's Font is left as constructed.
                _tParallelButton = new ParallelButton6();
                _tParallelButton.RowIndex = 0;
                _tParallelButton.ColumnIndex = tabIndex;
                _tParallelButton.ColSpan = 1;
                _tParallelButton.RowSpan = 1;
                (_tParallelButton as ParallelButton6).BorderWidth = new Thickness();
                (_tParallelButton as ParallelButton6).BorderWidth.Bottom = 1;
                (_tParallelButton as ParallelButton6).BorderWidth.Left = 1;
                (_tParallelButton as ParallelButton6).BorderWidth.Top = 1;
                (_tParallelButton as ParallelButton6).BorderWidth.Right = 1;
                (_tParallelButton as ParallelButton6).BorderColor = new Color();
                (_tParallelButton as ParallelButton6).BorderColor.A = 255;
                (_tParallelButton as ParallelButton6).BorderColor.R = 0;
                (_tParallelButton as ParallelButton6).BorderColor.G = 0;
                (_tParallelButton as ParallelButton6).BorderColor.B = 0;
                (_tParallelButton as ParallelButton6).Width = new Unit
                {
                    UnitType = UnitType.Auto
                };
                (_tParallelButton as ParallelButton6).Height = new Unit()
                {
                    UnitType = UnitType.Auto
                };
                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    (_tParallelButton as ParallelButton6).Background = (Brush2)_tBrush;
                }
                (_tParallelButton as ParallelButton6).CornerRadius = new CornerRadius();
                (_tParallelButton as ParallelButton6).Margin = new Thickness();
                (_tParallelButton as ParallelButton6).Margin.Left = 2;
                (_tParallelButton as ParallelButton6).Margin.Right = 2;
                _tParallelButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                _tParallelButton.ID= string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);
                // Casts the base control directly in the foreach without a separate null check.
                // The preceding is-test ensures the cast yields a ParallelTabs6.
                foreach (RichTextItem6 _tRchTxItem in (this.MeasuredControl.BaseControl as ParallelTabs6).RichTextItems)
                {
                    if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                    {
                        (_tParallelButton as ParallelButton6).Text = _tRchTxItem.Text;
                    }
                }
            }
            else if(MeasuredControl.BaseControl is ParallelTabs5)
            {
                // The version-5 branch also copies no font and matches text the same way as
                // version 6.
                _tParallelButton = new ParallelButton5();
                _tParallelButton.RowIndex = 0;
                _tParallelButton.ColumnIndex = tabIndex;
                _tParallelButton.ColSpan = 1;
                _tParallelButton.RowSpan = 1;
                (_tParallelButton as ParallelButton5).BorderWidth = new Thickness();
                (_tParallelButton as ParallelButton5).BorderWidth.Bottom = 1;
                (_tParallelButton as ParallelButton5).BorderWidth.Left = 1;
                (_tParallelButton as ParallelButton5).BorderWidth.Top = 1;
                (_tParallelButton as ParallelButton5).BorderWidth.Right = 1;
                (_tParallelButton as ParallelButton5).BorderColor = new Color();
                (_tParallelButton as ParallelButton5).BorderColor.A = 255;
                (_tParallelButton as ParallelButton5).BorderColor.R = 0;
                (_tParallelButton as ParallelButton5).BorderColor.G = 0;
                (_tParallelButton as ParallelButton5).BorderColor.B = 0;
                (_tParallelButton as ParallelButton5).Width = new Unit
                {
                    UnitType = UnitType.Auto
                };
                (_tParallelButton as ParallelButton5).Height = new Unit()
                {
                    UnitType = UnitType.Auto
                };
                // Here the background is cast to Brush instead of Brush2. An explicit cast throws
                // InvalidCastException if the defined brush is not a Brush.
                IBrush _tBrush = null;
                if (this.MeasuredControl.BaseControl.BackgroundDefined(out _tBrush))
                {
                    (_tParallelButton as ParallelButton5).Background = (Brush)_tBrush;
                }
                (_tParallelButton as ParallelButton5).CornerRadius = new CornerRadius();
                (_tParallelButton as ParallelButton5).Margin = new Thickness();
                (_tParallelButton as ParallelButton5).Margin.Left = 2;
                (_tParallelButton as ParallelButton5).Margin.Right = 2;
                _tParallelButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
                _tParallelButton.ID = string.Format("{0}{1}", this.MeasuredControl.BaseControl.ID, parInfo.Name);
                foreach (RichTextItem5 _tRchTxItem in (this.MeasuredControl.BaseControl as ParallelTabs5).RichTextItems)
                {
                    if (string.Compare(_tRchTxItem.Name, parInfo.Name, true) == 0)
                    {
                        (_tParallelButton as ParallelButton5).Text = _tRchTxItem.Text;
                    }
                }
            }
            // Returns null when the base control matches none of the tested types.
            // CreateParallelButtons passes the result on without checking it.
            return _tParallelButton;
        }
    }
}
