/*
 * Evaluates a two-argument boolean AND. An argument for which HasCorrectValue(arg, false) holds is
 * returned as is, and the first argument is tested first. Otherwise both arguments are converted
 * and combined, and GetMinimum sets the status.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	public class AndFunction : LazyBooleanFunction
	{
		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.And; }
		}

		// Will return the minimum ExpressionStatus of the arguments, 
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			if (HasCorrectValue(arguments[0], false))
			{
				return arguments[0];
			}
			else if (HasCorrectValue(arguments[1], false))	// parser sets this to lazy boolean.
			{
				return arguments[1];
			}
			else
			{
				return new BoolExpressionValue(Convert.ToBoolean(arguments[0]) && Convert.ToBoolean(arguments[1]))
					{ ExpressionStatus = GetMinimum(arguments) };
			}
		}
	}
}
