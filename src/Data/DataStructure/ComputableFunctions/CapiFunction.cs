/*
 * Implements the Capi check-settings function, which ignores its arguments and answers true
 * exactly when reachability route information comes from the runtime route status.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class CapiFunction : CheckSettingsFunction
	{
		/// <summary>
		/// Any other route information source, including the data model definition, gives false,
		/// and a null settings object throws when its property is read.
		/// </summary>
		public override IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments)
		{
			// True only when the route information source is Capi.
			return new BoolExpressionValue(checkSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus);
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.Capi; }
		}
	}
}
