/*
 * Converts the first argument to a date with Convert.ToDate and wraps that date's Year in an
 * integer expression value, reported under the Year function identifier.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
  internal class YearFunction : ValueFunction
  {
    /// <summary>
    /// Only the first argument is read; any further arguments are ignored.
    /// </summary>
    public override IExpressionValue Evaluate( IExpressionValueCollection arguments )
    {
      // Returns the calendar year of the date argument.
      return new IntegerExpressionValue(Convert.ToDate(arguments[0]).Year);
    }
    #region ComputableFunction Members

    /// <see cref="ComputableFunction.ID"/>
    public override FunctionIdentifier ID
    {
      get { return FunctionIdentifier.Year; }
    }
    #endregion
  }
}
