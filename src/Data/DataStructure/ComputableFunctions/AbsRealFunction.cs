/*
 * Evaluates the AbsReal standard function: it converts the first argument to a real number and
 * returns its absolute value as a new real expression value.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class AbsRealFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new RealExpressionValue(Math.Abs(Convert.ToReal(arguments[0])));
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.AbsReal; }
		}
	}
}
