/*
 * Adds typed behaviour on top of CoreDataValue: each value reports a DataType, takes untyped text
 * through Assign(string) and can report itself out of range. For responses, equality also requires
 * comparable types. Assign(ICoreDataValue) here carries over only special-answer and Empty states,
 * leaving responses to subclasses.
 */
namespace PritaNor.Blaise.Data.DataValues
{
  using System;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Meta.ValueTypes;

  [KnownType(typeof(IntegerValue))]
  [KnownType(typeof(TimeValue))]
  [KnownType(typeof(SetValue))]
  [KnownType(typeof(RealValue))]
  [KnownType(typeof(EnumerationValue))]
  [KnownType(typeof(StringValue))]
  [KnownType(typeof(DateValue))]
  [KnownType(typeof(ClassificationValue))]
  [DataContract]
  public abstract class DataValue : CoreDataValue, IDataValue
  {
    #region Constants (1)

    public const string ValuePropertyName = @"Value";

    #endregion Constants

    #region Constructors (1)

    protected DataValue() {
    }

    #endregion Constructors

    #region Properties (2)

    public abstract DataType DataType { get; }

    public abstract void Assign(string untypedValue);

    public abstract bool IsOutOfRange { get; }

    #endregion Properties

    #region Methods (6)

    #region Public Methods (6)

    public override bool Equals(ICoreDataValue value) {
      var result = base.Equals(value);
      // value is non-null here, because base.Equals returns false for null; the type check applies
      // only to responses.
      if (result && (value.AnswerStatus == AnswerStatus.Response))
        result = this.IsComparable((value as IDataValue).DataType);
      return result;
    }

    public virtual bool IsComparable(DataType otherType) {
      return this.DataType == otherType;
    }

    public static bool IsEmpty(string value) {
      // The word "Empty", in any case, counts the same as empty text.
      return string.IsNullOrEmpty(value) || value.Equals(@"Empty", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A Response source or a null source does nothing here; the overrides in subclasses copy
    /// responses.
    /// </summary>
    public virtual void Assign(ICoreDataValue value) {
      if (value != null)
        if (value.AnswerStatus == AnswerStatus.SpecialAnswer)
          this.SpecialAnswer = value.SpecialAnswer;
        else if (value.AnswerStatus == AnswerStatus.Empty)
          this.AnswerStatus = global::PritaNor.Blaise.Data.DataValues.AnswerStatus.Empty;
    }
    
    /// <summary>
    /// Resets only the status; DataValue&lt;T&gt;.Clear also resets the stored value.
    /// </summary>
    public virtual void Clear() {
      this.AnswerStatus = global::PritaNor.Blaise.Data.DataValues.AnswerStatus.Empty;
    }

    #endregion Public Methods

    #endregion Methods


  }
}
