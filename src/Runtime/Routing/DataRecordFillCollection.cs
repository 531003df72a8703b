/*
 * Collects the fills found in the role texts of a prepared datamodel, without any substitution of
 * local indexes.
 */
using PritaNor.Blaise.Meta.Runtime;

using Blaise = PritaNor.Blaise;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Runtime = PritaNor.Blaise.Runtime;
using Routing = PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class DataRecordFillCollection : Routing.RoleTextsFillCollection
    {
        internal DataRecordFillCollection(IPreparedDatamodel datamodel)
            : base(datamodel.RoleTexts)
        {
        }
    }
}
