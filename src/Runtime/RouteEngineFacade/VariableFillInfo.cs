/*
 * Fill info for one computed fill. All behavior comes from FillInfo; this type only adds the
 * IVariableFillInfo contract.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	internal class VariableFillInfo : FillInfo, IVariableFillInfo
	{
		#region Construction

		internal VariableFillInfo(IComputedFill fill) : base(fill)
		{
		}

		#endregion
	}
}
