using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// Searches an external data file by key and returns one page of its records: MaxResults
    /// records from StartIndex on, with only the fields in FieldFilter.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/03")]
    public class ReadExternalRecordsAction : DataRowsResponseAction
    {
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.ReadExternalRecords; }
            set { }
        }

        [DataMember]
        public string DatamodelFileName { get; set; }

        [DataMember]
        public string DataFileName { get; set; }

        [DataMember]
        public KeyValueKey SearchKey { get; set; }

        [DataMember]
        public IEnumerable<string> FieldFilter { get; set; }

        [DataMember]
        public int MaxResults { get; set; }

        [DataMember]
        public int? StartIndex { get; set; }
    }
}
