/*
 * Concrete CATI management action that holds an instrument id, a server park and a summary name.
 * Unlike the abstract response-action bases in this group, it has no Kind property.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati)]
    public class SummaryResponseAction : ICatiManagementAction, ISummaryResponseAction
    {
        #region Implementation of ICatiAction

        [DataMember]
        public Guid MainInstrumentId { get; set; }

        #endregion

        [DataMember]
        public String ServerPark { get; set; }

        /// <summary>
        /// Serialized as a plain string; null is not rejected here.
        /// </summary>
        [DataMember]
        public String SummaryName { get; set; }
    }
}
