/*
 * Date data value whose every assignment through Value strips the time of day. Assign accepts
 * another Date value, or an Integer value taken as a day count from year 1 through Convert.ToDate;
 * any other response type throws. Untyped text is parsed by Convert.UntypedValueToDate.
 */
namespace PritaNor.Blaise.Data.DataValues {
  using System;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Meta.ValueTypes;

  [DataContract]
  public class DateValue : DataValue<DateTime>, IDateValue {

    #region Constructors (2)

    public DateValue()
      : base() {
    }

    public DateValue(DateTime value)
      : base(value) {
    }

    #endregion Constructors

    #region Properties (2)

    public override DataType DataType {
      get { return DataType.Date; }
    }

    public override DateTime Value {
      get {
        return base.Value;
      }
      set {
        // Also runs from the value constructor; for example, 14:30 on some day is stored as 00:00
        // on that day.
        base.Value = GetTrueDateValue(value);
      }
    }

    #endregion Properties

    #region Methods (6)

    #region Public Methods (3)

    public override void Assign(ICoreDataValue value) {
      if ((value != null) && (value.AnswerStatus == AnswerStatus.Response)) {
        if ((value as IDataValue).DataType == DataType)
          Value = ((value as IDataValue<DateTime>).Value);
        else if ((value as IDataValue).DataType == DataType.Integer)
          Value = Convert.ToDate((value as IDataValue<decimal>).Value);
        else
          throw new System.ArgumentOutOfRangeException("value");
      }
      else
        base.Assign(value);
    }

    public override DateTime ParseUntypedValue(string untypedValue) {
      return Convert.UntypedValueToDate(untypedValue);
    }
    #endregion Public Methods
    #region Protected Methods (2)

    protected override bool HasValue(DateTime newValue) {
      // Exact DateTime equality; values set through Value have already had hours, minutes and
      // seconds cleared.
      return Value == newValue;
    }

    #endregion Protected Methods

    #endregion Methods
    #region Private Methods (2)

    private static bool ContainsTimePart(DateTime value) {
      // Only hours, minutes and seconds are tested.
      return (value.Hour > 0) || (value.Minute > 0) || (value.Second > 0);
    }

    private DateTime GetTrueDateValue(DateTime value) {
      if (ContainsTimePart(value))
        return new DateTime(value.Year, value.Month, value.Day);
      else
        return value;
    }
    #endregion Private Methods
  }
}
