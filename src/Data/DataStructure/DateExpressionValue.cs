/*
 * Wraps a DateTime as a Date expression value that converts to a DateValue and is ordered by
 * DateTime comparison.
 */
using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class DateExpressionValue : DataExpressionValue<DateTime>
  {
    public DateExpressionValue(DateTime value) : base(value)
    {
    }

    #region IExpressionValue Members

    public override ExpressionType ExpressionType
    {
      get { return ExpressionType.Date; }
    }

    public override IDataValue ToDataValue()
    {
      return new DataValues.DateValue(Value);
    }

    public override bool Equals(IExpressionValue value)
    {
      // Convert.ToDate also accepts an Integer operand, converted by the decimal ToDate extension,
      // so a date can be compared with an integer; other types throw.
      return Value == Convert.ToDate(value);
    }

    public override bool Less(IDataExpressionValue value)
    {
      return Value < Convert.ToDate(value);
    }

    #endregion
  }
}
