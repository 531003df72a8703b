/*
 * Wraps a classification code string as an expression value that converts to a ClassificationValue
 * and supports equality but not ordering.
 */
using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class ClassificationExpressionValue : DataExpressionValue<string>
  {
    public ClassificationExpressionValue(string value)
      : base(value)
    {
    }

    #region IExpressionValue Members

    public override ExpressionType ExpressionType
    {
      get { return ExpressionType.Classification; }
    }

    public override IDataValue ToDataValue()
    {
      return new DataValues.ClassificationValue(Value);
    }

    public override bool Equals(IExpressionValue value)
    {
      // Only another Classification value is accepted; a String value with the same text makes
      // Convert.ToClassification throw.
      return Value == Convert.ToClassification(value);
    }

    public override bool Less(IDataExpressionValue value)
    {
      // Because LessEqual, Greater and GreaterEqual in DataExpressionValue all call Less first,
      // every ordering comparison on a classification throws.
      throw new NotSupportedException();
    }

#endregion
  }
}
