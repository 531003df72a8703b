/*
 * Group suppress button bound to the Blaise201506Css namespace and ControlKind8, adding only a
 * serialized GroupReference to RouteItemsSuppressButton8.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201506Css.BlaiseNamespace)]
    public class GroupSuppressButton8 : RouteItemsSuppressButton8, IGroupSuppressButtonExplicit
    {
        public override ControlKind8 Kind { get { return ControlKind8.GroupSuppressButton; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
