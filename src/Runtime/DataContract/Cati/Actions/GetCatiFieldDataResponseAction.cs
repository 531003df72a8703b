/*
 * Concrete version-4 field-data request. It adds three include flags to the inherited instrument,
 * server park, primary keys and field names. Its kind is fixed to GetCatiFieldData.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class GetCatiFieldDataResponseAction : CatiFieldDataResponseAction
    {
        /// <summary>
        /// This flag and the two below are false when absent from the message.
        /// </summary>
        [DataMember]
        public bool IncludeSelectFields { get; set; }

        [DataMember]
        public bool IncludeSortFields { get; set; }

        [DataMember]
        public bool IncludeCatiManaFields { get; set; }

        /// <summary>
        /// Fixed kind, taken from the type because it is not serialized.
        /// </summary>
        public override CatiFieldDataResponseActionKind Kind
        {
            get
            {
                return CatiFieldDataResponseActionKind.GetCatiFieldData;
            }
        }
    }
}
