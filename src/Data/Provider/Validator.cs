/*
 * Checks a data interface definition against a set of rules and collects ValidationMessage entries
 * instead of throwing. Validate runs the checks in a fixed order, all appending to one shared
 * list: the connection, the pairing of partition type and data source, the data model file, the
 * tables and columns the partition type requires, and whether those tables and columns exist in
 * the live database schema. The result is true when the list holds no Error-type message, so
 * warnings alone still pass. The static helpers for remote server connections, passwords and
 * bindings can be used without an instance.
 */
#region Using ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Caching;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
#endregion

namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// Class to validate data interfaces.
  /// </summary>
  public class Validator
  {
    /// <summary>
    /// The data interface that every instance check reads. The constructor sets it and nothing
    /// reassigns it. It may be null, and only Validate guards against that.
    /// </summary>
    private DataInterface _dataInterface;

    /// <summary>
    /// Validator constructor.
    /// </summary>
    /// <param name="dataInterface">Data interface which needs validation.</param>
    public Validator(DataInterface dataInterface)
    {
      _dataInterface = dataInterface;
    }

    /// <summary>
    /// Validates the given data partition type.
    /// If a validation message is generated, it is added to the messages list.
    /// </summary>
    /// <param name="dpt">DataPartitionTypeEnum</param>
    /// <param name="ds">DataSourceTypeEnum</param>
    /// <param name="messages">Validation messages</param>
    public void ValidateDataPartitionType(DataPartitionTypeEnum dpt, DataSourceTypeEnum ds, List<ValidationMessage> messages)
    {
      // Two fixed pairings apply: an SQL source allows only Basic, and an SQLServerLink source
      // allows only Alternative1. Every other source accepts any partition type. Example: SQL with
      // TablePerWave adds one Error, while SQLServerLink with Alternative1 adds nothing.
      if ((ds == DataSourceTypeEnum.SQL) && (dpt != DataPartitionTypeEnum.Basic))
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("With data source type {0} is only {1} allowed as data partition type.", ds.ToString(), DataPartitionTypeEnum.Basic.ToString()), null));
      }
      if ((ds == DataSourceTypeEnum.SQLServerLink) && (dpt != DataPartitionTypeEnum.Alternative1))
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("With data source type {0} is only {1} allowed as data partition type.", ds.ToString(), DataPartitionTypeEnum.Alternative1.ToString()), null));
      }
    }

    /// <summary>
    /// Validates a specific data interface.
    /// </summary>
    /// <param name="messages">List of validation messages</param>
    /// <param name="enforceAuthentication">flag indicating username/password must be present</param>
    /// <returns>True if no errors found, false otherwise.</returns>
    public bool Validate(out List<ValidationMessage> messages, bool enforceAuthentication = false)
    {
      // Each call gets a fresh list, so messages never carry over from an earlier validation.
      messages = new List<ValidationMessage>();
      // Without a data interface nothing else can be checked, so this single Error makes the
      // result false.
      if (_dataInterface == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.DataInterface, MessageType.Error, "Data interface has not been assigned", null));
      }
      else
      {
        try
        {
          // The checks run in this order against the same list. If one throws, the rest are
          // skipped, and the catch below records the exception as a single Unknown error while
          // keeping the messages already added. The return values of the individual checks are
          // ignored; only the messages decide the result. CheckDataModel runs with its defaults,
          // so the checksum comparison is not performed from here.
          CheckConnection(messages, false, enforceAuthentication);
          CheckDataPartitionType(messages);
          CheckDataModel(messages);
          CheckTableDefinitions(messages);
          CheckDatabaseObjects(messages);
        }
        catch (Exception ex)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Unknown, MessageType.Error, String.Format("Error while validating data interface: {0}", ex.Message), null));
        }
      }
      // Warnings, such as a missing data interface file, leave the result true.
      return GetResult(messages);
    }

    /// <summary>
    /// Returns true only when the list is non-null and contains no Error message; a null list gives
    /// false. Example: one Warning and no Error yields true, while one Error among ten Warnings
    /// yields false.
    /// </summary>
    private bool GetResult(List<ValidationMessage> messages)
    {
      bool result = false;
      if (messages != null)
      {
        result = ((messages.Count == 0) || (!Contains(messages, MessageType.Error)));
      }
      return result;
    }

    private bool Contains(List<ValidationMessage> messages, MessageType messageType)
    {
      bool result = false;

      if (messages != null)
      {
        // Works for any message type; the first match is enough.
        result = messages.FirstOrDefault(x => x.MessageType == messageType) != null;
      }
      return result;
    }

    /// <summary>
    /// Looks up the first column of the given type in the table, and a missing column is an Error.
    /// For the listed key-like types the column must also be flagged IsPrimaryKeyColumn. So a
    /// BlobName column without that flag adds an error, while types such as Created or Version only
    /// need to exist.
    /// </summary>
    private void CheckColumnPresence(ColumnTypeEnum columnType, Table table, List<ValidationMessage> messages)
    {
      var col = table.GetFirstColumnByType(columnType);
      if (col == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Table {0} does not contain column definition with type {1}.", table.Name, columnType.ToString()), null));
      }
      else if ((col.ColumnType == ColumnTypeEnum.UsageDataDefinition) ||
        (col.ColumnType == ColumnTypeEnum.BlobName) ||
        (col.ColumnType == ColumnTypeEnum.PrimaryKey) ||
        (col.ColumnType == ColumnTypeEnum.Username) ||
        (col.ColumnType == ColumnTypeEnum.MachineName) ||
        (col.ColumnType == ColumnTypeEnum.Primary) ||
        (col.ColumnType == ColumnTypeEnum.SourceBinaryName) ||
        (col.ColumnType == ColumnTypeEnum.CompiledExternalDataModel) ||
        (col.ColumnType == ColumnTypeEnum.RootBlaiseObjectName) ||
        (col.ColumnType == ColumnTypeEnum.SettingName))
      {
        // Only reached when the column exists and has one of the key-like types above.
        if (!col.IsPrimaryKeyColumn)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Column with type {0} of table {1} is not a primary key column.", col.ColumnType.ToString(), table.Name), null));
        }
      }
    }

    /// <summary>
    /// Existence-only check by field name, used for fields of data model keys that are not primary.
    /// </summary>
    private void CheckColumnPresence(string fieldName, Table table, List<ValidationMessage> messages)
    {
      var col = table.GetFirstColumnByFieldName(fieldName);
      if (col == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Table {0} does not contain column definition with field name {1}.", table.Name, fieldName), null));
      }
    }

    /// <summary>
    /// For a primary-key field of the data model, the matching column must exist, be of type Data
    /// and be flagged IsPrimaryKeyColumn.
    /// </summary>
    private void CheckPrimaryKeyColumnPresence(string fieldName, Table table, List<ValidationMessage> messages)
    {
      var col = table.GetFirstColumnByFieldName(fieldName);
      if (col == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Table {0} does not contain column definition for key field {1}.", table.Name, fieldName), null));
      }
      else
      {
        // The type and the flag are checked independently, so one wrong column can add two
        // messages.
        if (col.ColumnType != ColumnTypeEnum.Data)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Primary key column {0} of table {1} has unexpected column type: {2}. Must be Data.", col.Name, table.Name, col.ColumnType.ToString()), null));
        }
        if (!col.IsPrimaryKeyColumn)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Property IsPrimaryKeyColumn of column {0} in table {1} is false. Must be true.", col.Name, table.Name), null));
        }
      }
    }

    /// <summary>
    /// Collects every table of the given type from the data interface, and finding none is an
    /// Error. Each table found gets the column checks for its type and then the index checks in
    /// CheckIndexesAndColumnPresence.
    /// </summary>
    private void CheckTableAndColumnPresence(Table.TableTypeEnum tableType, List<ValidationMessage> messages)
    {
      var tables = _dataInterface.GetTablesByType(tableType);
      if ((tables == null) || (tables.Count == 0))
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, String.Format("Data Interface does not contain table definitions with type {0}.", tableType.ToString()), null));
      }
      else
      {
        foreach (Table tab in tables.Values)
        {
          switch (tableType)
          {
            // Datamodel tables need only the data model key columns and valid field names on their
            // Data columns.
            case Table.TableTypeEnum.Datamodel:
              CheckKeyColumnsPresence(false, tab, messages);
              CheckDataFieldColumnsValidity(tab, messages);
              break;
            // Here and in several cases below, the Version column is required only when the data
            // interface supports versioning.
            case Table.TableTypeEnum.DatamodelVersion:
              CheckKeyColumnsPresence(false, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.UsageDataDefinition, tab, messages);
              CheckDataFieldColumnsValidity(tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              }
              break;
            // Data tables carry the business key plus a fixed set of bookkeeping columns, and each
            // missing one adds its own message.
            case Table.TableTypeEnum.Data:
              CheckKeyColumnsPresence(false, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.UsageDataDefinition, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.ID, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.FormID, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.OriginalFormID, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.OriginalModeApplicationType, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.ModeOfGeneratedInstance, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.Created, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.Modified, tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              }
              break;
            // Audit and Log tables pass true, so the columns of secondary data model keys are
            // required as well.
            case Table.TableTypeEnum.Audit:
              CheckKeyColumnsPresence(true, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.LogTime, tab, messages);
              // The mode columns are required only when the data interface supports modes.
              if (_dataInterface.SupportsModes)
              {
                CheckColumnPresence(ColumnTypeEnum.CaseModes, tab, messages);
                CheckColumnPresence(ColumnTypeEnum.Mode, tab, messages);
              }
              CheckColumnPresence(ColumnTypeEnum.Usage, tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
                CheckColumnPresence(ColumnTypeEnum.DataVersion, tab, messages);
              }
              break;
            case Table.TableTypeEnum.Log:
              CheckKeyColumnsPresence(true, tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              }
              break;
            // UsageLog tables skip the data model key checks. The PrimaryKey column is required
            // only for a generic data interface.
            case Table.TableTypeEnum.UsageLog:
              if (_dataInterface.IsGeneric)
              {
                CheckColumnPresence(ColumnTypeEnum.PrimaryKey, tab, messages);
              }
              CheckColumnPresence(ColumnTypeEnum.Username, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.MachineName, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.Account, tab, messages);
              break;
            // A BackupInfoTable needs only the data model key columns.
            case Table.TableTypeEnum.BackupInfoTable:
              CheckKeyColumnsPresence(false, tab, messages);
              break;
            case Table.TableTypeEnum.BlobTable:
              CheckKeyColumnsPresence(false, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.BlobName, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.BlobCulture, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.BlobType, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.BlobContent, tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              }
              break;
            // Unlike the other types, QnrDllZipTable requires Version and DataVersion
            // unconditionally.
            case Table.TableTypeEnum.QnrDllZipTable:
              CheckColumnPresence(ColumnTypeEnum.PrimaryKey, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.SourceBinaryName, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.CompiledExternalDataModel, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.RootBlaiseObjectName, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.DataVersion, tab, messages);
              break;
            // Created is required here, as it is for Data tables.
            case Table.TableTypeEnum.ChangeSettingsTable:
              CheckKeyColumnsPresence(false, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.SettingName, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.Created, tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              }
              break;
            case Table.TableTypeEnum.SchemaTable:
              CheckKeyColumnsPresence(false, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.SequenceNumber, tab, messages);
              if (_dataInterface.SupportsVersioning)
              {
                CheckColumnPresence(ColumnTypeEnum.Version, tab, messages);
              }
              break;
            // Key tables get no data model key checks, only checks for their own column types.
            case Table.TableTypeEnum.DataKey1Table:
              CheckColumnPresence(ColumnTypeEnum.TrigramKeyID, tab, messages);
              break;
            case Table.TableTypeEnum.DataKey2Table:
              CheckColumnPresence(ColumnTypeEnum.SequenceNumber, tab, messages);
              CheckColumnPresence(ColumnTypeEnum.TrigramKeyValue, tab, messages);
              break;
            // Any other table type gets no column checks here but still reaches the index checks
            // below.
            default:
              break;
          }
          // Runs for every table of the type, after its column checks.
          CheckIndexesAndColumnPresence(tab, messages);
        }
      }
    }

    /// <summary>
    /// Checks only that the table has an index of the given type.
    /// </summary>
    private void CheckIndex(Index.IndexTypeEnum indexType, Table table, List<ValidationMessage> messages)
    {
      var index = table.GetFirstIndexByType(indexType);
      if (index == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, String.Format("Table definition {0} does not Index of type {1}.", table.Name, indexType.ToString()), null));
      }
    }

    private void CheckPrimaryIndexAndColumnPresence(Table table, List<ValidationMessage> messages)
    {
      CheckIndex(Index.IndexTypeEnum.Primary, table, messages);
      var datamodel = _dataInterface.DataModel;
      if (datamodel != null)
      {
        // The key is looked up by the literal name PRIMARY; IndexOf gives -1 when it is absent.
        var idx = datamodel.Keys.IndexOf("PRIMARY");
        if (idx > -1)
        {
          var keyDef = datamodel.Keys[idx];
          CheckKeyColumnsPresence(keyDef, table.GetPrimaryKey(), messages);
        }
        else if (table.TableType == Table.TableTypeEnum.Audit)
        {
          // No primary key defined. Must be an auto generated key
          CheckColumnPresence(ColumnTypeEnum.Primary, table.GetPrimaryKey(), messages);
        }
      }
    }

    /// <summary>
    /// Index version of the table-level type check. Only a Primary-type column also has to be
    /// flagged as a primary key column.
    /// </summary>
    private void CheckColumnPresence(ColumnTypeEnum columnType, Index index, List<ValidationMessage> messages)
    {
      var col = index.GetFirstColumnByType(columnType);
      if (col == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Index {0} does not contain column definition with type {1}.", index.Name, columnType.ToString()), null));
      }
      else if ((col.ColumnType == ColumnTypeEnum.Primary))
      {
        if (!col.IsPrimaryKeyColumn)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Column with type {0} of index {1} is not a primary key column.", col.ColumnType.ToString(), index.Name), null));
        }
      }
    }

    /// <summary>
    /// Check if the specified datamodel key has a column present in the specified index.
    /// </summary>
    /// <param name="keyDef">IKeyDefinition</param>
    /// <param name="index">Index</param>
    /// <param name="messages">List of messages</param>
    private void CheckKeyColumnsPresence(IKeyDefinition keyDef, Index index, List<ValidationMessage> messages)
    {
      // Each key field's name comes from ToString on its name expression. Primary keys get the
      // stricter type and flag check; any other key kind gets only an existence check.
      foreach (var nameExpression in keyDef.Fields)
      {
        string fieldName = nameExpression.ToString();
        if (keyDef.Kind == KeyKind.Primary)
        {
          CheckPrimaryKeyColumnPresence(fieldName, index, messages);
        }
        else
        {
          CheckColumnPresence(fieldName, index, messages);
        }
      }
    }

    /// <summary>
    /// Existence-only check by field name inside an index.
    /// </summary>
    private void CheckColumnPresence(string fieldName, Index index, List<ValidationMessage> messages)
    {
      var col = index.GetFirstColumnByFieldName(fieldName);
      if (col == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Index {0} does not contain column definition with field name {1}.", index.Name, fieldName), null));
      }
    }

    /// <summary>
    /// Has the same outcomes as the table version: a missing column, a wrong column type, or a
    /// column not flagged as primary key, the last two reported independently.
    /// </summary>
    private void CheckPrimaryKeyColumnPresence(string fieldName, Index index, List<ValidationMessage> messages)
    {
      var col = index.GetFirstColumnByFieldName(fieldName);
      if (col == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Index {0} does not contain column definition for key field {1}.", index.Name, fieldName), null));
      }
      else
      {
        if (col.ColumnType != ColumnTypeEnum.Data)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Primary key column {0} of index {1} has unexpected column type: {2}. Must be Data.", col.Name, index.Name, col.ColumnType.ToString()), null));
        }
        if (!col.IsPrimaryKeyColumn)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Property IsPrimaryKeyColumn of column {0} in index {1} is false. Must be true.", col.Name, index.Name), null));
        }
      }
    }

    /// <summary>
    /// True when a data model is loaded and has a key named PRIMARY; a null data model gives false.
    /// </summary>
    private bool DatamodelHasPrimaryKey()
    {
      bool result = false;

      var datamodel = _dataInterface.DataModel;
      if (datamodel != null)
      {
        var idx = datamodel.Keys.IndexOf("PRIMARY");
        result = (idx > -1);
      }

      return result;
    }

    /// <summary>
    /// Which index checks apply depends on the table type. Every type except the six listed must
    /// have a primary index that matches the data model key. When data versioning is used, that
    /// index must also hold a Version column.
    /// </summary>
    private void CheckIndexesAndColumnPresence(Table table, List<ValidationMessage> messages)
    {
      if ((table.TableType != Table.TableTypeEnum.Datamodel) &&
        (table.TableType != Table.TableTypeEnum.UsageLog) &&
        (table.TableType != Table.TableTypeEnum.BackupInfoTable) &&
        (table.TableType != Table.TableTypeEnum.QnrDllZipTable) &&
        (table.TableType != Table.TableTypeEnum.DataKey1Table) &&
        (table.TableType != Table.TableTypeEnum.DataKey2Table))
      {
        CheckPrimaryIndexAndColumnPresence(table, messages);
        // The Version check uses the table's primary key index found in the step above.
        if (_dataInterface.UseDataVersioning)
        {
          CheckColumnPresence(ColumnTypeEnum.Version, table.GetPrimaryKey(), messages);
        }
      }

      switch (table.TableType)
      {
        // Datamodel tables are excluded above, so their primary index is checked only when the
        // data model defines a PRIMARY key.
        case Table.TableTypeEnum.Datamodel:
          if (DatamodelHasPrimaryKey())
          {
            CheckPrimaryIndexAndColumnPresence(table, messages);
          }
          break;
        case Table.TableTypeEnum.DatamodelVersion:
          CheckColumnPresence(ColumnTypeEnum.UsageDataDefinition, table.GetPrimaryKey(), messages);
          break;
        case Table.TableTypeEnum.Data:
          CheckColumnPresence(ColumnTypeEnum.UsageDataDefinition, table.GetPrimaryKey(), messages);
          break;
        case Table.TableTypeEnum.UsageLog:
          // UsageLog is excluded from the common block, so its primary index is required here
          // without comparing it to data model keys.
          CheckIndex(Index.IndexTypeEnum.Primary, table, messages);
          if (_dataInterface.IsGeneric)
          {
            CheckColumnPresence(ColumnTypeEnum.PrimaryKey, table.GetPrimaryKey(), messages);
          }
          CheckColumnPresence(ColumnTypeEnum.Username, table.GetPrimaryKey(), messages);
          CheckColumnPresence(ColumnTypeEnum.MachineName, table.GetPrimaryKey(), messages);
          break;
        case Table.TableTypeEnum.BlobTable:
          CheckColumnPresence(ColumnTypeEnum.BlobName, table.GetPrimaryKey(), messages);
          break;
        case Table.TableTypeEnum.QnrDllZipTable:
          // Uses the table's first index whatever its type. A table with no indexes gets no index
          // messages for this type.
          if (table.Indexes.Count > 0)
          {
            var index = table.Indexes[0];
            CheckColumnPresence(ColumnTypeEnum.PrimaryKey, index, messages);
            CheckColumnPresence(ColumnTypeEnum.SourceBinaryName, index, messages);
            CheckColumnPresence(ColumnTypeEnum.CompiledExternalDataModel, index, messages);
            CheckColumnPresence(ColumnTypeEnum.RootBlaiseObjectName, index, messages);
          }
          break;
        case Table.TableTypeEnum.SchemaTable:
          CheckColumnPresence(ColumnTypeEnum.SequenceNumber, table.GetPrimaryKey(), messages);
          break;
        // The trigram value column is expected in the table's first BackupInfoOrder index.
        case Table.TableTypeEnum.Trigram:
          CheckColumnPresence(ColumnTypeEnum.TrigramKeyID, table.GetPrimaryKey(), messages);
          CheckIndex(Index.IndexTypeEnum.BackupInfoOrder, table, messages);
          CheckColumnPresence(ColumnTypeEnum.TrigramKeyValue, table.GetFirstIndexByType(Index.IndexTypeEnum.BackupInfoOrder), messages);
          break;
        case Table.TableTypeEnum.DataKey2Table:
          CheckIndex(Index.IndexTypeEnum.Primary, table, messages);
          CheckColumnPresence(ColumnTypeEnum.SequenceNumber, table.GetPrimaryKey(), messages);
          break;
        // These types are listed so they explicitly get no type-specific index checks.
        case Table.TableTypeEnum.Audit:
        case Table.TableTypeEnum.Log:
        case Table.TableTypeEnum.BackupInfoTable:
        case Table.TableTypeEnum.ChangeSettingsTable:
        case Table.TableTypeEnum.DataKey1Table:
          //nothing or not known 
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Skipped when no data model is loaded. A data record built from the data model serves as the
    /// lookup, and every Data column's FieldName must resolve to a field in it.
    /// </summary>
    private void CheckDataFieldColumnsValidity(Table table, List<ValidationMessage> messages)
    {
      if (_dataInterface.DataModel != null)
      {
        IDataRecord dataRecord = DataFactory.GetDataRecord(_dataInterface.DataModel);
        foreach (Column col in table.Columns.Values)
        {
          // Because of the second condition, no column of a DatamodelVersion table is checked,
          // even though CheckTableAndColumnPresence calls this method for that type.
          if ((col.ColumnType == ColumnTypeEnum.Data) && (table.TableType != Table.TableTypeEnum.DatamodelVersion))
          {
            CheckDataFieldNameValidity(col.FieldName, dataRecord, col, table, messages);
          }
        }
      }
    }

    /// <summary>
    /// An empty or whitespace name adds one message and still goes on to the lookup, so it can add
    /// a second message from the null result or the exception below.
    /// </summary>
    private void CheckDataFieldNameValidity(string fieldName, IDataRecord dataRecord, Column col, Table table, List<ValidationMessage> messages)
    {
      if (String.IsNullOrWhiteSpace(fieldName))
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Data column {0} of table {1} has empty field name.", col.Name, table.Name), null));
      }
      // A lookup that returns null and one that throws are reported the same way, with the
      // exception text added as details.
      try
      {
        if (dataRecord.GetField(fieldName) == null)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Data column {0} of table {1} has invalid field name: {2}.", col.Name, table.Name, fieldName), null));
        }
      }
      catch (Exception ex)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Data column {0} of table {1} has invalid field name: {2}. Details: {3}", col.Name, table.Name, fieldName, ex.Message), null));
      }
    }

    /// <summary>
    /// Check if the specified datamodel key has a column present in the specified table.
    /// </summary>
    /// <param name="keyDef">IKeyDefinition</param>
    /// <param name="table">Table</param>
    /// <param name="messages">List of messages</param>
    private void CheckKeyColumnsPresence(IKeyDefinition keyDef, Table table, List<ValidationMessage> messages)
    {
      // Table version of the index method above: primary key fields get the type and flag checks,
      // and fields of other key kinds only need a column.
      foreach (var nameExpression in keyDef.Fields)
      {
        string fieldName = nameExpression.ToString();
        if (keyDef.Kind == KeyKind.Primary)
        {
          CheckPrimaryKeyColumnPresence(fieldName, table, messages);
        }
        else
        {
          CheckColumnPresence(fieldName, table, messages);
        }
      }
    }

    /// <summary>
    /// Checks if the physical business columns are present in the specified table.
    /// </summary>
    /// <param name="table">Table</param>
    /// <param name="messages">List of messages</param>
    private void CheckKeyColumnsPresence(bool secondariesAlso, Table table, List<ValidationMessage> messages)
    {
      var datamodel = _dataInterface.DataModel;
      if (datamodel != null)
      {
        var idx = datamodel.Keys.IndexOf("PRIMARY");
        if (idx > -1)
        {
          var keyDef = datamodel.Keys[idx];
          CheckKeyColumnsPresence(keyDef, table, messages);
        }
        else if (_dataInterface.DataPartitionType != DataPartitionTypeEnum.Basic)
        {
          // No primary key defined. Must be an auto generated key
          CheckColumnPresence(ColumnTypeEnum.Primary, table, messages);
          // SequenceNumber is required only for these two table types, in addition to the Primary
          // column.
          if ((table.TableType == Table.TableTypeEnum.Audit) || (table.TableType == Table.TableTypeEnum.BackupInfoTable))
          {
            CheckColumnPresence(ColumnTypeEnum.SequenceNumber, table, messages);
          }
        }
        // Secondary keys are checked in addition to the primary key, not instead of it. Trigram
        // keys are left to CheckTrigramTables.
        if (secondariesAlso)
        {
          foreach (IKeyDefinition keyDef in datamodel.Keys)
          {
            if (keyDef.Kind == KeyKind.Secondary)
            {
              CheckKeyColumnsPresence(keyDef, table, messages);
            }
          }
        }
      }
    }

    /// <summary>
    /// Chooses the required table types from the partition type. Relative data interfaces get no
    /// table checks at all.
    /// </summary>
    private void CheckTableDefinitions(List<ValidationMessage> messages)
    {
      if (!_dataInterface.IsRelative)
      {
        switch (_dataInterface.DataPartitionType)
        {
          // An Undefined partition type is an Error. An unlisted value falls to default, requires
          // no tables and still reaches the trigram checks.
          case DataPartitionTypeEnum.Undefined:
            messages.Add(new ValidationMessage(InvolvedItemType.DataInterface, MessageType.Error, String.Format("Data Interface contains undefined data partition type."), null));
            break;
          case DataPartitionTypeEnum.Basic:
            CheckTableAndColumnPresence(Table.TableTypeEnum.Datamodel, messages);
            break;
          // TablePerWave is the only type that also requires DatamodelVersion tables.
          // BackupInfoTable is required only with data versioning.
          case DataPartitionTypeEnum.TablePerWave:
            CheckTableAndColumnPresence(Table.TableTypeEnum.Audit, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.DatamodelVersion, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.Data, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.BlobTable, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.UsageLog, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.SchemaTable, messages);
            if (_dataInterface.UseDataVersioning)
            {
              CheckTableAndColumnPresence(Table.TableTypeEnum.BackupInfoTable, messages);
            }
            break;
          // The two types share one list of required tables.
          case DataPartitionTypeEnum.TablePerWaveWithShortDataTableNames:
          case DataPartitionTypeEnum.SimpleTableStructure:
            CheckTableAndColumnPresence(Table.TableTypeEnum.Audit, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.Data, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.BlobTable, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.UsageLog, messages);
            CheckTableAndColumnPresence(Table.TableTypeEnum.SchemaTable, messages);
            // Only SimpleTableStructure adds the QnrDllZipTable and Log tables.
            if (_dataInterface.DataPartitionType == DataPartitionTypeEnum.SimpleTableStructure)
            {
              CheckTableAndColumnPresence(Table.TableTypeEnum.QnrDllZipTable, messages);
              CheckTableAndColumnPresence(Table.TableTypeEnum.Log, messages);
            }
            if (_dataInterface.UseDataVersioning)
            {
              CheckTableAndColumnPresence(Table.TableTypeEnum.BackupInfoTable, messages);
            }
            break;
          case DataPartitionTypeEnum.Alternative1:
          case DataPartitionTypeEnum.LinkOut:
            CheckTableAndColumnPresence(Table.TableTypeEnum.Audit, messages);
            // With an SQLServerLink source the SchemaTable is not required.
            if (_dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.SQLServerLink)
            {
              CheckTableAndColumnPresence(Table.TableTypeEnum.SchemaTable, messages);
            }
            if (_dataInterface.DataPartitionType == DataPartitionTypeEnum.LinkOut)
            {
              CheckTableAndColumnPresence(Table.TableTypeEnum.QnrDllZipTable, messages);
              CheckTableAndColumnPresence(Table.TableTypeEnum.Log, messages);
            }
            // LinkOut always requires a BackupInfoTable; Alternative1 requires one only with data
            // versioning.
            if ((_dataInterface.DataPartitionType == DataPartitionTypeEnum.LinkOut) || _dataInterface.UseDataVersioning)
            {
              CheckTableAndColumnPresence(Table.TableTypeEnum.BackupInfoTable, messages);
            }
            break;
          default:
            break;
        }
        // The trigram checks run for every partition type, including Undefined.
        CheckTrigramTables(messages);
      }
    }

    /// <summary>
    /// Runs only for data format Data with a loaded data model. Each key of kind Trigram needs its
    /// own trigram table, and the shared DataKey1Table and DataKey2Table types are checked once.
    /// Example: two trigram keys give two per-key checks but only one pair of DataKey checks, and
    /// no trigram key gives none.
    /// </summary>
    private void CheckTrigramTables(List<ValidationMessage> messages)
    {
      if (_dataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.Data)
      {
        var datamodel = _dataInterface.DataModel;
        if (datamodel != null)
        {
          bool found = false;
          foreach (IKeyDefinition keyDef in datamodel.Keys)
          {
            if (keyDef.Kind == KeyKind.Trigram)
            {
              CheckTrigramTableAndColumnsPresence(keyDef, messages);
              // found stays true for the rest of the loop, so the DataKey checks run on the first
              // trigram key only.
              if (!found)
              {
                CheckTableAndColumnPresence(Table.TableTypeEnum.DataKey1Table, messages);
                CheckTableAndColumnPresence(Table.TableTypeEnum.DataKey2Table, messages);
                found = true;
              }
            }
          }

        }
      }
    }

    /// <summary>
    /// Check if the specified datamodel key has a corresponding trigram table present in the data interface.
    /// </summary>
    /// <param name="keyDef">IKeyDefinition</param>
    /// <param name="messages">List of messages</param>
    private void CheckTrigramTableAndColumnsPresence(IKeyDefinition keyDef, List<ValidationMessage> messages)
    {
      // Finds the trigram table by the key's name and the Trigram object type. It must contain
      // both the key ID and the key value column.
      var table = _dataInterface.GetTableByBlaiseObject(keyDef.Name, Table.BlaiseObjectTypeEnum.Trigram);
      if (table == null)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, String.Format("Data Interface does not contain trigram table definition with type {0} for key {1}.", Table.BlaiseObjectTypeEnum.Trigram.ToString(), keyDef.Name), null));
      }
      else
      {
        CheckColumnPresence(ColumnTypeEnum.TrigramKeyID, table, messages);
        CheckColumnPresence(ColumnTypeEnum.TrigramKeyValue, table, messages);
      }
    }

    /// <summary>
    /// Doubles single quotes so a name can sit inside a quoted DataView RowFilter literal; for
    /// example a'b becomes a''b. Null is returned unchanged.
    /// </summary>
    private static string EscapeFilterValue(string value)
    {
      return (value == null) ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Compares the table definitions with the actual database schema. Relative interfaces are
    /// skipped, having no tables is an Error, and the schema lookup runs only for data format Data.
    /// With returnOnFirstError the method stops at the first missing table or column; otherwise it
    /// reports every missing one.
    /// </summary>
    private bool CheckDatabaseObjects(List<ValidationMessage> messages, bool returnOnFirstError = false)
    {
      bool result = true;

      if (!_dataInterface.IsRelative)
      {
        if (_dataInterface.TableCount == 0)
        {
          result = false;
          messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, String.Format("Data Interface has no tables"), null));
        }
        else if (_dataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.Data)
        {
          // The using block disposes the connection when the schema checks end.
          using (var con = new BlaiseConnection(_dataInterface))
          {
            var conBase = con.GetPooledConnection().ConnectionBase;
            try
            {
              if (conBase != null)
              {
                // Each table must appear in the Tables schema collection, and only then are its
                // columns looked up.
                var dtTables = conBase.GetSchema("Tables");
                if (dtTables != null)
                {
                  var dv = dtTables.DefaultView;
                  foreach (Table table in _dataInterface.GetTables().Values)
                  {
                    // Each RowFilter assignment replaces the previous one, so Count reflects only
                    // the current name. Example: a table named T gives the filter TABLE_NAME='T',
                    // and zero matching rows means the table is missing.
                    dv.RowFilter = string.Format("TABLE_NAME='{0}'", EscapeFilterValue(table.Name));
                    var check = dv.Count;
                    if (check == 0)
                    {
                      result = false;
                      messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, String.Format("Data Interface table {0} does not exist in database.", table.Name), null));
                      // With returnOnFirstError the method returns false at once; otherwise it
                      // moves on to the next table.
                      if (returnOnFirstError)
                      {
                        return result;
                      }
                    }
                    else
                    {
                      // The third restriction entry limits the Columns collection to the current
                      // table.
                      var dtColumns = conBase.GetSchema("Columns", new string[] { String.Empty, String.Empty, table.Name });
                      if (dtColumns != null)
                      {
                        var dvc = dtColumns.DefaultView;
                        foreach (Column col in table.Columns.Values)
                        {
                          // The same reused-filter approach applies to each column name of the
                          // table definition.
                          dvc.RowFilter = string.Format("COLUMN_NAME='{0}'", EscapeFilterValue(col.Name));
                          check = dvc.Count;
                          if (check == 0)
                          {
                            result = false;
                            messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, String.Format("Column {0} does not exist in table {1}.", col.Name, table.Name), null));
                            if (returnOnFirstError)
                            {
                              return result;
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
            catch (Exception)
            {
              // problem obtaining schema
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// The else-if chain runs only the first branch whose condition holds. The branches cover a
    /// missing file name, a missing interface file, an empty connection string, a file-based source
    /// whose data file is missing or cannot be opened, a relative source checked against the
    /// server, and any other source checked by opening. The return value reports whether that
    /// branch passed.
    /// </summary>
    private bool CheckConnection(List<ValidationMessage> messages, bool returnOnFirstError = false, bool enforceAuthentication = false)
    {
      bool result = true;

      if (String.IsNullOrEmpty(_dataInterface.FileName))
      {
        result = false;
        messages.Add(new ValidationMessage(InvolvedItemType.DataInterface, MessageType.Error, "File name is missing", null));
      }
      else if (!System.IO.File.Exists(_dataInterface.FileName))
      {
        result = false;
        // Only a Warning, so a missing data interface file alone does not make Validate return
        // false, and the later checks still run.
        messages.Add(new ValidationMessage(InvolvedItemType.DataInterface, MessageType.Warning, String.Format("Data interface file {0} does not exist", _dataInterface.FileName), null));
      }
      else if (String.IsNullOrEmpty(_dataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD())))
      {
        result = false;
        // The connection string is built with the value from Factory.Util.GetInternalPWD(), and an
        // empty result leaves nothing to connect to.
        messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, "Connection string has not been assigned", null));
      }
      else if (_dataInterface.ConnectionInfo.IsFileBased)
      {
        // The data file path is made rooted before the existence test.
        var dataFileName = _dataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
        if (!System.IO.File.Exists(dataFileName))
        {
          result = false;
          messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Data file {0} does not exist", dataFileName), null));
        }
        else
        {
          result = CheckConnectionByOpening(messages, returnOnFirstError);
        }
      }
      else if (_dataInterface.IsRelative)
      {
        // The relative branch always passes true for returnOnFirstError, whatever the caller asked
        // for, so the remote checks stop at the first failure.
        result = CheckRelativeConnection(messages, true, enforceAuthentication);
      }
      else
      {
        // Non-file, non-relative sources are checked only by opening a connection.
        result = CheckConnectionByOpening(messages, returnOnFirstError);
      }

      return result;
    }

    /// <summary>
    /// Copies each character of pw into a new SecureString. pw must not be null, since ToCharArray
    /// is called on it. The result is not made read-only.
    /// </summary>
    public static SecureString GetPassword(string pw)
    {
      var pwChars = pw.ToCharArray();
      var securePassword = new SecureString();
      foreach (var c in pwChars)
      {
        securePassword.AppendChar(c);
      }
      return securePassword;
    }

    /// <summary>
    /// Checks a remote server in three stages: tokens for the credentials, the instrument's data
    /// model from the cache, and optionally opening an external data file through the data service.
    /// Without returnOnFirstError every stage still runs, and each failure adds its own message.
    /// </summary>
    public static bool CheckRelativeConnection(string binding, string serverName, int port, string userName, string password, string instrumentID, string serverPark, string extFileName,
      List<ValidationMessage> messages, bool returnOnFirstError, bool enforceAuthentication = false)
    {
      BlaiseTokens tokens = null;
      // Tokens are requested when a user name is given or authentication is enforced. With
      // neither, tokens stays null and the external file check below is skipped.
      if (!String.IsNullOrEmpty(userName) | enforceAuthentication)
      {
        try
        {
          tokens = TokenProvider.GetBlaiseTokens(binding, serverName, port, userName, GetPassword(password));
        }
        catch (Exception ex)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Establishing connection to {0} on port {1} failed. {2}", serverName, port, ex.Message), null));
          if (returnOnFirstError)
          {
            return false;
          }
        }
        // An exception also leaves tokens null, so without returnOnFirstError one failed login
        // adds two messages.
        if ((tokens == null) || !tokens.HasAccessToken)
        {
          messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Establishing connection to {0} on port {1} failed. Most likely cause: Invalid username password combination.", serverName, port), null));
          if (returnOnFirstError)
          {
            return false;
          }
        }
      }

      IMetaEntityLoader loader = null;
      // new Guid throws on an instrumentID that is not a GUID string. That exception is caught and
      // reported like a connection failure.
      try
      {
        // first check on registered instrument/datamodel
        loader = CacheContext.CacheInstance.GetDatamodel(new Guid(instrumentID), serverPark, port, binding, serverName);
      }
      catch (Exception ex)
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Establishing connection to {0} on port {1} failed. {2}", serverName, port, ex.Message), null));
        if (returnOnFirstError)
        {
          return false;
        }
      }
      // This is also reached after a caught exception, so without returnOnFirstError that case
      // adds a second message.
      if ((loader == null) || (loader.MetaEntity == null))
      {
        messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Establishing connection to {0} on port {1} failed. Could not find instrument {2}.", serverName, port, instrumentID), null));
        if (returnOnFirstError)
        {
          return false;
        }
      }
      // Opens the external file through the server park data service, using the obtained tokens
      // and the instrument ID.
      if (!String.IsNullOrEmpty(extFileName) && (tokens != null))
      {
        // next if specified check on data extenstion
        IDataService serviceClient = new DataServiceServerParkClientProxy(binding,
          serverName,
          port,
          tokens);
        if (serviceClient != null)
        {
          try
          {
            var response = (DataServiceResponse)serviceClient.ExecuteAction(new OpenExternalAction { DataFileName = extFileName, State = new DataState { InstrumentId = Guid.Parse(instrumentID) } });
            // A response whose result did not succeed and an exception thrown by the call are
            // reported with different messages.
            if (!response.GetResult().IsSucceeded)
            {
              messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Establishing connection to {0} on port {1} failed. Could not find external {2} for instrument {3}.", serverName, port, extFileName, instrumentID), null));
              if (returnOnFirstError)
              {
                return false;
              }
            }
          }
          catch (Exception ex)
          {
            messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, String.Format("Establishing connection to {0} on port {1} failed. Problem with opening external {2} for instrument {3}. {4}", serverName, port, extFileName, instrumentID, ex.Message), null));
            if (returnOnFirstError)
            {
              return false;
            }
          }
        }
      }
      // Counts every message in the list, including ones added before this call, so any earlier
      // entry makes this false. Through CheckConnection the list is still empty on entry, because
      // that is the first check Validate runs.
      return messages.Count == 0;
    }

    /// <summary>
    /// Reads binding, host, port, credentials, instrument, server park and external file name from
    /// the data interface's connection string.
    /// </summary>
    private bool CheckRelativeConnection(List<ValidationMessage> messages, bool returnOnFirstError = false, bool enforceAuthentication = false)
    {
      var sb = new BlaiseConnectionStringBuilder(_dataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD()));
      if (sb != null)
      {
        var binding = sb.Binding;
        var server = sb.Host;
        var port = sb.Port;
        var userName = sb.UserName;
        var password = sb.Password;
        var instrumentID = sb.InstrumentID;
        var serverPark = sb.ServerPark;
        var extFileName = sb.ExternalFileName;
        // Passes the values to the static overload unchanged.
        return CheckRelativeConnection(binding, server, port, userName, password, instrumentID, serverPark, extFileName, messages, returnOnFirstError, enforceAuthentication);
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Opens a connection to the data interface file and disposes it straight away; success only
    /// shows that the open works. Any exception becomes an Error carrying the exception text.
    /// </summary>
    private bool CheckConnectionByOpening(List<ValidationMessage> messages, bool returnOnFirstError = false)
    {
      bool result = true;

      BlaiseConnection con = null;
      try
      {
        con = new BlaiseConnection();
        // The connection string is built from the data interface FileName, not from the rooted
        // data file that CheckConnection tests.
        con.ConnectionString = BlaiseConnectionStringBuilder.CreateConnectionStringForDataFile(_dataInterface.FileName);
        con.Open();
      }
      catch (Exception ex)
      {
        result = false;
        messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, ex.Message, null));
        if (returnOnFirstError)
        {
          return result;
        }
      }
      finally
      {
        // finally also runs on the early return inside the catch, so the connection is disposed on
        // every path.
        if (con != null)
        {
          con.Dispose();
        }
      }
      return result;
    }


    /// <summary>
    /// For non-relative interfaces, the data model file must be named and must exist once rooted.
    /// The checksum comparison between data interface and data model runs only when
    /// checkCompatibility is true. Loading the data model there can throw, which is reported as an
    /// instantiation error.
    /// </summary>
    private bool CheckDataModel(List<ValidationMessage> messages, bool returnOnFirstError = false, bool checkCompatibility = false)
    {
      bool result = true;

      if (!_dataInterface.IsRelative)
      {
        if (String.IsNullOrEmpty(_dataInterface.DataModelFileName))
        {
          result = false;
          messages.Add(new ValidationMessage(InvolvedItemType.DataModel, MessageType.Error, "Datamodel file has not been specified", null));
        }
        else
        {
          var dataModelFile = _dataInterface.GetRootedDataModelFileName();
          if (!System.IO.File.Exists(dataModelFile))
          {
            result = false;
            messages.Add(new ValidationMessage(InvolvedItemType.DataModel, MessageType.Error, String.Format("Datamodel file {0} does not exist", dataModelFile), null));
          }
          else
          {
            // A checksum mismatch and a failure to load the data model are reported as separate
            // Errors.
            if (checkCompatibility)
            {
              try
              {
                var datamodel = _dataInterface.DataModel;
                if (!(_dataInterface.HasIdenticalDataChecksum(datamodel)))
                {
                  result = false;
                  messages.Add(new ValidationMessage(InvolvedItemType.DataModel, MessageType.Error, "Incompatible files. The checksum of the DataInterface and corresponding datamodel do not match.", null));
                  if (returnOnFirstError)
                  {
                    return result;
                  }
                }
              }
              catch (Exception ex)
              {
                result = false;
                messages.Add(new ValidationMessage(InvolvedItemType.DataModel, MessageType.Error, String.Format("Datamodel could not be instantiated. Error {0}", ex.Message), null));
                if (returnOnFirstError)
                {
                  return result;
                }
              }
            }
          }
        }
      }
      return result;
    }
    
    private void CheckDataPartitionType(List<ValidationMessage> messages)
    {
        // Applies the public pairing rule to the interface's own partition type and data source.
        ValidateDataPartitionType(_dataInterface.DataPartitionType, _dataInterface.ConnectionInfo.DataSource, messages);
    }

    /// <summary>
    /// Returns the partition type that passes ValidateDataPartitionType for SQL (Basic) and for
    /// SQLServerLink (Alternative1). Every other source also gets Alternative1.
    /// </summary>
    public DataPartitionTypeEnum GetDefaultDataPartitionType(DataSourceTypeEnum ds)
    {
      DataPartitionTypeEnum result = DataPartitionTypeEnum.Alternative1;

      if (ds == DataSourceTypeEnum.SQL)
      {
        result = DataPartitionTypeEnum.Basic;
      }

      return result;
    }

    /// <summary>
    /// Case-insensitive ordinal comparison: "HTTPS" and "http" are valid, while null, "" and any
    /// other scheme are not.
    /// </summary>
    public static bool BindingIsValid(string binding)
    {
      return (StringComparer.OrdinalIgnoreCase.Equals(binding, "http") || StringComparer.OrdinalIgnoreCase.Equals(binding, "https"));
    }
  }
}
