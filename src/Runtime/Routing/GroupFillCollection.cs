/*
 * Collects the fills found in the role texts of a group definition, without any substitution of
 * local indexes.
 */
using PritaNor.Blaise.Meta.Runtime;

using Blaise = PritaNor.Blaise;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Shared = PritaNor.Blaise.Shared;
using Routing = PritaNor.Blaise.Runtime.Routing;


namespace PritaNor.Blaise.Runtime.Routing
{
    internal class GroupFillCollection : Routing.RoleTextsFillCollection
    {
        internal GroupFillCollection(IGroupDefinition groupDefinition) : base(groupDefinition.RoleTexts)
        {
        }
    }
}
