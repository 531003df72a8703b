/*
 * Wraps a bool as an expression value of type Boolean.
 */
using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class BoolExpressionValue : ExpressionValue<bool>
  {
    public BoolExpressionValue(bool value)
      : base(value)
    {
    }

    #region IExpressionValue Members

    public override ExpressionType ExpressionType
    {
      get { return ExpressionType.Boolean; }
    }

    public override bool Equals(IExpressionValue value)
    {
      // Convert.ToBoolean throws if the other value is null or not Boolean, so comparing with,
      // say, an integer raises an exception instead of returning false.
      return Value == Convert.ToBoolean(value);
      
    }

    #endregion

  }
}
