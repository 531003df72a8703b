/*
 * Group error text bound to the Blaise201506Css namespace and ControlKind8, adding only a
 * serialized GroupReference to RouteItemsErrorText8.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201506Css.BlaiseNamespace)]
    public class GroupErrorText8 : RouteItemsErrorText8, IExplicitGroupErrorText
    {
        public override ControlKind8 Kind { get { return ControlKind8.GroupErrorText; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
