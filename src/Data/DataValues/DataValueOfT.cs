/*
 * Generic base holding the typed value and an optional IValueType<T> used for range checks.
 * Setting Value marks the value as a Response, and raises a Value change only when an existing
 * response gets content that the subclass's HasValue rejects. Clear and the SpecialAnswer setter
 * reset the stored value to DefaultValue. Assign(string) sends text to Clear, SpecialAnswer or the
 * subclass's ParseUntypedValue.
 */
namespace PritaNor.Blaise.Data.DataValues
{
  using System;

  using System.Runtime.Serialization;

  using PritaNor.Blaise.Meta.ValueTypes;
  using System.Xml.Serialization;

  [KnownType(typeof(StringValue))]
  [KnownType(typeof(IntegerValue))]
  [KnownType(typeof(ClassificationValue))]
  [KnownType(typeof(DateValue))]
  [KnownType(typeof(EnumerationValue))]
  [KnownType(typeof(RealValue))]
  [KnownType(typeof(SetValue))]
  [KnownType(typeof(TimeValue))]
  [DataContract]
  public abstract class DataValue<T> : DataValue, IDataValue<T>
  {
    #region Fields (2)

    /// <summary>
    /// Null unless given to the constructor; while null, IsOutOfRange is always false.
    /// </summary>
    private IValueType<T> _valueType;
    private T _value;

    #endregion Fields

    #region Constructors (3)

    /// <summary>
    /// Chains to the parameterless constructor so the value starts at DefaultValue.
    /// </summary>
    protected DataValue(IValueType<T> valueType)
      : this() {
      this._valueType = valueType;
    }

    protected DataValue(T value) {
      // Goes through the virtual setter, so subclass overrides such as DateValue's time trimming
      // apply, and the status becomes Response.
      this.Value = value;
    }

    protected DataValue() {
      _value = DefaultValue;
    }

    #endregion Constructors

    #region Properties (1)

    /// <summary>
    /// Reads and writes the raw field without a status change or event, for serialization.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public T ValueMember
    {
      get { return _value; }
      set { _value = value; }
    }

    public virtual T Value {
      get { return _value; }
      set {
        // Computed before storing. A first assignment from Empty or SpecialAnswer raises only the
        // AnswerStatus change, not a Value change.
        var changed = (this.AnswerStatus == AnswerStatus.Response) && (!this.HasValue(value));
        _value = value;
        this.SetAnswerStatus(AnswerStatus.Response);
        if (changed)
          this.NotifyChanged(ValuePropertyName);
      }
    }

    #endregion Properties

    #region Methods (11)

    #region Public Methods (5)

    public override bool IsOutOfRange {
      // Only responses are checked against the value type.
      get { return (_valueType != null) && (AnswerStatus == AnswerStatus.Response) && !_valueType.IsValid(Value); }
    }

    public override bool Equals(ICoreDataValue value) {
      var result = base.Equals(value);
      if (result && (value.AnswerStatus == AnswerStatus.Response)) {
        T otherValue;
        // CanGetValue lets subclasses accept other types, such as an Integer value compared with
        // an enumeration.
        result = this.CanGetValue(value as IDataValue, out otherValue);
        return result && this.HasValue(otherValue);
      }
      else
        return result;
    }

    public override void Clear() {
      base.Clear();
      _value = DefaultValue;
    }

    /// <summary>
    /// Empty or "Empty" text clears the value, "DontKnow" or "Refusal" becomes a special answer,
    /// and any other text is parsed; parse errors propagate.
    /// </summary>
    public override void Assign(string untypedValue) {
      if (IsEmpty(untypedValue))
        Clear();
      else if (Convert.IsSpecialAnswer(untypedValue))
        SpecialAnswer = untypedValue;
      else
        Value = ParseUntypedValue(untypedValue);
    }
    #endregion Public Methods

    #region Protected Methods (4)

    protected abstract bool HasValue(T newValue);

    protected virtual bool CanGetValue(IDataValue dataValue, out T value) {
      var newValue = dataValue as IDataValue<T>;
      if (newValue != null) {
        value = newValue.Value;
        return true;
      }
      else {
        value = default(T);
        return false;
      }
    }

    public abstract T ParseUntypedValue(string untypedValue);

    #endregion Public Methods

    public override string SpecialAnswer {
      get { return base.SpecialAnswer; }
      set {
        base.SpecialAnswer = value;
        // Runs after the base setter, so a special answer or cleared text never keeps an old
        // value.
        _value = DefaultValue;
      }
    }
#region Protected Properties (1)

    protected virtual T DefaultValue {
      get { return default(T); }
    }

#endregion Protected Properties

    #endregion Methods





  }


}
