using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataContract.Data
{
    /// <summary>
    /// What every data service response holds: its result and the data state after the action
    /// (with the form id of the record read or written).
    /// </summary>
    public interface IDataServiceResponse : IHasGetResult
    {
        DataState DataState { get; set; }
    }

    /// <summary>
    /// The answer of an action that gives back no more than its result.
    /// </summary>
    public interface IVoidResponse : IDataServiceResponse
    {
    }

    /// <summary>
    /// The answer with one record: its fields, checks and compressed data.
    /// </summary>
    public interface IDataResponse : IDataServiceResponse
    {
        FieldData[] DataFields { get; set; }
        CheckData[] Checks { get; set; }
        byte[] CompressedData { get; set; }
    }

    /// <summary>
    /// A data service response of the first versions, with an ActionResult.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    [KnownType(typeof(VoidResponse))]
    [KnownType(typeof(DataResponse))]
    [KnownType(typeof(DataRecordsResponse))]
    [KnownType(typeof(QueryResponse))]
    [KnownType(typeof(QueryStreamResponse))]
    public abstract class DataServiceResponse : IDataServiceResponse, IHasResult
    {
        [DataMember]
        public ActionResult Result { get; set; }

        [DataMember]
        public DataState DataState { get; set; }

        public IActionResult GetResult()
        {
            return Result;
        }
    }

    /// <summary>
    /// A data service response of 2014/09 and later, with an ActionResult2 that keeps the code.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2014/09")]
    [KnownType(typeof(VoidResponse2))]
    [KnownType(typeof(DataResponse2))]
    [KnownType(typeof(QueryResponse2))]
    public abstract class DataServiceResponse2 : IDataServiceResponse, IHasResult2
    {
        [DataMember]
        public ActionResult2 Result { get; set; }

        [DataMember]
        public DataState DataState { get; set; }

        public IActionResult GetResult()
        {
            return Result;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class VoidResponse : DataServiceResponse, IVoidResponse
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2014/09")]
    public class VoidResponse2 : DataServiceResponse2, IVoidResponse
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class DataResponse : DataServiceResponse, IDataResponse
    {
        [DataMember]
        public FieldData[] DataFields { get; set; }

        [DataMember]
        public CheckData[] Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2014/09")]
    public class DataResponse2 : DataServiceResponse2, IDataResponse
    {
        [DataMember]
        public FieldData[] DataFields { get; set; }

        [DataMember]
        public CheckData[] Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }
    }

    /// <summary>
    /// A page of the records of an external file found by a key: the fields asked, their values
    /// per record, where the page starts and how many records were found.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class DataRecordsResponse : DataServiceResponse
    {
        [DataMember]
        public BasicFieldDefinition[] FieldDefinitions { get; set; }

        [DataMember]
        public DataRow[] DataRows { get; set; }

        [DataMember]
        public int StartIndex { get; set; }

        [DataMember]
        public int ResultCount { get; set; }
    }

    /// <summary>
    /// The result of a query: its columns and rows of answers.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class QueryResponse : DataServiceResponse
    {
        [DataMember]
        public List<ColumnInfo> Columns { get; set; }

        [DataMember]
        public List<DataRow> DataRows { get; set; }
    }

    /// <summary>
    /// The result of a query with typed columns and rows of cells (answers or record streams).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2015/11")]
    public class QueryResponse2 : DataServiceResponse2
    {
        [DataMember]
        public List<ColumnInfo2> Columns { get; set; }

        [DataMember]
        public List<DataRow2> DataRows { get; set; }
    }

    /// <summary>
    /// The records a query found, each as its compressed data, and their form ids when asked.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class QueryStreamResponse : DataServiceResponse
    {
        [DataMember]
        public DataStream[] DataStreams { get; set; }

        [DataMember]
        public int[] FormIDs { get; set; }
    }
}
