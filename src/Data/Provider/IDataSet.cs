using System;
using System.Collections.Generic;
using System.Data;

using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;


namespace PritaNor.Blaise.Data.Provider
{

    /// <summary>
    /// Represents the primary data store of the Blaise Data Provider.
    /// </summary>
    public interface IDataSet
    {
        /// <summary>
        /// Occurs when an operation returns a warning or error from the underlying data store.
        /// </summary>
        event ProgressEventHandler OnUpdateProgress;

        /// <summary>
        /// Returns the current access mode.
        /// </summary>
        AccessModeEnum AccessMode { get; }

        /// <summary>
        /// Returns true if the dataset contains any data, false otherwise.
        /// </summary>
        bool ContainsData { get; }

        /// <summary>
        /// Returns the DataInterface object.
        /// </summary>
        DataInterface DataInterface { get; }

        /// <summary>
        /// Returns the Datamodel
        /// </summary>
        IPreparedDatamodel DataModel { get; }

        /// <summary>
        /// Returns the number of records.
        /// </summary>
        /// <remarks>Deleted records are not included.</remarks>
        int RecordCount { get; }

        /// <summary>
        /// True if all values have been loaded
        /// </summary>
        bool IsDataComplete { get; }

        /// <summary>
        /// Removes all data from the object.
        /// </summary>
        void ClearData();

        /// <summary>
        /// Deletes a record from the database.
        /// </summary>
        /// <param name="keyFields">The keyfields to be used to delete the record from the database.</param>
        void DeleteRecord(IEnumerable<IFieldData> keyFields);

        /// <summary>
        /// Deletes a record from the database.
        /// </summary>
        /// <param name="formID">The formID that identifies the record to be deleted from the database.</param>
        void DeleteRecord(int formID);

        /// <summary>
        /// Navigates to a record
        /// </summary>
        /// <param name="navigationType">Specifies where to navigate to</param>
        /// <param name="keyName">Specifies which key should be used to rassemble the order of the records</param>
        /// <param name="keyFields">Specifies the fields to be used to navigate to specific positions </param>
        /// <returns>The DataRow representing the new active record</returns>
        DataRow Navigate(NavigationTypeEnum navigationType, string keyName, IEnumerable<IFieldData> keyFields);

        /// <summary>
        /// Queries the database directly
        /// </summary>
        /// <param name="commandText">The </param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        IQueryResult QueryData(string commandText, IEnumerable<object> parameters);

        /// <summary>
        /// Reads the compressed data from the database
        /// </summary>
        /// <param name="keyFields"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        byte[] ReadCompressedData(IEnumerable<IFieldData> keyFields, string keyName);

        /// <summary>
        /// Reads the compressed data
        /// </summary>
        /// <param name="activeDataRow"></param>
        /// <returns></returns>
        byte[] ReadCompressedData(DataRow activeDataRow);

        /// <summary>
        /// Returns the formID 
        /// </summary>
        /// <param name="activeDataRow"></param>
        /// <returns></returns>
        int ReadFormID(DataRow activeDataRow);

        /// <summary>
        /// Returns a key value pair containing the values of the active record.
        /// </summary>
        /// <param name="keyName">The name of the key.</param>
        /// <param name="activeDataRow"></param>
        /// <returns></returns>
        Dictionary<string, object> ReadKeyValues(string keyName, DataRow activeDataRow);

        /// <summary>
        /// Returns the current active record.
        /// </summary>
        /// <param name="keyFields">Identifies a specific record to be set as active.</param>
        /// <param name="keyName">Determines how to identify a specific record.</param>
        /// <returns></returns>
        IStoredRecord ReadRecord(IEnumerable<IFieldData> keyFields, string keyName);

        /// <summary>
        /// Reads a record from the controlfile
        /// </summary>
        /// <param name="FormID">The formID is used to read a specific record.</param>
        /// <returns>A <see cref="PritaNor.Blaise.Data.Shared.IStoredRecord"/> containing all data from the active record.</returns>
        IStoredRecord ReadRecord(int FormID);

