/*
 * Involved-fields control that points at a group through a GroupReference201603 and fixes its kind
 * to GroupInvolvedFieldsControl under the Blaise201606Css namespace.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201606Css.BlaiseNamespace)]
    public class GroupInvolvedFieldsControl201606 : BaseInvolvedFieldsControl201606, IGroupInvolvedFieldsControl
    {
        /// <summary>
        /// The Kind cannot be changed.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.GroupInvolvedFieldsControl; }
            // Assignments, including those made during deserialization, are ignored, so the
            // getter's value always wins.
            set { }
        }

        [DataMember]
        public GroupReference201603 Reference { get; set; }
    }
}
