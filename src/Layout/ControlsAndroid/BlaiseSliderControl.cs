/*
 * When the base control is an INumberSlider, builds a slider question as a grid of up to three
 * rows on top of BlaiseGrid. Row 1 holds an inner three-column grid with the SliderControl in the
 * middle and optional min and max labels on either side. Rows 0 and 2 take the tick grid that a
 * subclass adds, chosen by the slider's TickPlacement. The constructor creates the SliderControl
 * first, then lays out the rows, then reads AutoEnter. Field, value and focus handling are
 * forwarded to the wrapped SliderControl, while subclasses supply the tick grid and the min and
 * max label text.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Shared.App;
using GridUnit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit;
using GridUnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnitType;
using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
using Thickness = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness;
using TickPlacement = PritaNor.Blaise.Runtime.DataContract.Layout.Types.TickPlacement;
using Unit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit;
using UnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.UnitType;
using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;
using Util = PritaNor.Blaise.Layout.Measurement.Util;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public abstract class BlaiseSliderControl : BlaiseGrid, IHasMeasuredControl, IHasDataField, IHasGetDataValueObject, IBlaiseInputControl, IBindToDataObject
  {
    #region Fields

    /// <summary>
    /// Kept so that each child grid and label built later receives the same render state.
    /// </summary>
    protected RenderState _state;
    protected Boolean _isLeftToRight = true;
    /// <summary>
    /// Wrapped input control: Field, DataObject, GetDataValueObject and the focus events all go
    /// through it.
    /// </summary>
    protected SliderControl _sliderControl;

    protected Boolean _showMinMaxValues = true;
    protected Boolean _showCurrentValue = true;

    protected Int32 _tickInterval = 1;
    protected Int32 _labelInterval = 1;
    protected Boolean _changed;
    /// <summary>
    /// Assigned only when min/max values are shown and the slider has a field; otherwise they stay
    /// null.
    /// </summary>
    protected BlaiseLabel _minValueLabel, _maxValueLabel;
    protected BlaiseGrid _sliderGrid;
    protected Boolean _autoEnter;
    /// <summary>
    /// Selects the column (0 or 2), the alignment and the ID suffix in CreateTextControl.
    /// </summary>
    protected enum ValueType { MinValue, MaxValue };

    #endregion

    public BlaiseSliderControl(Context context, IDataValueObject dataValueObject, IBaseControl baseControl, RenderState state, Boolean isLeftToRight, String localeIdentifier = null) : base(context, baseControl, Helper.ColumnPool, Helper.RowPool, state) {
      this._state = state;
      _isLeftToRight = true;

      // Must exist before CreateInternalControls, since AddSliderGrid reads its Field and
      // MeasuredControl.
      this._sliderControl = new SliderControl(context, dataValueObject, baseControl);
      // Focus events are re-raised with this control as sender, so listeners see the composite
      // control rather than the inner slider.
      this._sliderControl.GotFocus += _sliderControl_GotFocus;
      this._sliderControl.LostFocus += _sliderControl_LostFocus;

      // The abstract AddTickerGrid can run from here, before any derived constructor body, so
      // overrides must not rely on fields a subclass sets in its own constructor.
      CreateInternalControls(baseControl);


      // Stays false when the base control does not implement IHasAutoEnter.
      if (baseControl is IHasAutoEnter) this._autoEnter = ((IHasAutoEnter) baseControl).AutoEnter;
    }

    private void _sliderControl_LostFocus(object sender, EventArgs e) {
      if (LostFocus != null) LostFocus(this, e);
    }

    private void _sliderControl_GotFocus(object sender, EventArgs e) {
      if (GotFocus != null) GotFocus(this, e);
    }

    #region Methods

    protected abstract void AddTickerGrid(IBaseControl baseControl);
    protected virtual void DrawTicker() { }

    #endregion

    #region Properties

    public Boolean AutoEnter { get { return this._autoEnter; } }

    #endregion
    /// <summary>
    /// The measured control's view is created through Helper first, then the base control's own
    /// view.
    /// </summary>
    public override void CreateView() {
      Helper.CreateView(MeasuredControl);
      _base.CreateView();
    }

    private void AddCurrentValueGrid(IBaseControl baseControl, Int32 rowIndex) {
    }

    private void AddSliderGrid(IBaseControl baseControl, Int32 rowIndex) {
      BlaiseGrid sliderGrid = null;

      // The row's grid descriptor sits in column 0 of the given outer row.
      IGrid grid = this.CreateGrid(rowIndex);

      // Columns are Auto, Star(1), Auto: the labels take their natural width and the slider fills
      // what remains.
      var columns = new List<GridUnit>();
      for (int i = 0; i < 3; i++) {
        if (i != 1)
          columns.Add(new GridUnit() { UnitType = GridUnitType.Auto });
        else
          columns.Add(new GridUnit() { UnitType = GridUnitType.Star, Value = 1 });
      }

      // Two Auto rows; only row 0 receives cells here.
      var rows = new GridUnit[] { new GridUnit() { UnitType = GridUnitType.Auto },
                                  new GridUnit() { UnitType = GridUnitType.Auto}};

      grid.Columns = columns.ToArray();
      grid.Rows = rows;


      sliderGrid = new BlaiseGrid(Helper.Context, grid, Helper.ColumnPool, Helper.RowPool, _state);

      MeasuredGridCell measuredGridCell = new MeasuredGridCell();
      measuredGridCell.Controls.Add(sliderGrid.MeasuredControl);

      // Cells is indexed [column, row], as the inner cells [0,0], [1,0] and [2,0] match the column
      // indexes given to the labels and the slider.
      this.MeasuredGrid.Cells[0, rowIndex] = measuredGridCell; //Position for grid

      sliderGrid.MeasuredControl.Parent = this.MeasuredGrid;

      // Without a bound field, the inner grid stays empty and no labels are made.
      if (_sliderControl.Field != null) {
        IMeasuredControl sc = _sliderControl.MeasuredControl;
        sc.ColSpan = 1;
        sc.ColumnIndex = 1; //position for control
        sc.RowIndex = 0;
        sc.RowSpan = 1;
        sc.Parent = sliderGrid.MeasuredGrid;
   
        measuredGridCell = new MeasuredGridCell();
        sliderGrid.MeasuredGrid.Cells[1,0] = measuredGridCell;

        measuredGridCell.Controls.Add(sc);

          // The casts to INumberSlider succeed here, because CreateInternalControls only reaches
          // this method for an INumberSlider base control.
          if (_showMinMaxValues) {
            var min = CreateTextControl(GetMinValueString(), (baseControl as INumberSlider).Font, ValueType.MinValue);
            this._minValueLabel = new BlaiseLabel(base.Context, min);
            _minValueLabel.Bind(min,Util.IsLeftToRight(_state.LayoutModelState));
            _minValueLabel.MeasuredControl.Parent = sliderGrid.MeasuredGrid;

            measuredGridCell = new MeasuredGridCell();
            sliderGrid.MeasuredGrid.Cells[0,0] = measuredGridCell;
            measuredGridCell.Controls.Add(this._minValueLabel.MeasuredControl);

            var max = CreateTextControl(GetMaxValueString(), (baseControl as INumberSlider).Font, ValueType.MaxValue);
            this._maxValueLabel = new BlaiseLabel(base.Context, max);
            _maxValueLabel.Bind(max, Util.IsLeftToRight(_state.LayoutModelState));
            _maxValueLabel.MeasuredControl.Parent = sliderGrid.MeasuredGrid;

            measuredGridCell = new MeasuredGridCell();
            sliderGrid.MeasuredGrid.Cells[2,0] = measuredGridCell;
            measuredGridCell.Controls.Add(this._maxValueLabel.MeasuredControl);
          }
        }

      this._sliderGrid = sliderGrid;
    }

    /// <summary>
    /// Walks rows 0 to 2 in order. Row 0 gets the tick grid when ticks are TopLeft, row 2 when they
    /// are BottomRight, and otherwise those rows go to AddCurrentValueGrid if the current value is
    /// shown. Row 1 always gets the slider grid. A base control that is not an INumberSlider gets
    /// no rows.
    /// </summary>
    private void CreateInternalControls(IBaseControl baseControl) {
      var numberSlider = baseControl as INumberSlider;
      if (numberSlider != null) {
        for (int i = 0; i < 3; i++) {
          switch (i) {
            case 0:
              if (numberSlider.TickPlacement == TickPlacement.TopLeft) AddTickerGrid(baseControl);
              else if (_showCurrentValue) AddCurrentValueGrid(baseControl, i);
              break;
            case 1:
              AddSliderGrid(baseControl, i);
              break;
            case 2:
              if (numberSlider.TickPlacement == TickPlacement.BottomRight) AddTickerGrid(baseControl);
              else if (_showCurrentValue) AddCurrentValueGrid(baseControl, i);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Builds a borderless, full-width, auto-height grid descriptor for one outer row, copying this
    /// control's background when one is defined.
    /// </summary>
    protected IGrid CreateGrid(Int32 rowIndex) {
      Grid6 grid = new Grid6();
      grid.RowIndex = rowIndex;
      grid.ColumnIndex = 0;
      grid.ColSpan = 1;
      grid.RowSpan = 1;

      grid.BorderWidth = new Thickness();
      grid.BorderWidth.Bottom = 0;
      grid.BorderWidth.Left = 0;
      grid.BorderWidth.Top = 0;
      grid.BorderWidth.Right = 0;
      grid.BorderColor = new PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color();
      grid.BorderColor.A = 0xff;
      grid.BorderColor.R = 0x0;
      grid.BorderColor.G = 0x0;
      grid.BorderColor.B = 0x0;

      grid.Width = new Unit() { UnitType = UnitType.Stretch }; 
      grid.Height = new Unit() { UnitType = UnitType.Auto };

      IBrush background = null;

      if (this.MeasuredControl.BaseControl.BackgroundDefined(out background))
        grid.Background = (Brush2)background;

      grid.Margin = new Thickness();
      grid.Margin.Left = 0;
      grid.Margin.Right = 0;
      grid.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
      // Joins the base control's ID and the row index, so an ID of Q with row 1 gives Q1.
      grid.ID =string.Format("{0}{1}",MeasuredControl.BaseControl.ID,rowIndex );

      return grid;
    }

    /// <summary>
    /// Performs no checks: the value always counts as valid, with a null message.
    /// </summary>
    public Boolean CheckValue(out String message) {
      message = null;
      return true;
    }

    public DataField Field {
      get {
        return _sliderControl.Field;
      }
    }

    #region IBindToDataObject Members

    public Boolean Changed {
      get { return this._changed; }
    }

    public DataKind DataKind {
      get { return DataKind.Field; }
    }

    public IDataObject DataObject {
      // Any value that is not a DataField sets the slider's field to null.
      set { this._sliderControl.Field = value as DataField; }
    }

    #endregion

    /// <summary>
    /// Min labels go to column 0, left aligned; max labels go to column 2, right aligned; each has
    /// side margins of 2.
    /// </summary>
    protected ITextControl CreateTextControl(String text, FontInfo font, ValueType valueType) {
      TextControl6 textControl = new TextControl6();

      textControl.RowIndex = 0;
      textControl.ColumnIndex = valueType == ValueType.MinValue ? 0 : 2;
      textControl.ColSpan = 1;
      textControl.RowSpan = 1;
      textControl.Width = new Unit() { UnitType = UnitType.Auto };
      textControl.Height = new Unit() { UnitType = UnitType.Auto };
      textControl.Background = (Brush2)_base.GetBackground();
      textControl.HorizontalAlignment = valueType == ValueType.MinValue ? HorizontalAlignment.Left : HorizontalAlignment.Right;
      textControl.VerticalAlignment = VerticalAlignment.Center;
      textControl.HorizontalTextAlignment = valueType == ValueType.MinValue ? HorizontalAlignment.Left : HorizontalAlignment.Right;

      textControl.Margin = new Thickness();
      textControl.Margin.Left = 2;
      textControl.Margin.Right = 2;
      textControl.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
      // Appends the enum name, so a base ID of Q gives QMinValue or QMaxValue.
      textControl.ID = string.Format("{0}{1}",_base.ID,valueType.ToString());
      
      textControl.Text = Helper.CreateRichTextForString(text, font) as RichText6;

      return textControl;
    }

    protected abstract String GetMinValueString();

    protected abstract String GetMaxValueString();

    protected abstract void GetMinAndMaxValue();

    public void ClearChanged() {
      
    }

    public event BlaiseControlRoutedEventHandler ValueComplete;

    /// <summary>
    /// Delegates to the wrapped slider control.
    /// </summary>
    public IDataValueObject GetDataValueObject() {
      return this._sliderControl.GetDataValueObject();
    }

    public event EventHandler GotFocus;
    public event EventHandler LostFocus;
  }

}