        /// <summary>
        /// Read a record at a specific index.
        /// </summary>
        /// <remarks>The index should be smaller then <see cref="IDataSet.RecordCount"/>.</remarks>
        /// <param name="index">The position of the record to read.</param>
        /// <param name="keyName">The key to use while reading the record</param>
        /// <param name="record">The state of the dataset after to read the specified record</param>
        /// <returns></returns>
        byte[] ReadRecordAtIndex(int index, string keyName, IDataRecord record);

        /// <summary>
        /// Return a result from Data containing all records that have one of the fields (specified in the fieldfilter) containing a value like the search criterion specified in the searchString. 
        /// Only as many records as indicated by maxResults.
        /// Skipping the first StartIndex-1 records.
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="keyName"></param>
        /// <param name="maxResults"></param>
        /// <param name="fieldFilter"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        ISearchResult SearchRecords(string searchString, string keyName, int maxResults, IEnumerable<string> fieldFilter, int? startIndex);

        /// <summary>
        /// Writes compressed data to the database.
        /// </summary>
        /// <param name="data">The raw (compressed) data.</param>
        /// <param name="validationStatus">Flags to determine the validationstatus of the data</param>
        /// <param name="keyFields">Determines the keyfields to be used</param>
        /// <param name="formID">The formID that identifies the record in the database.</param>
        /// <param name="insertOnly">Determines if the <paramref name="data"/> should only be inserted in the database or if it can also be updated.</param>
        /// <param name="dataEntryStatus">Determines if the record was started or finished.</param>  
        /// <param name="activeMode">Specifies in which manner the record was entered ..... </param>
        /// <returns>The formID that was generated while writing compressed data.</returns>
        /// <remarks>If <paramref name="insertOnly"/> is true and a record with the given keyfields/formID already exists in the database, an exception will be thrown.</remarks>
        int WriteCompressedData(byte[] data, ValidationStatus validationStatus, IEnumerable<IFieldData> keyFields, int? formID, bool insertOnly = false, string dataEntryStatus = "", string activeMode = "");

        /// <summary>
        /// Writes a record to the database.
        /// </summary>
        /// <param name="dataRecord">A datarecord that contains the data to be written in the database.</param>
        /// <param name="formID">The formID used to identify the record in the database.</param>
        /// <param name="validationStatus">Flags to determine the validationstatus of the data</param>
        /// <param name="insertOnly">Determines if the <paramref name="dataRecord"/> should only be inserted in the database or if it can also be updated.</param>
        /// <param name="dataEntryStatus">Determines if the record was started or finished.</param>  
        /// <param name="activeMode">Specifies in which manner the record was entered ..... </param>
        /// <returns>The formID that was generated while writing compressed data.</returns>
        int WriteCompressedData(IDataRecord dataRecord, ValidationStatus validationStatus, int? formID, bool insertOnly = false, string dataEntryStatus = "", string activeMode = "");  

        /// <summary>
        /// Writes a record to the database.
        /// </summary>
        /// <param name="record">A <see cref="PritaNor.Blaise.Data.Shared.IStoredRecord"/> that contains the data to be written in the database.</param>
        /// <param name="validationStatus">Flags to determine the validationstatus of the data</param>
        /// <param name="formID">The formID used to identify the record in the database.</param>
        /// <param name="dataEntryStatus">Determines if the record was started or finished.</param>  
        /// <param name="activeMode">Specifies in which manner the record was entered ..... </param> 
        /// <returns>The formID used to identify the record in the database.</returns>
        int WriteRecord(IUpdateRecord record, ValidationStatus validationStatus, int? formID, string dataEntryStatus = "", string activeMode = "");
        
        /// <summary>
        /// Determines whether the dataset is positioned on the last record
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        bool LastRecord(string keyName);

