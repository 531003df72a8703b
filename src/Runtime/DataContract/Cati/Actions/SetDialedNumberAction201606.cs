/*
 * Void-response action under the 201606 namespace that records one dial: call, dial and busy-dial
 * counts, an instrument id, the case's primary key and the number dialed. It only carries data and
 * has no methods of its own.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)] 
    public class SetDialedNumberAction201606 : VoidResponseAction201606, ISetDialedNumberAction
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetDialedNumber; }
        }

        #endregion

        /// <summary>
        /// The three Int32 counts are not range-checked here and deserialize as zero when the
        /// sender omits them.
        /// </summary>
        [DataMember]
        public Int32 CallNumber { get; set; }

        [DataMember]
        public Int32 DialNumber { get; set; }

        [DataMember]
        public Int32 BusyDials { get; set; }

        /// <summary>
        /// Held as a string, not a Guid, and passed on unparsed.
        /// </summary>
        [DataMember]
        public string InstrumentId { get; set; }

        [DataMember]
        public string PrimaryKeyValue { get; set; }

        [DataMember]
        public string DialedNumber { get; set; }
    }
}
