/*
 * Converts the first argument to an integer code point and returns the string for it.
 * Char.ConvertFromUtf32 throws for surrogate or out-of-range values.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class CharFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new StringExpressionValue(Char.ConvertFromUtf32(Convert.ToInt(arguments[0])));
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.Char; }
		}
	}
}
