/*
 * Carries a record count and a string-keyed count table through data-contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Reporting
{
    [DataContract]
    public class DataInfo
    {
        [DataMember]
        public int RecordCount { get; set; }

        /// <summary>
        /// Null until a caller assigns it.
        /// </summary>
        [DataMember]
        public Dictionary<string, int> StatusCount { get; set; }
    }
}
