using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// Collection Class which stores all checks available in a datablock
    /// </summary>
    internal class IdentifiableRouteCheckCollection : IdentifiableCheckCollection
    {
        internal IdentifiableRouteCheckCollection(DataBlock parentBlock)
            : base(parentBlock)
        {
        }

        /// <summary>
        /// Creates a basecheck
        /// If customized too to create RouteBaseChecks reachability info is maintained as can be used by the datamodel wherein the check is contained.
        /// </summary>
        /// <param name="definition">Definition of the basecheck</param>
        /// <returns>BaseCheck that is add</returns>
        protected internal override BaseCheck  CreateBaseCheck(ICheckDefinition definition)
        {
            // The running BaseCheckCount is passed as the count of preceding base checks, so
            // checks must be created in definition order for the numbering to be consistent.
            return new RouteBaseCheck(this.ParentName, definition, this.BaseCheckCount, this.ParentBlock as RouteDataBlock);
        }

        /// <summary>
        /// Creates a arraycheck
        /// If customized too to create RouteArrayChecks reachability info is maintained as can be used by the datamodel wherein the check is contained.
        /// </summary>
        /// <param name="definition">Definition of the arraycheck</param>
        /// <returns>ArrayCheck that can is created</returns>
        protected internal override ArrayCheck CreateArrayCheck(ICheckDefinition definition)
        {
            // Array checks get the same preceding count, so their items are numbered after the
            // base checks already created.
            return new RouteArrayCheck(this.ParentName, definition, this.BaseCheckCount);
        }
    }
}
