/*
 * Generic answer holder that keeps a typed inner value made by the value factory and, when
 * checking is on, validates assignments against a value type and an optional list of allowed
 * special answers. Direct setting goes through SetValue, which saves the old value, stores the new
 * one and raises a change notice, while a rejected value raises an out-of-range notice and then
 * throws. The Assign overloads first hand the incoming value to the base class, then run the
 * stored result through SetValue or SetSpecialAnswer so the same checks apply, calling
 * RestoreValue if those throw. Key text comes from the value type's ToKeyValue and is empty unless
 * there is a response.
 */
using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
  public abstract class DataValue<T> : NotifyOutOfRangeDataValue, IDataValue<T>
  {

    private DataValues.DataValue<T> _value;

    private IValueType<T> _valueType;

    private ISpecialAnswerCollection _allowedSpecialAnswers;

    private bool _checkValue;

    /// <summary>
    /// Leaves the value type null and checking off, so SetValue never calls IsValid for such
    /// instances; throws when the factory does not give a DataValue of T for the data type.
    /// </summary>
    internal DataValue(Meta.ValueTypes.DataType dataType)
    {
      _value = ValueFactory.CreateValue(dataType) as DataValues.DataValue<T>;

      if (_value == null)
      {
        throw new ArgumentOutOfRangeException("dataType");
      }
    }

    /// <summary>
    /// Clears a stored special answer that the new collection does not contain; a null collection
    /// accepts any special answer, so nothing is cleared then.
    /// </summary>
    internal override void UpdateAllowedSpecialAnswers(ISpecialAnswerCollection allowedSpecialAnswers)
    {
      _allowedSpecialAnswers = allowedSpecialAnswers;

      if (AnswerStatus == AnswerStatus.SpecialAnswer && _allowedSpecialAnswers != null && _allowedSpecialAnswers.IndexOf(this.SpecialAnswer) < 0)
      {
        Clear();
      }
    }

    /// <summary>
    /// A null allowedSpecialAnswers means SetSpecialAnswer and IsValid accept any special answer
    /// text.
    /// </summary>
    public DataValue(IValueType<T> valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
    {
      if (valueType == null)
      {
        throw new ArgumentNullException("valueType");
      }

      _valueType = valueType;
      _checkValue = checkValue;

      _value = ValueFactory.CreateValue(valueType.DataType) as DataValues.DataValue<T>;
      _allowedSpecialAnswers = allowedSpecialAnswers;
    }

    protected internal IValueType<T> ValueType { get { return _valueType; } }

    protected internal bool CheckValue { get { return _checkValue; } }

    #region IDataValue<T>

    /// <summary>
    /// Wraps the rejected raw value in a fresh factory-made value of the same data type, so the
    /// base notification receives an IDataValue rather than a bare T.
    /// </summary>
    protected void NotifyOutOfRangeValueAssigned(T outOfRangeValue)
    {
      IDataValue<T> dataValue = ValueFactory.CreateValue(this.DataType) as IDataValue<T>;
      dataValue.Value = outOfRangeValue;
      base.NotifyOutOfRangeValueAssigned(dataValue);
    }

    public T Value
    {
      get
      {
        return GetValue();
      }
      set
      {
        SetValue(value, true,true);
      }
    }

    protected internal virtual T GetValue()
    {
      return _value.Value;
    }

    /// <summary>
    /// notifyChange also selects failure handling: with false an invalid value is ignored silently,
    /// with true it raises the out-of-range notice and throws. Assign passes updateOldValue false
    /// because it re-checks a value that the base class has already stored.
    /// </summary>
    protected internal virtual void SetValue(T value, bool notifyChange, bool updateOldValue)
    {
      if (!_checkValue || _valueType.IsValid(value))
      {
        if (updateOldValue)
        {
          SetOldValue();
        }

        _value.Value = value;

        if (notifyChange)
        {
          NotifyValueChangeIfNeeded();
        }
      }
      else if (notifyChange)
      {
        NotifyOutOfRangeValueAssigned(value);
        throw new ArgumentOutOfRangeException("value");
      }
    }
    #endregion

    /// <summary>
    /// Stores the collection's own entry at the matching position rather than the passed string;
    /// rejection follows the same notify-then-throw rule as SetValue, and is silent when
    /// notifyChange is false.
    /// </summary>
    protected internal override void SetSpecialAnswer(string value, bool notifyChange, bool updateOldValue)
    {
      if (_allowedSpecialAnswers != null)
      {
        int pos = _allowedSpecialAnswers.IndexOf(value);

        if (pos >= 0)
        {
          base.SetSpecialAnswer(_allowedSpecialAnswers[pos], notifyChange, updateOldValue);
        }
        else if (notifyChange)
        {
          base.NotifyOutOfRangeValueAssigned(ValueFactory.CreateSpecialAnswerValue(value));
          throw new ArgumentOutOfRangeException("value");
        }
      }
      else
      {
        base.SetSpecialAnswer(value, notifyChange, updateOldValue);
      }
    }

    protected virtual bool HasCorrectDataType(IDataValue dataValue)
    {
      return (dataValue != null && dataValue.DataType == this.DataType);
    }

    /// <summary>
    /// Throws for any value not typed as IDataValue of T; DateValue overrides this to accept
    /// integers.
    /// </summary>
    protected virtual T GetValue(IDataValue value)
    {
      IDataValue<T> typedvalue = value as IDataValue<T>;
      if (typedvalue != null)
      {
        return typedvalue.Value;
      }
      else
      {
        throw new ArgumentOutOfRangeException("value");
      }
    }

    #region ICoreDataValue

    /// <summary>
    /// A response is valid only with a matching data type and, when checking, a value the type
    /// accepts; empty is always valid; a special answer must be in the allowed list when there is
    /// one; null or any other status is invalid.
    /// </summary>
    public override bool IsValid(ICoreDataValue value)
    {
      if (value != null)
      {
        switch (value.AnswerStatus)
        {
          case AnswerStatus.Response:
            IDataValue typedvalue = value as IDataValue;
            if (HasCorrectDataType(typedvalue))
            {
              return (!_checkValue || _valueType.IsValid(GetValue(typedvalue)));
            }
            break;
          case AnswerStatus.Empty:
            return true;
          case AnswerStatus.SpecialAnswer:
            return (_allowedSpecialAnswers == null || _allowedSpecialAnswers.IndexOf(value.SpecialAnswer) >= 0);
        }
      }
      return false;
    }

    /// <summary>
    /// Checks first, so an invalid value leaves this one unchanged and gives false instead of
    /// throwing.
    /// </summary>
    internal override bool TryAssign(ICoreDataValue value)
    {
      bool isvalid = IsValid(value);

      if (isvalid)
      {
        Assign(value);
      }

      return isvalid;
    }

    #endregion

    public static bool IsIntegerValue(IDataValue dataValue)
    {
      return (dataValue != null && dataValue.DataType == Meta.ValueTypes.DataType.Integer);
    }

    public static bool IsRealValue(IDataValue dataValue)
    {
      return (dataValue != null && dataValue.DataType == Meta.ValueTypes.DataType.Real);
    }

    #region INotifyChange

    public override void Assign(ICoreDataValue value)
    {
      if (_checkValue)
      {
        try
        {
          base.Assign(value,false);

          // Re-applies what the base stored through the checking setters, so a value outside the
          // type or the special-answer list throws and reaches the catch below.
          switch (AnswerStatus)
          {
            case AnswerStatus.Response:
              this.SetValue(Value, true, false);
              break;
            case AnswerStatus.SpecialAnswer:
              SetSpecialAnswer(SpecialAnswer, true, false);
              break;
            default:
              NotifyValueChangeIfNeeded();
              break;
          }
        }
        catch (ArgumentOutOfRangeException e)
        {
          RestoreValue();
          base.NotifyOutOfRangeValueAssigned(value);
          throw e;
        }
      }
      else
      {
        base.Assign(value);
      }
    }

    /// <summary>
    /// Text found in the allowed special-answer list is stored as a special answer; any other text
    /// is handed to the base to be read as an ordinary value.
    /// </summary>
    public override void Assign(string untypedValue)
    {
      if (_checkValue)
      {
        try
        {
          if (_allowedSpecialAnswers != null && _allowedSpecialAnswers.IsAllowed(untypedValue))
          {
            base.SetSpecialAnswer(untypedValue, false, true);
          }
          else
          {
            base.Assign(untypedValue, false);
          }

          switch (AnswerStatus)
          {
            case AnswerStatus.Response:
              this.SetValue(Value, true, false);
              break;
            case AnswerStatus.SpecialAnswer:
              SetSpecialAnswer(SpecialAnswer, true, false);
              break;
            default:
              NotifyValueChangeIfNeeded();
              break;
          }
        }
        catch (ArgumentOutOfRangeException e)
        {
          // Captured before RestoreValue replaces it, so the notice reports the rejected value
          // rather than the restored one.
          T outOfRangeValue = Value;
          RestoreValue();
          NotifyOutOfRangeValueAssigned(outOfRangeValue);
          throw e;
        }
      }
      else
      { 
        base.Assign(untypedValue);
      }
    }
    #endregion

    protected internal override IDataValue MemberValue
    {
      get { return _value; }
    }

    internal string ToKeyValue(T value)
    {
      return _valueType.ToKeyValue(value);
    }
    /// <summary>
    /// With padding, formats the current value even when there is no response; without it, KeyValue
    /// returns empty for anything other than a response.
    /// </summary>
    public override string GetKeyValue(bool padToFieldLength = false)
    {
      if (padToFieldLength)
      {
        return ToKeyValue(this.Value);
      }
      else
        return this.KeyValue;
    }
    public override string KeyValue
    {
      get
      {
        if (AnswerStatus == AnswerStatus.Response)
        {
          return ToKeyValue(Value);
        }
        else
        {
          return string.Empty;
        }
      }
    }
  }
}
