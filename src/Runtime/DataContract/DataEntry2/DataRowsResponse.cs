/*
 * Data contract for a response that returns data rows with the field definitions describing them,
 * a count and an optional start index, built on the shared interview response base.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class DataRowsResponse : InterviewResponse
    {
        [DataMember]
        public BasicFieldDefinition[] FieldDefinitions { get; set; }
        [DataMember]
        public DataRow[] DataRows { get; set; }

        [DataMember]
        public int ResultCount { get; set; }
        /// <summary>
        /// Nullable, so an absent start index stays distinct from zero.
        /// </summary>
        [DataMember]
        public int? StartIndex { get; set; }
    }
}
