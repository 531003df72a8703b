/*
 * Group suppress button for the Blaise201606Css namespace, built on RouteItemsSuppressButton201606
 * with a serialized GroupReference.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201606Css.BlaiseNamespace)]
    public class GroupSuppressButton201606 : RouteItemsSuppressButton201606, IGroupSuppressButton
    {
        /// <summary>
        /// The Kind cannot be changed.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.GroupSuppressButton; }
            // Kind is serialized here, but the empty setter discards any incoming value, so it
            // always reads GroupSuppressButton.
            set { }
        }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
