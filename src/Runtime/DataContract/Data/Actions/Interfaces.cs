using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataContract.Data.Actions
{
    /// <summary>
    /// A request to the data service; the state names the instrument and the record.
    /// </summary>
    public interface IBaseAction
    {
        DataState State { get; set; }
    }

    public interface IHasLockID
    {
        string LockID { get; set; }
    }

    /// <summary>
    /// A lock that ends by itself after this many minutes.
    /// </summary>
    public interface IHasLockTimeout
    {
        int LockTimeout { get; set; }
    }

    public interface IHasKeepLocked
    {
        bool KeepLocked { get; set; }
    }

    /// <summary>
    /// An action on another data file than the instrument's own.
    /// </summary>
    public interface IHasExternalFileName
    {
        string ExternalFileName { get; set; }
    }

    /// <summary>
    /// Whether the records written get new form ids.
    /// </summary>
    public interface IHasRenew
    {
        bool Renew { get; set; }
    }

    public interface IHasActiveMode
    {
        string ActiveMode { get; set; }
    }

    public interface IHasDataEntryStatus
    {
        string DataEntryStatus { get; set; }
    }

    public interface IReadDataAction : IBaseAction
    {
        DataKey DataKey { get; set; }
        DataFormat DataFormat { get; set; }
    }

    /// <summary>
    /// Saves one record: its fields, checks, compressed data and validation status.
    /// </summary>
    public interface ISaveDataAction : IBaseAction
    {
        IEnumerable<FieldData> Fields { get; set; }
        IEnumerable<CheckData> Checks { get; set; }
        byte[] CompressedData { get; set; }
        ValidationStatus ValidationStatus { get; set; }
    }

    public interface ISaveDataAction2 : ISaveDataAction, IHasLockID, IHasKeepLocked
    {
    }

    public interface ISaveMultipleDataAction : IBaseAction
    {
        RecordData[] Records { get; set; }
    }

    public interface IDeleteDataAction : IBaseAction
    {
        DataKey DataKey { get; set; }
    }

    public interface IDeleteAllDataAction : IBaseAction
    {
    }

    /// <summary>
    /// Takes (or with Unlock releases) the lock of one record.
    /// </summary>
    public interface ILockDataAction : IBaseAction, IHasLockID
    {
        DataKey DataKey { get; set; }
        bool Unlock { get; set; }
    }

    /// <summary>
    /// A query by query settings: fields, record filter, order and how many records.
    /// </summary>
    public interface IQuerySettingsResponseAction : IBaseAction
    {
        string DataFileName { get; set; }
        List<string> FieldFilter { get; set; }
        string RecordFilter { get; set; }
        List<string> OrderBy { get; set; }
        int NumberOfRecords { get; set; }
        bool IncludeCollectMode { get; set; }
        bool IncludeDataStream { get; set; }
        bool IncludeFormID { get; set; }
        bool IncludeValidationStatus { get; set; }
    }
}
