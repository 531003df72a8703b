/*
 * Same shape as the other group error texts, bound to the Blaise201603Css namespace and
 * ControlKind201603: the inherited route-items error text plus a serialized GroupReference.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201603Css.BlaiseNamespace)]
    public class GroupErrorText201603 : RouteItemsErrorText201603, IExplicitGroupErrorText
    {
        public override ControlKind201603 Kind { get { return ControlKind201603.GroupErrorText; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
