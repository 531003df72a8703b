/*
 * Route-items error text that adds a serialized GroupReference and reports GroupErrorText as its
 * kind, under the Blaise201412Css namespace.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201412Css.BlaiseNamespace)]
    public class GroupErrorText : RouteItemsErrorText, IExplicitGroupErrorText
    {
        public override ControlKind5 Kind { get { return ControlKind5.GroupErrorText; } }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
