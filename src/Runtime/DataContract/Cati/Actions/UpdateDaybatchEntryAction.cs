/*
 * Void-response action under the 201606 namespace that targets one daybatch entry by primary key.
 * It carries optional new values for status, time window, group, interviewer, subpriority and dial
 * counts.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class UpdateDaybatchEntryAction : VoidResponseAction201606, IHasGetPrimaryKeyValue
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.UpdateDaybatchEntry; }
        }

        #endregion

        #region Implementation of IHasGetPrimaryKeyValue

        [DataMember]
        public string PrimaryKeyValue { get; set; }

        #endregion

        /// <summary>
        /// FutureStatusCode, Group and Interviewer are strings that may be null; nothing here
        /// checks them.
        /// </summary>
        [DataMember]
        public string FutureStatusCode { get; set; }

        /// <summary>
        /// The time and count members are nullable, so an omitted value stays null instead of
        /// becoming a zero time or a zero count. How null is treated is left to the receiver.
        /// </summary>
        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public DateTime? EndTime { get; set; }

        [DataMember]
        public string Group { get; set; }

        [DataMember]
        public string Interviewer { get; set; }

        [DataMember]
        public int? SubPriority { get; set; }

        [DataMember]
        public int? NrOfDials { get; set; }

        [DataMember]
        public int? NrOfBusyDials { get; set; }

        #region Implementation of IHasGetPrimaryKeyValue

        /// <summary>
        /// Returns the serialized PrimaryKeyValue unchanged for IHasGetPrimaryKeyValue callers.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            return PrimaryKeyValue;
        }

        #endregion
    }
}
