/*
 * Carries one event count and a string-keyed count table through data-contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Reporting
{
    [DataContract]
    public class AuditTrailInfo
    {
        [DataMember]
        public int SessionEventCount { get; set; }

        /// <summary>
        /// Null until a caller assigns it.
        /// </summary>
        [DataMember]
        public Dictionary<string, int> DeviceCount { get; set; }

    }
}
