using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// Collection Class which stores all fields available in a datablock
    /// </summary>
    internal class IdentifiableRouteFieldCollection : IdentifiableFieldCollection
    {
        internal IdentifiableRouteFieldCollection(DataBlock parentBlock)
            : base(parentBlock)
        {
        }

        protected override Field CreateField(IFieldDefinition fielddef)
        {
            // Creation goes through DataFactory so block members get route-aware field types.
            return DataFactory.CreateField(this.ParentName, fielddef);
        }
    }
}
