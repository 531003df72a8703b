/*
 * Returns the number of elements in the set given as the first argument, taken as the length of
 * its converted form, as an integer value.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class CardinalFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new IntegerExpressionValue(Convert.ToSet(arguments[0]).Length);
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.Cardinal; }
		}
	}
}
