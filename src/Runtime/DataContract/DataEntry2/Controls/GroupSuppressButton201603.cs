/*
 * Same shape as the other group suppress buttons, bound to the Blaise201603Css namespace and
 * ControlKind201603: the inherited route-items button plus a serialized GroupReference.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201603Css.BlaiseNamespace)]
    public class GroupSuppressButton201603 : RouteItemsSuppressButton201603, IGroupSuppressButtonExplicit
    {
        public override ControlKind201603 Kind { get { return ControlKind201603.GroupSuppressButton; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
