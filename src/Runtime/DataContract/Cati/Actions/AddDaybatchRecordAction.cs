/*
 * Two versions of the add-daybatch-record request, one for version 3 and one for version 4. They
 * differ only in namespace and void-response base. Both implement IAddDaybatchRecordAction through
 * getter methods that return the properties, so callers can read either version through the
 * interface.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class AddDaybatchRecordAction : VoidResponseAction2, IAddDaybatchRecordAction
    {
        /// <summary>
        /// This is null when the message leaves it out. No DataMember here is marked required.
        /// </summary>
        [DataMember]
        public string PrimaryKeyValue { get; set; }

        /// <summary>
        /// This is false when absent from the message.
        /// </summary>
        [DataMember]
        public bool SuperAppointment { get; set; }

        /// <summary>
        /// The kind is fixed by the type. Since it is not serialized, choosing the class is what
        /// tells the receiver the kind.
        /// </summary>
        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.AddDaybatchRecord;
            }
        }

        /// <summary>
        /// Returns the property unchanged, with no check or copy.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            return this.PrimaryKeyValue;
        }

        public bool GetSuperAppointment()
        {
            return this.SuperAppointment;
        }
    }

    /// <summary>
    /// Same members and kind as the class above, bound to the version-4 namespace and the 201606
    /// base.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class AddDaybatchRecordAction201606 : VoidResponseAction201606, IAddDaybatchRecordAction
    {
        [DataMember]
        public string PrimaryKeyValue { get; set; }

        [DataMember]
        public bool SuperAppointment { get; set; }

        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.AddDaybatchRecord;
            }
        }

        public string GetPrimaryKeyValue()
        {
            return this.PrimaryKeyValue;
        }

        public bool GetSuperAppointment()
        {
            return this.SuperAppointment;
        }
    }
}
