/*
 * A spinner that shows and edits the category code of an enumeration data value. The constructor
 * picks an adapter for a category field or a field-property category, shows the current value, and
 * only then subscribes to selection and data changes. Data-to-view updates go through DisplayValue
 * and view-to-data updates through thisItemSelected; the _change origin flag and the remembered
 * data position keep each direction from echoing back as the other. It also reports fixed sizing
 * hints and measures itself from its text size through its MeasuredControl.
 */
using System;
using System.Drawing;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseCategoryDropDownList2 : Spinner, IHasMeasuredControl, IHasFontInfo, ICalculatesTextSize, IHasSizeConstraints, ICalculatesSize, IBlaiseInputControl, IBindToDataObject, IHasDataField, IHasGetDataValueObject
  {
    public event BlaiseControlRoutedEventHandler ValueComplete;
    public event EventHandler GotFocus;

    /// <summary>
    /// Set only when the data value object is a CategoryField; stays null for a
    /// FieldPropertyCategory, so DataField, Field and EnumValue then give null.
    /// </summary>
    private CategoryField _categoryField;
    private IDataValueObject _dataValueObject;

    /// <summary>
    /// Who is changing the value right now: Data while DisplayValue selects, User while
    /// thisItemSelected writes, None otherwise.
    /// </summary>
    protected ChangeOrigine _change;
    /// <summary>
    /// Position last selected by DisplayValue, or null when it selected nothing or once
    /// thisItemSelected has seen an event.
    /// </summary>
    private int? _dataPosition;
    protected MeasuredControl _measuredControl = null;
    protected bool _changed = false;
    protected bool _autoEnter;

    public BlaiseCategoryDropDownList2(Context context, IDataValueObject dataValueObject, IBaseControl baseControl) : base(context)
    {
      _dataValueObject = dataValueObject;

      if (_dataValueObject is CategoryField)
      {
        _categoryField = _dataValueObject as CategoryField;
      }
      _measuredControl = new MeasuredControl(this, baseControl);

      if (null != _categoryField)
      {
        // Adapter is left unset when the value is neither kind, and DisplayValue's position then
        // stays -1.
        Adapter = new CategoryAdapter(this.Context as Activity, _categoryField.Categories, baseControl);
      }
      else if(dataValueObject is FieldPropertyCategory)
      {
        Adapter = new FieldPropertyCategoryAdapter(this.Context as Activity, (dataValueObject as FieldPropertyCategory).FieldProperty.Categories, baseControl);
      }

      // DisplayValue records the position it selects, so the initial selection is not written back
      // as a user change.
      DisplayValue();

      ItemSelected += thisItemSelected;
      _dataValueObject.DataValue.Changed += DataValue_Changed;

      if (baseControl is IHasAutoEnter)
      {
        _autoEnter = ((IHasAutoEnter)baseControl).AutoEnter;
      }
    }

    #region Overridable Props

    public DataField DataField
    {
      get
      {
        return _categoryField;
      }
    }

    public bool AutoEnter
    {
      get
      {
        return _autoEnter;
      }
    }

    public Typeface ItemTypeface { get; set; }

    #endregion

    #region Event Handlers

    private void DataValue_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      DisplayValue();
    }

    #endregion

    #region Private Procs Func

    private void DisplayValue()
    {
      // Returns while the user's own selection is being written to the data value, because that
      // write raises Changed, which calls back here.
      if (_change == ChangeOrigine.User)
      {
        return;
      }

      _change = ChangeOrigine.Data;

      int position = -1;

      if (Adapter is CategoryAdapter)
      {
        position = (Adapter as CategoryAdapter).GetPositionOf((_dataValueObject.DataValue as IEnumerationValue).Value);
      }
      else if(Adapter is FieldPropertyCategoryAdapter)
      {
        position = (Adapter as FieldPropertyCategoryAdapter).GetPositionOf((_dataValueObject.DataValue as IEnumerationValue).Value);
      }

      // Kept so a selection event that arrives after _change is back to None can still be told
      // apart from a user choice.
      _dataPosition = position < 0 ? (int?)null : position;

      if (position < 0)
      {        
        SetSelection(-1);
      }
      else
      {
        SetSelection(position);
      }

      _change = ChangeOrigine.None;
    }

    private void thisItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
    {
      // Skips events caused by DisplayValue, either during it or later at the same position;
      // clearing _dataPosition means only the first such later event is skipped.
      if (_change == ChangeOrigine.Data || e.Position == _dataPosition)
      {
        _dataPosition = null;
        return;
      }

      _dataPosition = null;
      // Marks the write as the user's, so the Changed it raises does not make DisplayValue
      // reselect.
      _change = ChangeOrigine.User;

      if (Adapter is CategoryAdapter)
      {
        var category = (Adapter as CategoryAdapter)[e.Position];
        if (null != category)
        {
          // Written through EnumValue, the category field's value, which is the data value
          // object's value when that is a CategoryField.
          EnumValue.Value = category.Code;
        }
        else
        {
          // A null entry at the chosen position clears the value.
          _dataValueObject.DataValue.Clear();
        }
      }
      else if (Adapter is FieldPropertyCategoryAdapter)
      {
        var category = (Adapter as FieldPropertyCategoryAdapter)[e.Position];
        if (null != category)
        {
          (_dataValueObject.DataValue as IEnumerationValue).Value = category.Code;
        }
        else
        {
          _dataValueObject.DataValue.Clear();
        }
      }

      // Marks the control as edited until ClearChanged is called.
      _changed = true;
      _change = ChangeOrigine.None;
    }


    #endregion

    public IEnumerationValue EnumValue
    {
      get
      {
        return (_categoryField.DataValue as IEnumerationValue);
      }
    }

    #region IAmOnBlaiseForm Members

    public IMeasuredControl MeasuredControl
    {
      get
      {
        return _measuredControl;
      }
      set
      {
        // A value that is not a MeasuredControl leaves the field null.
        _measuredControl = null;
        _measuredControl = value as MeasuredControl;
      }
    }

    public void CreateView()
    {
      Helper.CreateView(this._measuredControl);
    }

    public virtual void RefreshView()
    {
      Helper.RefreshView(this._measuredControl);
    }

    #endregion

    #region IHasFontInfo Members

    public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font
    {
      get
      {
        if (_measuredControl.BaseControl is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont)
        {
          return (_measuredControl.BaseControl as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont).Font;
        }
        return null;
      }
    }

    public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont
    {
      get
      {
        if (_measuredControl.BaseControl is  PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasWatermark)
        {
          return  (_measuredControl.BaseControl as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasWatermark).WatermarkFont;
        }
        return null;
      }
    }

    #endregion

    #region ICalculatesTextSize Members

    public SizeF GetTextSize(string s, FontInfo fontInfo)
    {
      SizeF size = AndroidConverter.CalculateTextSize(s, fontInfo);
      // Returns twice the text width and 2.5 times its height, e.g. 40 by 16 becomes 80 by 40.
      return new SizeF((size.Width * 2), (size.Height * 2.5F));
    }

    public bool CalculatesControlDimensions
    {
      get { return false; }
    }

    /// <summary>
    /// Not called: the control is measured by its text size (CalculatesControlDimensions is false).
    /// </summary>
    public SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
    {
      return new SizeF();
    }

    public bool ContainsImages
    {
      get { return false; }
    }

    #endregion

    #region ICalculatesSize Members

    /// <summary>
    /// Fixed sizing hints; none depends on the control's content or font.
    /// </summary>
    public float MinimalNativeWidth
    {
      get
      {
        return 20.0F;
      }
    }

    public float MinimalNativeHeight
    {
      get
      {
        return 20.0F;
      }
    }

    public int DefaultTextLength
    {
      get
      {
        return 10;
      }
    }

    public float AddToCalculatedHeight
    {
      get
      {
        return 15.0F;
      }
    }

    public float AddToCalculatedWidth
    {
      get
      {
        return 30.0F;
      }
    }

    public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
    {
      // Measurement is delegated to ControlMeasurement, passing this control so it can read the
      // hints above.
      return ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
    }

    #endregion

    #region IHasMeasuredControl Members

    public ICalculatesTextSize CalculatesTextSize
    {
      get { return this; }
    }

    public IHasDataField HasDataField
    {
      get { return this; }
    }

    public IHasFontInfo HasFontInfo
    {
      get { return this; }
    }

    public IHasSizeConstraints HasSizeConstraints
    {
      get { return this; }
    }

    public IContainsRichText ContainsRichText
    {
      // Null unless a subclass implements IContainsRichText, as this class does not.
      get { return this as IContainsRichText; }
    }

    #endregion

    #region IHasDataField Members

    public DataField Field
    {
      get
      {
        return _categoryField;
      }
    }

    #endregion

    #region IBlaiseInputControl Members

    public bool Changed
    {
      get
      {
        return _changed;
      }
    }

    public void ClearChanged()
    {
      _changed = false;
    }

    #endregion

    #region IHasGetDataValueObject Members

    public IDataValueObject GetDataValueObject()
    {
      return _dataValueObject;       
    }

    #endregion

    #region IBlaiseInputControl Members

    public PritaNor.Blaise.Layout.RenderInformation.DataKind DataKind
    {
      get
      {
        // Always Field, even for a field-property category value.
        return DataKind.Field;
      }
    }

    #endregion

    #region IBindToDataObject Members

    public IDataObject DataObject
    {
      set
      {
        // Replaces only the category field: the adapter, the data value object and its Changed
        // subscription stay as built, and a value that is not a CategoryField gives null.
        _categoryField = value as CategoryField;
      }
    }

    #endregion

    #region IHasGetDataValueObject Members


    public IHasGetDataValueObject HasGetDataValueObject
    {
      get
      {
        return this;
      }
    }

    #endregion
  }
}
