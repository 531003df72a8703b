using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// One record as the data service stores it, compressed.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DataStream
    {
        [DataMember]
        public byte[] CompressedData { get; set; }
    }

    /// <summary>
    /// One record to save: its key fields, checks, compressed data and validation status.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class RecordData
    {
        [DataMember]
        public FieldData[] Fields { get; set; }

        [DataMember]
        public CheckData[] Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public enum DataCellKind
    {
        [EnumMember] DataValueCell,
        [EnumMember] StreamValueCell
    }

    /// <summary>
    /// One value of a query row: an answer or a record's compressed data.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    [KnownType(typeof(DataValueCell))]
    [KnownType(typeof(StreamValueCell))]
    public abstract class DataCell
    {
        public abstract DataCellKind Kind { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class DataValueCell : DataCell
    {
        public override DataCellKind Kind => DataCellKind.DataValueCell;

        [DataMember]
        public BaseAnswerValue Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class StreamValueCell : DataCell
    {
        public override DataCellKind Kind => DataCellKind.StreamValueCell;

        [DataMember]
        public byte[] Value { get; set; }
    }

    /// <summary>
    /// One record of a query in column order, its values in cells (2015/11).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class DataRow2
    {
        [DataMember]
        public List<DataCell> DataValues { get; set; }
    }
}
