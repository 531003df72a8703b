/*
 * Wraps a DeltaDate (years, months, days) as an expression value that supports equality only, with
 * no ordering or data value conversion.
 */
using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class DeltaDateExpressionValue : ExpressionValue<DeltaDate>
  {
    public DeltaDateExpressionValue(DeltaDate value)
      : base(value)
    {
    }

    #region IExpressionValue Members

    public override ExpressionType ExpressionType
    {
      get { return ExpressionType.DeltaDate; }
    }

    public override bool Equals(IExpressionValue value)
    {
      DeltaDate other = Convert.ToDeltaDate(value);
      // Equal when both hold the same reference, or when both are non-null with matching Years,
      // Months and Days; {1,0,0} and {0,12,0} therefore differ.
      return Value == other ||
        (Value != null && other != null &&
         Value.Years == other.Years && Value.Months == other.Months && Value.Days == other.Days);
    }

    #endregion
  }
}
