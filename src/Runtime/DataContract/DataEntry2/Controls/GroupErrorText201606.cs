/*
 * Group error text for the Blaise201606Css namespace, built on RouteItemsErrorText201606 with a
 * serialized GroupReference.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201606Css.BlaiseNamespace)]
    public class GroupErrorText201606 : RouteItemsErrorText201606, IGroupErrorText
    {
        /// <summary>
        /// The Kind cannot be changed.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.GroupErrorText; }
            // Kind is a data member here, but the empty setter drops whatever a payload holds, so
            // it always reads GroupErrorText.
            set { }
        }

        [DataMember]
        public GroupReference Reference { get; set; }
    }
}
