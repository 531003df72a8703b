/*
 * Concrete version-3 form-details request. It names an instrument and a case primary key, and four
 * flags choose which case details are returned.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class GetDefaultFormDetailsAction : FormDetailsResponseAction
    {
        /// <summary>
        /// Sent in addition to the inherited MainInstrumentId. The two are separate data members
        /// and can hold different values.
        /// </summary>
        [DataMember]
        public System.Guid InstrumentId { get; set; }

        [DataMember]
        public string PrimaryKey { get; set; }

        /// <summary>
        /// This flag and the three that follow are false when absent from the message.
        /// </summary>
        [DataMember]
        public bool GetDaybatchEntry { get; set; }

        [DataMember]
        public bool GetAppointments { get; set; }

        [DataMember]
        public bool GetCallHistory { get; set; }

        [DataMember]
        public bool GetEventRecords { get; set; }

        /// <summary>
        /// Fixed kind, taken from the type because it is not serialized.
        /// </summary>
        public override FormDetailsResponseActionKind Kind
        {
            get
            {
                return FormDetailsResponseActionKind.GetDefaultFormDetails;
            }
        }
    }
}
