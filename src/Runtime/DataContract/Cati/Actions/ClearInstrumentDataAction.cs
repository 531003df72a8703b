/*
 * Version-4 void-response request to clear instrument data. Four flags select which parts are
 * cleared, and all start false.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a Clear Instrument Data action.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class ClearInstrumentDataAction : VoidResponseAction201606
    {
        /// <summary>
        /// These assignments match the bool default. A new object and a deserialized one missing a
        /// flag agree: neither clears that part unless the flag is set to true.
        /// </summary>
        public ClearInstrumentDataAction()
        {
            this.ClearDaybatch = false;
            this.ClearCaseInfo = false;
            this.ClearDialHistory = false;
            this.ClearEvents = false;
        }

        [DataMember]
        public bool ClearDaybatch { get; set; }

        [DataMember]
        public bool ClearCaseInfo { get; set; }

        [DataMember]
        public bool ClearDialHistory { get; set; }

        [DataMember]
        public bool ClearEvents { get; set; }

        /// <summary>
        /// Fixed kind, taken from the type because it is not serialized.
        /// </summary>
        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.ClearInstrumentData;
            }
        }
    }
}
