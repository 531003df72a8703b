/*
 * Enumeration data value stored as an int, optionally checked against an IEnumerationType. It
 * interoperates with Integer values: Assign converts them with Convert.ToInt, IsComparable accepts
 * the Integer type, and CanGetValue reads them for Equals. For example, an enumeration holding 3
 * equals an integer holding 2.6, because 2.6 rounds to 3.
 */
namespace PritaNor.Blaise.Data.DataValues
{
  using System;
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Meta.ValueTypes;

  [DataContract]
  public class EnumerationValue : DataValue<int>, IEnumerationValue {

    #region Constructors (3)

    public EnumerationValue() : base(){
    }

    public EnumerationValue(int value)
      : base(value) {
    }

    public EnumerationValue(IEnumerationType enumerationType)
      : base(enumerationType) {
    }

    #endregion Constructors

    #region Properties (1)

    public override global::PritaNor.Blaise.Meta.ValueTypes.DataType DataType
    {
      get { return DataType.Enumeration; }
    }
    
    #endregion Properties

    #region Methods (5)

    #region Public Methods (2)

    public override void Assign(ICoreDataValue value) {
      if ((value != null) && (value.AnswerStatus == AnswerStatus.Response)) {
        if ((value as IDataValue).DataType == DataType)
          Value = ((value as IDataValue<int>).Value);
        else if ((value as IDataValue).DataType == DataType.Integer)
          Value = Convert.ToInt((value as IDataValue<decimal>).Value);
        else
          throw new System.ArgumentOutOfRangeException("value");
      }
      else
        base.Assign(value);
    }

    public override int ParseUntypedValue(string untypedValue) {
      return Convert.ToEnumeration(untypedValue);
    }

    #endregion Public Methods
    #region Protected Methods (3)

    public override bool IsComparable(DataType otherType) {
      return base.IsComparable(otherType) || (otherType == DataType.Integer);
    }

    protected override bool HasValue(int newValue) {
      return Value == newValue;
    }

    protected override bool CanGetValue(IDataValue dataValue, out int value) {
      if (dataValue.DataType == DataType.Integer) {
        var integerValue = dataValue as IIntegerValue;
        // The range test comes before rounding. An out-of-range integer makes Equals return false
        // instead of throwing.
        if ((new decimal(int.MinValue) <= integerValue.Value) && (integerValue.Value <= new decimal(int.MaxValue))) {
          value = Convert.ToInt(integerValue.Value);
          return true;
        }
        else {
          value = 0;
          return false;
        }
      }
      else
        return base.CanGetValue(dataValue, out value);
    }

    #endregion Protected Methods

    #endregion Methods


  }
}
