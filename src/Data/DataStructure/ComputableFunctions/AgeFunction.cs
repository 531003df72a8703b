/*
 * Computes the number of whole years from a date argument to an optional second date argument, or
 * to today when there is none, and never returns less than 0.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class AgeFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			DateTime date1 = Convert.ToDate(arguments[0]);
			DateTime date2 = DateTime.Now;
			if (arguments.Count == 2)
			{
				date2 = Convert.ToDate(arguments[1]);
			}

			int years = date2.Year - date1.Year;
			// Year 4 is a leap year, so 29 February is a valid date here. For example, 2000-03-10
			// to 2010-03-09 gives 10 - 1 = 9.
			if (new DateTime(4, date2.Month, date2.Day) < new DateTime(4, date1.Month, date1.Day)) // compare as if in same leap year
			{
				years--;
			}

			return new IntegerExpressionValue(Math.Max(0, years));
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.Age; }
		}
	}
}
