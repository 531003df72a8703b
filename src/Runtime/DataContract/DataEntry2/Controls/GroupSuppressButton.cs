/*
 * Route-items suppress button that adds a serialized GroupReference and reports
 * GroupSuppressButton as its kind, under the Blaise201412Css namespace.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201412Css.BlaiseNamespace)]
    public class GroupSuppressButton : RouteItemsSuppressButton, IGroupSuppressButtonExplicit
    {
        public override ControlKind5 Kind { get { return ControlKind5.GroupSuppressButton; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