        /// <summary>
        /// Reads a record from the controlfile
        /// </summary>
        /// <param name="keyValues">Defines one key by which to retrieve a specific record.</param>
        /// <param name="keyName">Defines identification method of one specific record.</param>
        /// <param name="dataRecord"></param>
        /// <param name="exact">Indicates if an exact match is required when searching for the record.</param>
        System.Data.DataRow ReadRecord(IExpressionValueCollection keyValues, string keyName, IDataRecord dataRecord, bool exact = true);

        /// <summary>
        /// Positions the dataset on the given key values
        /// </summary>
        /// <param name="keyValues"></param>
        /// <param name="keyName"></param>
        int PositionOnKeyFields(IEnumerable<IFieldData> keyValues, string keyName);

        /// <summary>
        /// Positions the dataset on the fiven formID.
        /// </summary>
        /// <param name="formID"></param>
        int PositionOnFormID(int formID);

        /// <summary>
        /// Returns a record identified by its fieldnames and fieldvalues.
        /// </summary>
        /// <param name="fieldNames">The names of the fields used.</param>
        /// <param name="fieldValues">The values of the fields.</param>
        /// <param name="dataRecord"></param>
        /// <param name="exact">Indicates if an exact match is required when searching for the record.</param>
        System.Data.DataRow ReadRecord(IList<string> fieldNames, IExpressionValueCollection fieldValues, IDataRecord dataRecord, bool exact = true);

        /// <summary>
        /// Returns the formID of the record at a specific index.
        /// </summary>
        /// <remarks>The index should be smaller than <see cref="IDataSet.RecordCount"/>.</remarks>
        /// <param name="index"></param>
        /// <returns></returns>
        int GetFormIDAtIndex(int index);

        /// <summary>
        /// Returns a record identified by its keyfields.
        /// </summary>
        /// <param name="keyValues">The names of the keyfields used.</param>
        /// <param name="keyName"></param>
        /// <param name="dataRecord"></param>
        System.Data.DataRow ReadRecord(IList<string> keyValues, string keyName, IDataRecord dataRecord);
    }

    /// <summary>
    /// Navigates the records in order of the active key. SetKey positions the accessor on given key
    /// values, either as one delimited string or as parallel arrays of field names and values.
    /// ReadNextRecord and ReadPreviousRecord step through the records, and BOF and EOF report when
    /// either end has been reached.
    /// </summary>
    internal interface IDataSetAccessor
    {
        #region Methods

        /// <summary>
        /// Reads the next record.
        /// </summary>
        /// <returns></returns>
        string ReadNextRecord();


        /// <summary>
        /// Reads the previous record.
        /// </summary>
        /// <returns></returns>
        string ReadPreviousRecord();


        /// <summary>
        /// Reads the record.
        /// </summary>
        /// <returns></returns>
        string ReadRecord();


        /// <summary>
        /// Sets the key.
        /// </summary>
        /// <param name="keyValues">The key values.</param>
        /// <param name="format">The format.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <returns></returns>
        bool SetKey(string keyValues, KeyValueFormatEnum format, char delimiter);


        /// <summary>
        /// Sets the key.
        /// </summary>
        /// <param name="fieldNames">The field names.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        bool SetKey(string[] fieldNames, string[] values);
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether this <see cref="IDataSetAccessor"/> is BOF.
        /// </summary>
        /// <value><c>true</c> if BOF; otherwise, <c>false</c>.</value>
        bool BOF { get; }
        /// <summary>
        /// Gets a value indicating whether this <see cref="IDataSetAccessor"/> is EOF.
        /// </summary>
        /// <value><c>true</c> if EOF; otherwise, <c>false</c>.</value>
        bool EOF { get; }
        /// <summary>
        /// Gets the record count.
        /// </summary>
        /// <value>The record count.</value>
        int RecordCount { get; }
        /// <summary>
        /// Gets or sets the active key.
        /// </summary>
        /// <value>The active key.</value>
        string ActiveKey { get; set; }
        #endregion
    }
}
