/*
 * Variable text built over a collection of computed fills. Its role is empty unless a subclass
 * overrides Role.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class VariableText : FillInfoCollection, IVariableText
	{
		#region Construction

		internal VariableText(IComputedFillCollection computedFills) : base(computedFills)
		{
		}

		#endregion

		#region IVariableText Members

		public virtual string Role
		{
			get { return string.Empty; }
		}

		#endregion
	}
}
