/*
 * Builds a date either from a single day count, where 1 is the first day of year 1, or from year,
 * month and day arguments. Values that DateTime does not accept give the erroneous default date
 * instead of an exception.
 */
using System;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class ToDateFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			if (arguments.Count == 1)
			{
				DateTime date = new DateTime(1, 1, 1);
				// A day count below 1 or past the maximum DateTime gives an erroneous date value,
				// as the three-argument path below does.
				try
				{
					// Day n lies n-1 days after the base, so 1 gives the base itself and 32 gives
					// the first of February in year 1.
					date = date.AddDays(Convert.ToInt(arguments[0]) - 1);
				}
				catch
				{
					return ExpressionContext.GetDefaultValue(ExpressionType.Date, ExpressionStatus.Erroneous);
				}
				return new DateExpressionValue(date);
			}
			else
			{
				try
				{
					return new DateExpressionValue(new DateTime(Convert.ToInt(arguments[0]), Convert.ToInt(arguments[1]), Convert.ToInt(arguments[2])));
				}
				catch
				{
					return ExpressionContext.GetDefaultValue(ExpressionType.Date, ExpressionStatus.Erroneous);
				}
			}
		}

		public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID
		{
			get
			{
				return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.ToDate;
			}
		}
	}
}
