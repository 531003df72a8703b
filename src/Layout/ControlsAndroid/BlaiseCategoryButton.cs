/*
 * A category button that edits the data value behind one category when clicked. For an enumeration
 * value the click selects this category's code and reports the value complete. For a set value it
 * toggles the code within the set's maximum item count and reports complete once the set is full.
 * The base button gets no action handler, so the base class attaches no click handler of its own.
 * GotFocus is raised before ValueComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Security.Shared;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseCategoryButton : BlaiseActionsButton, IBlaiseInputControl, IBindToDataObject
  {
    public event EventHandler GotFocus;    
    public event BlaiseControlRoutedEventHandler ValueComplete;

    private BaseCategory _category = null;

    private IDataValueObject _dataValueObject = null;
    private bool _isProgramChange = false;

    private bool _changed = false;
    private bool _autoEnter = false;

    /// <summary>
    /// category must not be null: its data value object is read and subscribed to at once.
    /// </summary>
    public BlaiseCategoryButton(Context context, BaseCategory category, IBaseControl baseControl) : base(context, null, baseControl)
    {
      _category = category;
      _dataValueObject = category.GetDataValueObject();
      this.Click += BlaiseCategoryButton_Click;
      _dataValueObject.DataValue.Changed += DataValue_Changed;      

      if (baseControl is IHasAutoEnter)
      {
        _autoEnter = ((IHasAutoEnter)baseControl).AutoEnter;
      }

      UpdateUI();
    }

    public IDataValue Value
    {
      get
      {
        if (null != _dataValueObject)
        {
          return _dataValueObject.DataValue;
        }
        return null;
      }
    }

    public bool AutoEnter
    {
      get
      {
        return _autoEnter;
      }
    }

    public int Code
    {
      get
      {
        if (null != _category)
        {
          return _category.Code;
        }
        // -1 when no category is bound, e.g. after DataObject was set to something that is not a
        // Category.
        return -1;
      }
    }

    private void DataValue_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      UpdateUI();
    }

    private void BlaiseCategoryButton_Click(object sender, EventArgs e)
    {
      if (_isProgramChange)
      {
        return;
      }

      bool complete = false;

      if (Value is IEnumerationValue)
      {
        (Value as IEnumerationValue).Value = Code;
        complete = true;
      }
      else if (Value is ISetValue)
      {
        ISetValue setValue = (Value as ISetValue);
        int itemCount = 0;
        itemCount = setValue.Value.Count();
        // max stays -1 unless the data value object is a DataField or FieldProperty; then no code
        // can be added, and removing one always counts as complete because any count is at least
        // -1.
        int max = -1;

        if (null != _dataValueObject && _dataValueObject.DataValue is ISetValue)
        {
          if (_dataValueObject is DataField)
          {
            max = Helper.MaxItemCount((_dataValueObject as DataField).SetType);
          }
          else if (_dataValueObject is FieldProperty)
          {
            max = Helper.MaxItemCount((_dataValueObject as FieldProperty).SetType);
          }
        }

        if (setValue.Contains(Code))
        {
          setValue.Remove(Code);
          _changed = true;
        }
        else
        {
          // Adding is refused at the limit: e.g. with max 3 and three codes chosen, clicking a
          // fourth returns at once, raising neither GotFocus nor ValueComplete.
          if (itemCount < max)
          {
            setValue.Add(Code);
            _changed = true;
          }
          else
          {
            return;
          }
        }
        itemCount = setValue.Value.Count();
        // Complete when the set is full after the toggle: with max 3 and two codes chosen, adding
        // a third gives 3 >= 3.
        complete = itemCount >= max;
      }

      if (null != GotFocus)
      {
        GotFocus(this, EventArgs.Empty);
      }

      if (complete)
      {
        if (null != ValueComplete)
        {
          // Index -1 and the data value object's name identify the field to the listener.
          ValueComplete(this, new BlaiseControlRoutedEventArgs(-1, _dataValueObject.Name, this));
        }
      }
    }

    private void UpdateUI()
    {
      if (_isProgramChange)
      {
        return;
      }

      _isProgramChange = true;
      _isProgramChange = false;
    }

    #region IBlaiseInputControl Members

    public DataField Field
    {
      get
      {
        return _dataValueObject as DataField;
      }
    }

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

    public DataKind DataKind
    {
      get
      {
        // Anything other than a FieldProperty is reported as a Field.
        if (_dataValueObject is DataField)
        {
          return DataKind.Field;
        }
        else if (_dataValueObject is FieldProperty)
        {
          return DataKind.FieldProperty;
        }
        else
        {
          return DataKind.Field;
        }
      }
    }

    #endregion

    #region IBindToDataObject Members

    public IDataObject DataObject
    {
      set
      {
        _category = value as Category;
      }
    }

    #endregion
  }
}
