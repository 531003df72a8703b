/*
 * A list of expressions whose combined status is the worst of its members, found by scanning them
 * in order.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A collection of expressions with a combined expression status.
  /// </summary>
  public class ExpressionCollection : List<IExpression>,  IExpressionCollection
  {
    public ExpressionStatus ExpressionStatus
    {
      get
      {
        // An empty collection reports Correct.
        ExpressionStatus result = ExpressionStatus.Correct;
        foreach (IExpression expression in this)
        {
          // A null entry counts as Erroneous, so the Overflow test below never dereferences null.
          // The scan stops at the first Erroneous or Overflow entry, so [Unknown, Erroneous,
          // Overflow] yields Erroneous.
          if ((expression == null || 
            expression.ExpressionStatus == ExpressionStatus.Erroneous) &&
            result != ExpressionStatus.Overflow)
          {
            result = ExpressionStatus.Erroneous;
            break;
          }
          if (expression.ExpressionStatus == ExpressionStatus.Overflow)
          {
            result = ExpressionStatus.Overflow;
            break;
          }
          // Unknown only lowers a Correct result, and scanning continues because a later Erroneous
          // or Overflow entry still takes over.
          if (result == ExpressionStatus.Correct && expression.ExpressionStatus == ExpressionStatus.Unknown)
          {
            result = ExpressionStatus.Unknown;
          }
        }
        return result;
      }
    }
  }
}
