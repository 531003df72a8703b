/*
 * Bundles a report date with the data, session and audit-trail summaries into one serializable
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Reporting
{
    [DataContract]
    public class ReportingInfo
    {
        [DataMember]
        public DateTime ReportDate { get; set; }

        /// <summary>
        /// Each nested summary below is null until a caller assigns it.
        /// </summary>
        [DataMember]
        public DataInfo Data { get; set; }

        [DataMember]
        public SessionInfo Session { get; set; }

        [DataMember]
        public AuditTrailInfo AuditTrail { get; set; }
    }
}
