/*
 * Version-4 void-response request to dial a telephone number for one case. The case is given by
 * its primary key value, with optional extra case-info fields and an interviewer.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class DialNumberAction : VoidResponseAction201606
    {
        /// <summary>
        /// Not marked required, so it arrives as null when the sender leaves it out.
        /// </summary>
        [DataMember]
        public string PrimaryKeyValue { get; set; }

        /// <summary>
        /// Telephone number to dial.
        /// </summary>
        [DataMember]
        public string Number { get; set; }

        /// <summary>
        /// Optional, additional CaseInfo fields.
        /// </summary>
        [DataMember]
        public string[] AdditionalInfo { get; set; }

        /// <summary>
        /// Optional, Interviewer callOut.
        /// </summary>
        [DataMember]
        public string Interviewer { get; set; }

        /// <summary>
        /// Fixed kind, taken from the type because it is not serialized.
        /// </summary>
        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.DialNumber;
            }
        }
    }
}
