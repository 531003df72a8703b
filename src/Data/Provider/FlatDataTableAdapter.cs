/*
 * Maps one data record to one row of a flat table. CreateStatements builds the select, insert,
 * update and delete statements from the table's columns, plus a select that checks whether a key
 * already exists. Each of these statements gets an equality condition for every primary key
 * column. DetermineUpdateKind runs the existence check to choose between Insert and Update. Update
 * then either inserts a complete row, which it also does whenever versioning is on, or sets the
 * non-key columns and binds the key values to the where clause. Parameter values are appended in
 * the same column order that CreateStatements used, so their positions match the statement
 * parameters.
 */
namespace PritaNor.Blaise.Data.Provider
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using PritaNor.Blaise.Data.DataStructure;
  using PritaNor.Blaise.Data.DataValues;
  using PritaNor.Blaise.Data.DAL;
  using PritaNor.Blaise.Data.Interface;
  using PritaNor.Blaise.Data.SQLParser;
  using PritaNor.Blaise.Data.Shared;
  using Table = PritaNor.Blaise.Data.Interface.Table;
  using Identifier = PritaNor.Blaise.Data.DAL.Identifier;
  using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

  /// <summary>
  /// AdapterClasses Overview:
  /// 
  /// FlatDataTableAdapter 
  /// Meta: This is a flat table, based on the Model metadata.
  /// Table: This is a flat table, based on the Model metadata. It is used by FlatDataTableAdapter.
  /// DataRecord: Contains all fields + values defined for the Model, including blocks if available.
  /// 
  /// This Class:
  /// - Queries the metadata for all columns
  /// - Builds up the SQL statements for selecting, inserting, updating and deleting a record,
  ///   and for checking whether a primary key is already in use.
  /// </summary>
  internal class FlatDataTableAdapter : BaseTableAdapter
  {
    #region Data Members
    /// <summary>
    /// Selects only the primary key columns, filtered by the key; whether it returns any row
    /// decides between insert and update.
    /// </summary>
    private SelectStatementBase _selectKeyIsActiveStatement;
    #endregion Data Members

    #region Construction
    internal FlatDataTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
      : base(blaiseConnection, table, connectionBase)
    {
    }
    #endregion Construction

    #region Methods
    /// <summary>
    /// Constructs internal SQL statements suitable for the available data source.
    /// Gets internal data source specific connection for building up queries
    /// for the internal fields.
    /// </summary>
    protected override void CreateStatements(ConnectionBase connectionBase)
    {
      CommandBuilderBase builder = connectionBase.CommandBuilder;

      _selectStatement = builder.CreateSelect();
      _insertStatement = builder.CreateInsert();
      _deleteStatement = builder.CreateDelete();
      _updateStatement = builder.CreateUpdate();
      _selectKeyIsActiveStatement = builder.CreateSelect();
      
      // Here we build the statements for all the columns in the structure of the table
      // One extra condition is added to the delete statement: to delete only this record
      
      Parameter param = null;
      Identifier ident = null;
      // Every column is selected. Identifier columns get no insert or update value, and FormID,
      // DMKey and GUID are also kept out of the update SET list.
      foreach (Column column in _table.Columns.Values)
      {
        ident = new Identifier(column.Name);
        param = new Parameter(DataRecordHelper.GetDbType(column, _dataRecord));
        this._selectStatement.Select.Add(ident);
        if (!column.IsIdentifierColumn)
        {
          this._insertStatement.Values.Add(ident, param);
          if ((column.ColumnType != ColumnTypeEnum.FormID) && 
              (column.ColumnType != ColumnTypeEnum.DMKey) &&
              (column.ColumnType != ColumnTypeEnum.GUID))
          {
            this._updateStatement.Set.Add(ident, param);
          }
        }
        // Key columns form the existence check's select list.
        if (column.IsPrimaryKeyColumn)
        {
          this._selectKeyIsActiveStatement.Select.Add(ident);
        }
      }
      this._selectStatement.From.Add(_table.FullyQualifiedName);
      this._selectKeyIsActiveStatement.From.Add(_table.FullyQualifiedName);
      this._insertStatement.TableName = _table.FullyQualifiedName;
      this._deleteStatement.TableName = _table.FullyQualifiedName;
      this._updateStatement.TableName = _table.FullyQualifiedName;

      // The key conditions are added to all four statements in key column order; the update branch
      // of Update appends its key values in that same order after the SET values.
      Index pKey = _table.GetPrimaryKey();
      if (pKey != null)
      {
        foreach(Column column in pKey.ColumnList)
        {
          param = new Parameter(DataRecordHelper.GetDbType(column, _dataRecord));
          ConditionEqual condition = new ConditionEqual(column.FullyQualifiedName, param);
          this._selectStatement.Where.And(condition);
          this._selectKeyIsActiveStatement.Where.And(condition);
          this._updateStatement.Where.And(condition);
          this._deleteStatement.Where.And(condition);
        }
      }
    }

    internal BlaiseDataAdapter.UpdateKindEnum DetermineUpdateKind(IEnumerable<IFieldData> pkFields, ConnectionBase connectionBase)
    {
      // Insert is the default, and it becomes Update only when the key is already present in the
      // table.
      BlaiseDataAdapter.UpdateKindEnum updateKind = BlaiseDataAdapter.UpdateKindEnum.Insert;
      if (this.PrimaryKeyIsActive(pkFields, connectionBase))
      {
        updateKind = BlaiseDataAdapter.UpdateKindEnum.Update;
      }
      return updateKind;
    }

    /// <summary>
    /// The key values are taken from pkFields in enumeration order, so that order must match the
    /// primary key column order of the conditions. The key counts as active when the query returns
    /// at least one row.
    /// </summary>
    private bool PrimaryKeyIsActive(IEnumerable<IFieldData> pkFields, ConnectionBase connectionBase)
    {
      List<object> values = new List<object>();
      foreach(IDataField df in pkFields)
      {
        values.Add(DataRecordHelper.GetValue(df, null));
      }
      return connectionBase.ExecuteDataTable(_selectKeyIsActiveStatement, values, true).Rows.Count > 0;
    }

    internal override void Update(
      long dmKey, 
      long formID, 
      IEnumerable<IFieldData> pkFields, 
      System.Guid guid,
      System.DateTime beginstamp,
      System.DateTime oldBeginstamp,
      IDataRecord dataRecord, 
      bool useVersioning,
      BlaiseDataAdapter.UpdateKindEnum updateKind,
      ConnectionBase connectionBase)
    {
      int columnCount = _table.Columns.Count;
      List<object> values = null;
      object value = null;

      // With versioning, a new row is inserted even for an existing key, rather than the stored
      // row being overwritten.
      if ((updateKind == BlaiseDataAdapter.UpdateKindEnum.Insert) || (useVersioning))
      {
        // When FormID is an identifier column, no form id value is sent, matching the insert
        // statement that left identifier columns out; capacity is reduced by one accordingly.
        Column idColumn = _table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);
        if ((idColumn != null) && (idColumn.IsIdentifierColumn))
        {
          values = new List<object>(columnCount - 1);
        }
        else
        {
          values = new List<object>(columnCount);
        }
        foreach (Column column in _table.Columns.Values)
        {
          switch (column.ColumnType)
          {
            case ColumnTypeEnum.DMKey:
              values.Add(dmKey);
              break;
            case ColumnTypeEnum.BeginStamp:
              values.Add(beginstamp);
              break;
            case ColumnTypeEnum.FormID:
              if ((idColumn == null) || (!idColumn.IsIdentifierColumn))
              {
                values.Add(formID);
              }
              break;
            case ColumnTypeEnum.GUID:
              // GUID values that arrive as strings are upper-cased with the invariant culture, so
              // "ab-12" is stored as "AB-12".
              value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
              if (value == null)
              {
                values.Add(System.DBNull.Value);
              }
              else
              {
                if (value is string)
                {
                  values.Add((value as string).ToUpperInvariant());
                }
                else
                {
                  values.Add(value);
                }
              }
              break;
            default:
              value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
              if (value == null)
              {
                values.Add(System.DBNull.Value);
              }
              else
              {
                values.Add(value);
              }
              break;
          }
        }
        connectionBase.ExecuteNonQuery(this.InsertStatement, values, false);
      }
      else
      {
        // The update parameters are the SET values in column order, followed by the key values for
        // the where clause.
        values = new List<object>(columnCount + 1);
        foreach (Column column in _table.Columns.Values)
        {
          switch (column.ColumnType)
          {
            case ColumnTypeEnum.BeginStamp:
              // The new begin stamp goes into SET and the old stamp into the where clause, so the
              // row stored under the old stamp receives the new one.
              values.Add(beginstamp);
              break;
            // DMKey, FormID and GUID are skipped here because CreateStatements left them out of
            // the SET list.
            case ColumnTypeEnum.DMKey:
              // do not add primary keys here, they are in the where-clause
              break;
            case ColumnTypeEnum.FormID:
              // do not add primary keys here, they are in the where-clause
              break;
            case ColumnTypeEnum.GUID:
              // do not handle GUIDS here
              break;
            default:
              value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
              if (value == null)
              {
                values.Add(System.DBNull.Value);
              }
              else
              {
                values.Add(value);
              }
              break;
          }
        }
        // Key values are appended in primary key order to fill the where conditions that follow
        // the SET parameters.
        Index pk = _table.GetPrimaryKey();
        foreach (Column column in pk.ColumnList)
        {
          switch (column.ColumnType)
          {
            case ColumnTypeEnum.DMKey:
              values.Add(dmKey);
              break;
            case ColumnTypeEnum.BeginStamp:
              values.Add(oldBeginstamp);
              break;
            case ColumnTypeEnum.FormID:
              values.Add(formID);
              break;
            case ColumnTypeEnum.GUID:
              // A GUID key is upper-cased the same way as on insert, so it compares equal to the
              // stored value.
              value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
              if (value == null)
              {
                values.Add(System.DBNull.Value);
              }
              else
              {
                if (value is string)
                {
                  values.Add((value as string).ToUpperInvariant());
                }
                else
                {
                  values.Add(value);
                }
              }
              break;
            default:
              value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
              if (value == null)
              {
                values.Add(System.DBNull.Value);
              }
              else
              {
                values.Add(value);
              }
              break;
          }
        }
        // Runs the update with the SET values first and the key values last.
        connectionBase.ExecuteNonQuery(this.UpdateStatement, values, false);
      }
    }
    #endregion Methods
  
  }
}
