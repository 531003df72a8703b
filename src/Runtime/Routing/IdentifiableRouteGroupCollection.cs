using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// Collection Class which stores all groups available in a datablock
    /// </summary>
    internal class IdentifiableRouteGroupCollection : IdentifiableGroupCollection
    {
        internal IdentifiableRouteGroupCollection(DataBlock parentBlock)
            : base(parentBlock)
        {
        }

        protected override Group CreateGroup(IGroupDefinition groupdef)
        {
            // Groups need no parent name or type; only the definition is used.
            return new RouteGroup(groupdef);
        }
    }
}
