/*
 * Draws a whole number from zero up to, but not including, the first argument, using the generator
 * held by the check settings. An argument of 0 yields 0, and a negative one makes Random.Next
 * throw.
 */
using System;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class RandomIntFunction : CheckSettingsFunction
	{
		public override IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments)
		{
			return new IntegerExpressionValue(checkSettings.Random.Next(Convert.ToInt(arguments[0])));
		}

		public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID
		{
			get
			{
				return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.RandomInt;
			}
		}
		internal  static Random _random = new System.Random();
	}
}
