/*
 * Evaluates the AbsInt standard function: it converts the first argument to an integer and returns
 * its absolute value as a new integer expression value.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class AbsIntFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new IntegerExpressionValue(Math.Abs(Convert.ToInteger(arguments[0])));
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.AbsInt; }
		}
	}
}
