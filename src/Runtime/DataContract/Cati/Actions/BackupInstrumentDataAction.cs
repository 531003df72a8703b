/*
 * Version-4 void-response request to back up instrument data. Four flags choose which parts are
 * included, and the constructor turns every flag on.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an action thats backs up instrument data to external files.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class BackupInstrumentDataAction : VoidResponseAction201606
    {
        /// <summary>
        /// A caller who builds this and changes nothing asks for all four parts.
        /// DataContractSerializer does not run constructors when reading, so on the receiving side
        /// a flag missing from the message is false, not true.
        /// </summary>
        public BackupInstrumentDataAction()
        {
            this.BackupDaybatch = true;
            this.BackupCaseInfo = true;
            this.BackupDialHistory = true;
            this.BackupEvents = true;
        }

        [DataMember]
        public bool BackupDaybatch { get; set; }

        [DataMember]
        public bool BackupCaseInfo { get; set; }
        
        [DataMember]
        public bool BackupDialHistory { get; set; }

        [DataMember]
        public bool BackupEvents { get; set; }

        /// <summary>
        /// Fixed kind, taken from the type because it is not serialized.
        /// </summary>
        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.BackupInstrumentData;
            }
        }
    }
}
