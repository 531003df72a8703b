/*
 * Returns a real in the range zero inclusive to one exclusive. It comes from NextDouble on the
 * random generator supplied by the check settings and is converted to decimal.
 */
using System;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class RandomRealFunction : CheckSettingsFunction
	{
		public override IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments)
		{
			return new RealExpressionValue(new decimal(checkSettings.Random.NextDouble()));
		}

		public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID
		{
			get
			{
				return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.RandomReal;
			}
		}
	}
}
