/*
 * Wraps a TimeSpan as a DeltaTime expression value that supports equality only.
 */
using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class DeltaTimeExpressionValue : ExpressionValue<TimeSpan>
  {
    public DeltaTimeExpressionValue(TimeSpan value)
      : base(value)
    {
    }

    #region IExpressionValue Members

    public override ExpressionType ExpressionType
    {
      get { return ExpressionType.DeltaTime; }
    }

    public override bool Equals(IExpressionValue value)
    {
      // TimeSpan equality compares ticks; the other value must be DeltaTime, otherwise
      // Convert.ToDeltaTime throws.
      return Value == Convert.ToDeltaTime(value);
    }

    #endregion
  }
}
