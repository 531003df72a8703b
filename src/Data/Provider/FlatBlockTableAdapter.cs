/*
 * Stores the block data of a record in a flat table, one row per name listed in the table's
 * semicolon-separated BlockFieldNames. The row key is the record key plus a BlockField column.
 * AddPrimaryKey leaves the BlockField column out of the delete conditions, so one delete covers
 * every block of the record. Update runs that delete with the old begin stamp, then resolves each
 * listed name. A name equal to the data model name stands for the record's top-level fields; any
 * other name is a block field. The row is filled column by column and inserted only when at least
 * one non-key data column holds a value.
 */
namespace PritaNor.Blaise.Data.Provider
{
  using PritaNor.Blaise.Data.DataStructure;
  using PritaNor.Blaise.Data.DataValues;
  using PritaNor.Blaise.Data.DAL;
  using PritaNor.Blaise.Data.Interface;
  using PritaNor.Blaise.Data.Shared;
  using PritaNor.Blaise.Meta.Runtime;
  using System;
  using System.Collections.Generic;
  using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

  internal class FlatBlockTableAdapter : BaseTableAdapter
  {
    /// <summary>
    /// Cached at construction and compared case-insensitively with each listed block name to find
    /// the entry meaning the whole record.
    /// </summary>
    private string _dataModelName;

    internal FlatBlockTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
      : base(blaiseConnection, table, connectionBase)
    {
      this._dataModelName = this._blaiseConnection.DataModel.Name;
    }
    
    #region Methods    
    protected override void AddPrimaryKey()
    {
      // Here we build up the condition and add this to the statement
      // The delete statement is done a bit different since it does not filter on the block field
      Parameter param = null;
      Index pk = _table.GetPrimaryKey();
      if (pk != null)
      {
        foreach (Column col in pk.ColumnList)
        {
          param = new Parameter(DataRecordHelper.GetDbType(col, _dataRecord));
          ConditionEqual condition = new ConditionEqual(col.FullyQualifiedName, param);
          this._selectStatement.Where.And(condition);
          this._updateStatement.Where.And(condition);
          // Skipping the BlockField column here lets a single delete remove the rows of all blocks
          // belonging to the record.
          if (col.ColumnType != ColumnTypeEnum.BlockField)
          {
            this._deleteStatement.Where.And(condition);
          }
        }
      }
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

      // Step 1. Delete all existing rows for the current record
      
      // We act upon the table per block, so add the primary key to the list now 
      List<Column> pkColumns = _table.GetPrimaryKey().ColumnList;
      // Capacity hint only; the list grows if more values are added.
      values = new List<object>(pkColumns.Count - 1); // -1 because the blockfieldname is the only 'extra' key
      // Values follow primary key column order without the BlockField column, matching the delete
      // conditions added in AddPrimaryKey.
      foreach (Column col in pkColumns)
      {
        switch (col.ColumnType)
        {
          // Add all columns (except blockfieldname) to the list
          case ColumnTypeEnum.BeginStamp:
            // The old begin stamp makes the delete match the rows already stored for the record.
            values.Add(oldBeginstamp);
            break;
          case ColumnTypeEnum.DMKey:
            values.Add(dmKey);
            break;
          case ColumnTypeEnum.FormID:
            values.Add(formID);
            break;
          case ColumnTypeEnum.BlockField:
            break;
          default:
            value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);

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
      // Everything is deleted before reinserting, so a block that now has no data ends up with no
      // row.
      connectionBase.ExecuteNonQuery(this.DeleteStatement, values, false);

      // With no block names configured, Update only deletes.
      if (!string.IsNullOrEmpty(_table.BlockFieldNames))
      {
        // Now parse the blockfieldname collection and write the block data to the table
        string[] blockFieldNames = _table.BlockFieldNames.Split(new char[] { ';' });

        foreach (string blockFieldName in blockFieldNames)
        {
          string blockFieldNameForTable = null;
          IBlockField thisBlockField = null;
          // A name matching the data model name, ignoring case, leaves thisBlockField null and
          // stores the literal "D" in the BlockField column.
          if (string.Compare(blockFieldName, this._dataModelName, true) == 0)
          {
            IFieldCollection fields = dataRecord.Fields;
            blockFieldNameForTable = "D";
          }
          else
          {
            // Any other name is looked up as a block field, and its ID becomes the BlockField
            // column value.
            thisBlockField = dataRecord.GetField(blockFieldName) as IBlockField;
            IFieldCollection fields = thisBlockField.Fields;
            blockFieldNameForTable = thisBlockField.ID;
          }

          // Set only by non-key data columns, so key and block columns alone never cause an
          // insert.
          bool containsData = false;

          values = new List<object>(columnCount);
          foreach (Column column in _table.Columns.Values)
          {
            // Reset for each column so a value found for an earlier column is not reused when no
            // child field matches this one.
            value = null;
            switch (column.ColumnType)
            {
              case ColumnTypeEnum.DMKey:
                values.Add(dmKey);
                break;
              case ColumnTypeEnum.BeginStamp:
                values.Add(beginstamp);
                break;
              case ColumnTypeEnum.FormID:
                values.Add(formID);
                break;
              case ColumnTypeEnum.BlockField:
                values.Add(blockFieldNameForTable);
                break;
              default:
                // Extra key columns are always read from the top-level record, whichever block the
                // row is for.
                if (column.IsPrimaryKeyColumn)
                {
                  // The primary key column should not be queried on BlockFieldName
                  value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                  if (value == null)
                  {
                    values.Add(System.DBNull.Value);
                  }
                  else
                  {
                    values.Add(value);
                  }
                }
                else
                {
                  // For the whole-record row, the column's field is looked up directly on the
                  // record.
                  if (thisBlockField == null)
                  {
                    value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                  }
                  else
                  {
                    // Searches the block's DataField children by LocalName, ignoring case, and
                    // expands arrays into their individual data fields. The break inside the array
                    // loop ends only that inner loop, so later children are still checked; the
                    // break after a plain field match ends the whole search.
                    foreach (IField childField in thisBlockField.Fields)
                    {
                      if (childField.Definition.FieldKind == FieldKind.DataField)
                      {
                        if (childField is IArrayField)
                        {
                          // If an array - get the individual fields
                          foreach (IDataField dataField in (childField as IArrayField).GetAllDataFields())
                          {
                            if (string.Compare(column.FieldName, dataField.LocalName, true) == 0)
                            {
                              value = DataRecordHelper.GetValue(dataField, dataRecord);
                              break;
                            }
                          }
                        }
                        else
                        {
                          if (string.Compare(column.FieldName, childField.LocalName, true) == 0)
                          {
                            value = DataRecordHelper.GetValue(childField as IDataField, dataRecord);
                            break;
                          }
                        }
                      }
                    }
                  }
                  if (value == null)
                  {
                    values.Add(System.DBNull.Value);
                  }
                  else
                  {
                    values.Add(value);
                    containsData = true;
                  }
                }
                break;
            }
          }
          // A row whose data columns are all null is not written.
          if (containsData)
          {
            connectionBase.ExecuteNonQuery(this.InsertStatement, values, false);
          }
        }
      }
    }
    #endregion Methods
  }
}
