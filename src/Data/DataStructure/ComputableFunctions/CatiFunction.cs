/*
 * Returns the IsCati flag of the check settings as a boolean value. checkSettings must be non-null
 * because it is dereferenced directly.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class CatiFunction : CheckSettingsFunction
	{
		public override IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments)
		{
			return new BoolExpressionValue(checkSettings.IsCati);
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.Cati; }
		}
	}
}
