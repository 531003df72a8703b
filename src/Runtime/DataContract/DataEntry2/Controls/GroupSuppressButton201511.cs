/*
 * Same shape as the other group suppress buttons, bound to the Blaise201511Css namespace and
 * ControlKind201511: the inherited route-items button plus a serialized GroupReference.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201511Css.BlaiseNamespace)]
    public class GroupSuppressButton201511 : RouteItemsSuppressButton201511, IGroupSuppressButtonExplicit
    {
        public override ControlKind201511 Kind { get { return ControlKind201511.GroupSuppressButton; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
