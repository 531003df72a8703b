/*
 * Converts the first argument to its classification code and returns that code as a string value.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class ClassToStrFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new StringExpressionValue(Convert.ToClassification(arguments[0]));
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.ClassToStr; }
		}
	}
}
