/*
 * Returns the weekday of a date as 1 to 7, with Sunday as 1 and Saturday as 7, by adding one to
 * the DayOfWeek numbering, which starts Sunday at 0.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
  internal class WeekDayFunction : ValueFunction
  {
    public override IExpressionValue Evaluate( IExpressionValueCollection arguments )
    {
      return new IntegerExpressionValue((int)Convert.ToDate(arguments[0]).DayOfWeek+1);
    }

    /// <see cref="ComputableFunction.ID"/>
    public override FunctionIdentifier ID
    {
      get { return FunctionIdentifier.WeekDay; }
    }
  }
}
