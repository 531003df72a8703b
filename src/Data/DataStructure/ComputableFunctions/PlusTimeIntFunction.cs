/*
 * Adds the second argument, taken as a number of seconds, to the time in the first. The date part
 * moves with the time, so 23:59:30 plus 60 gives 00:00:30 on the next day.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class PlusTimeIntFunction : ValueFunction
	{
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.PlusTimeInt;
			}
		}

		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			DateTime fieldValue1 = Convert.ToTime(arguments[0]);
			fieldValue1 = fieldValue1.AddSeconds(Convert.ToInt(arguments[1]));
			return new TimeExpressionValue(fieldValue1);
		}
	}
}
