using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataContract.Data.Actions
{
    /// <summary>
    /// A data service action of the first versions; its class tells its kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    [KnownType(typeof(SaveDataAction))]
    [KnownType(typeof(DeleteDataAction))]
    [KnownType(typeof(OpenExternalAction))]
    [KnownType(typeof(SaveMultipleDataAction))]
    [KnownType(typeof(ReadDataAction))]
    [KnownType(typeof(ReadExternalAction))]
    [KnownType(typeof(ReadExternalRecordsAction))]
    [KnownType(typeof(QueryAction))]
    [KnownType(typeof(QueryStreamResponseAction))]
    [KnownType(typeof(ReadDataAction2))]
    [KnownType(typeof(SaveDataAction2))]
    [KnownType(typeof(SaveDataAction3))]
    [KnownType(typeof(DeleteDataAction2))]
    [KnownType(typeof(ContinueSessionAction))]
    [KnownType(typeof(EndSessionAction))]
    [KnownType(typeof(QuerySettingsResponseAction))]
    [KnownType(typeof(QuerySettingsResponseAction201606))]
    [KnownType(typeof(ReadDataAction201606))]
    public abstract class BaseAction : IBaseAction
    {
        [DataMember]
        public DataState State { get; set; }
    }

    /// <summary>
    /// An action answered with no more than its result.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public abstract class VoidResponseAction : BaseAction
    {
    }

    /// <summary>
    /// Saves one record.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class SaveDataAction : VoidResponseAction, ISaveDataAction
    {
        [DataMember]
        public IEnumerable<FieldData> Fields { get; set; }

        [DataMember]
        public IEnumerable<CheckData> Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }
    }

    /// <summary>
    /// Deletes the record with the key.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class DeleteDataAction : VoidResponseAction, IDeleteDataAction
    {
        [DataMember]
        public DataKey DataKey { get; set; }
    }

    /// <summary>
    /// Opens an external data file of a datamodel.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class OpenExternalAction : VoidResponseAction
    {
        [DataMember]
        public string DatamodelFileName { get; set; }

        [DataMember]
        public string DataFileName { get; set; }
    }

    /// <summary>
    /// Saves many records in one call (an upload).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class SaveMultipleDataAction : VoidResponseAction, ISaveMultipleDataAction
    {
        [DataMember]
        public RecordData[] Records { get; set; }
    }

    /// <summary>
    /// An action answered with one record, found by its key.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public abstract class DataResponseAction : BaseAction
    {
        [DataMember]
        public DataKey DataKey { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class ReadDataAction : DataResponseAction, IReadDataAction
    {
        [DataMember]
        public DataFormat DataFormat { get; set; }
    }

    /// <summary>
    /// Reads a record of an external data file.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class ReadExternalAction : DataResponseAction
    {
        [DataMember]
        public string DatamodelFileName { get; set; }

        [DataMember]
        public string DataFileName { get; set; }
    }

    /// <summary>
    /// An action answered with a page of records.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public abstract class DataRecordsResponseAction : BaseAction
    {
    }

    /// <summary>
    /// Searches an external data file by key: MaxResults records from StartIndex on, with the fields in FieldFilter.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class ReadExternalRecordsAction : DataRecordsResponseAction
    {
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

    /// <summary>
    /// An action answered with the result of a query.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public abstract class QueryResponseAction : BaseAction
    {
    }

    /// <summary>
    /// A query in the data service's SQL, with its parameters.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class QueryAction : QueryResponseAction
    {
        [DataMember]
        public string CommandText { get; set; }

        [DataMember]
        public IEnumerable<object> Parameters { get; set; }

        [DataMember]
        public string DataFileName { get; set; }
    }

    /// <summary>
    /// A query answered with the compressed records it finds, in the order of a key.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/03")]
    public class QueryStreamResponseAction : QueryResponseAction
    {
        [DataMember]
        public string CommandText { get; set; }

        [DataMember]
        public string KeyName { get; set; }

        [DataMember]
        public IEnumerable<object> Parameters { get; set; }

        [DataMember]
        public bool IncludeFormIDs { get; set; }
    }

    /// <summary>
    /// Reads a record and may lock it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/12")]
    public class ReadDataAction2 : BaseAction, IReadDataAction, IHasLockID
    {
        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        [DataMember]
        public string LockID { get; set; }
    }

    /// <summary>
    /// An action answered with its result that works under a record lock.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/12")]
    public abstract class VoidResponseLockAction : BaseAction, IHasLockID
    {
        [DataMember]
        public string LockID { get; set; }
    }

    /// <summary>
    /// Saves one record under its lock, and may keep the lock.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/12")]
    public class SaveDataAction2 : VoidResponseLockAction, ISaveDataAction2
    {
        [DataMember]
        public IEnumerable<FieldData> Fields { get; set; }

        [DataMember]
        public IEnumerable<CheckData> Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }

        [DataMember]
        public bool KeepLocked { get; set; }
    }

    /// <summary>
    /// SaveDataAction2 with the mode the record was collected in and its data entry status.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2015/11")]
    public class SaveDataAction3 : SaveDataAction2, IHasActiveMode, IHasDataEntryStatus
    {
        [DataMember]
        public string ActiveMode { get; set; }

        [DataMember]
        public string DataEntryStatus { get; set; }
    }

    /// <summary>
    /// Deletes the record with the key under its lock.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/12")]
    public class DeleteDataAction2 : VoidResponseLockAction, IDeleteDataAction
    {
        [DataMember]
        public DataKey DataKey { get; set; }
    }

    /// <summary>
    /// Renews the locks of a lock session for LockTimeOut minutes.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/12")]
    public class ContinueSessionAction : VoidResponseLockAction
    {
        [DataMember]
        public int LockTimeOut { get; set; }
    }

    /// <summary>
    /// Releases the locks of a lock session.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2013/12")]
    public class EndSessionAction : VoidResponseLockAction
    {
    }

    /// <summary>
    /// A query answered with typed columns and rows of cells.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2015/11")]
    public abstract class QueryResponseAction2 : BaseAction
    {
    }

    /// <summary>
    /// A query by settings; NumberOfRecords -1 asks all records.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2015/11")]
    public class QuerySettingsResponseAction : QueryResponseAction2, IQuerySettingsResponseAction
    {
        [DataMember]
        public string DataFileName { get; set; }

        [DataMember]
        public List<string> FieldFilter { get; set; }

        [DataMember]
        public string RecordFilter { get; set; }

        [DataMember]
        public List<string> OrderBy { get; set; }

        [DataMember]
        public int NumberOfRecords { get; set; }

        [DataMember]
        public bool IncludeCollectMode { get; set; }

        [DataMember]
        public bool IncludeDataStream { get; set; }

        [DataMember]
        public bool IncludeFormID { get; set; }

        [DataMember]
        public bool IncludeValidationStatus { get; set; }
    }

    /// <summary>
    /// A query by settings from an offset (-1: none), or the last records.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class QuerySettingsResponseAction201606 : QuerySettingsResponseAction
    {
        [DataMember]
        public int Offset { get; set; }

        [DataMember]
        public bool Last { get; set; }
    }

    /// <summary>
    /// Reads a record and may lock it for LockTimeout minutes.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class ReadDataAction201606 : BaseAction, IReadDataAction, IHasLockID, IHasLockTimeout
    {
        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public int LockTimeout { get; set; }
    }

    /// <summary>
    /// An action of 2016/06 answered with its result; ActionType tells its kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    [KnownType(typeof(SaveDataAction201606))]
    [KnownType(typeof(SaveMultipleDataAction201606))]
    [KnownType(typeof(DeleteDataAction201606))]
    [KnownType(typeof(DeleteAllDataAction201606))]
    [KnownType(typeof(LockDataAction201606))]
    public abstract class VoidResponseAction201606 : IBaseAction
    {
        [DataMember]
        public DataState State { get; set; }

        public abstract ActionType2 ActionType { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class SaveDataAction201606 : VoidResponseAction201606, ISaveDataAction2, IHasActiveMode, IHasDataEntryStatus, IHasExternalFileName
    {
        [DataMember]
        public IEnumerable<FieldData> Fields { get; set; }

        [DataMember]
        public IEnumerable<CheckData> Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public bool KeepLocked { get; set; }

        [DataMember]
        public string ActiveMode { get; set; }

        [DataMember]
        public string DataEntryStatus { get; set; }

        [DataMember]
        public string ExternalFileName { get; set; }

        public override ActionType2 ActionType => ActionType2.SaveData;
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class SaveMultipleDataAction201606 : VoidResponseAction201606, ISaveMultipleDataAction, IHasExternalFileName, IHasRenew
    {
        [DataMember]
        public RecordData[] Records { get; set; }

        [DataMember]
        public string ExternalFileName { get; set; }

        [DataMember]
        public bool Renew { get; set; }

        public override ActionType2 ActionType => ActionType2.SaveMultipleData;
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class DeleteDataAction201606 : VoidResponseAction201606, IDeleteDataAction, IHasLockID, IHasExternalFileName
    {
        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public string ExternalFileName { get; set; }

        public override ActionType2 ActionType => ActionType2.DeleteData;
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class DeleteAllDataAction201606 : VoidResponseAction201606, IDeleteAllDataAction, IHasExternalFileName
    {
        [DataMember]
        public string ExternalFileName { get; set; }

        public override ActionType2 ActionType => ActionType2.DeleteAllData;
    }

    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public class LockDataAction201606 : VoidResponseAction201606, ILockDataAction, IHasLockTimeout
    {
        [DataMember]
        public DataKey DataKey { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public int LockTimeout { get; set; }

        [DataMember]
        public bool Unlock { get; set; }

        public override ActionType2 ActionType => ActionType2.LockData;
    }
}
