/*
 * Wraps an enumeration code as an int expression value that converts to an EnumerationValue and is
 * ordered by code.
 */
using System;

using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class EnumerationExpressionValue : DataExpressionValue<int>
  {
    public EnumerationExpressionValue(int value)
      : base(value)
    {
    }

    #region IExpressionValue Members

    public override ExpressionType ExpressionType
    {
      get { return ExpressionType.Enumeration; }
    }

    public override bool Equals(IExpressionValue value)
    {
      // Convert.ToEnumeration also accepts Integer, so code 2 equals integer 2; integers outside
      // the int range throw.
      return Value == Convert.ToEnumeration(value);
    }

    public override IDataValue ToDataValue()
    {
      return new DataValues.EnumerationValue(Value);
    }

    public override bool Less(IDataExpressionValue value)
    {
      // Orders by the numeric code, so the order of the enumeration follows its codes.
      return Value < Convert.ToEnumeration(value);
    }

    #endregion
  }
}
