/*
 * Implements the Cadi check-settings function, which ignores its arguments and answers true
 * exactly when reachability route information comes from the data model definition.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class CadiFunction : CheckSettingsFunction
	{
		/// <summary>
		/// Any other route information source, including the runtime route status, gives false.
		/// </summary>
		public override IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments)
		{
			// No null check on settings here, unlike ActiveLanguageFunction.
			return new BoolExpressionValue(checkSettings.ReachabilityRouteInformationSource == RouteInformationSource.DatamodelDefinition);
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.Cadi; }
		}
	}
}
