/*
 * Same shape as the other group error texts, bound to the Blaise201511Css namespace and
 * ControlKind201511: the inherited route-items error text plus a serialized GroupReference.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201511Css.BlaiseNamespace)]
    public class GroupErrorText201511 : RouteItemsErrorText201511, IExplicitGroupErrorText
    {
        public override ControlKind201511 Kind { get { return ControlKind201511.GroupErrorText; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
