/*
 * Writes the persistent field properties of one data record into a property table, one row per
 * data field and property. AddPrimaryKey gives the select and update statements an equality
 * condition for every primary key column, while the delete statement leaves out FieldID and
 * PropertyName. A single delete can therefore clear every property row of the record. Update first
 * runs that delete, then inserts a fresh row for each answered persistent property. Each
 * property's value goes into the one data column whose type matches the value, and every other
 * data column gets DBNull. The delete parameters are added in primary key column order, skipping
 * the same two column types, so they line up with the delete conditions.
 */
namespace PritaNor.Blaise.Data.Provider
{
  using System.Collections.Generic;
  using PritaNor.Blaise.Data.DataStructure;
  using PritaNor.Blaise.Data.DataValues;
  using PritaNor.Blaise.Data.DAL;
  using PritaNor.Blaise.Data.Interface;
  using PritaNor.Blaise.Data.SQLParser;
  using PritaNor.Blaise.Data.Shared;
  using PritaNor.Blaise.Meta.Runtime;
  using Table = PritaNor.Blaise.Data.Interface.Table;
  using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

  internal class FieldPropertyTableAdapter : BaseTableAdapter
  {
    /// <summary>
    /// Maps a property value's data type to the column type that stores it, so Update knows which
    /// data column of the row receives the value.
    /// </summary>
    private InDepthTableColumnSelector _fieldPropertyTableColumnSelector;

    internal FieldPropertyTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
      : base(blaiseConnection, table, connectionBase)
    {
      _fieldPropertyTableColumnSelector = new InDepthTableColumnSelector();
    }
    
    #region Methods    
    /// <summary>
    /// Conditions are appended in primary key column order, and the parameter lists built in Update
    /// rely on that same order.
    /// </summary>
    protected override void AddPrimaryKey()
    {
      // Here we form the correct condition and add this to the statement
      // The delete statement is done a bit different since it does not filter on FieldID and PropertyName
      Parameter param = null;
      Index pk = _table.GetPrimaryKey();
      if (pk != null)
      {
        foreach(Column col in pk.ColumnList)
        {
          param = new Parameter(DataRecordHelper.GetDbType(col, _dataRecord));
          ConditionEqual condition = new ConditionEqual(col.FullyQualifiedName, param);
          this._selectStatement.Where.And(condition);
          this._updateStatement.Where.And(condition);
          // Leaving these two columns out makes the delete match every field and every property of
          // the record, not a single property row.
          if ((col.ColumnType != ColumnTypeEnum.FieldId) && (col.ColumnType != ColumnTypeEnum.PropertyName))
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
      bool needsWriting = false;
      List<object> values = null;
      object value = null;

      // Step 1. Delete all existing FieldProperties for the current record

      // We act upon the table per field, so add the primary key to the list now
      List<Column> pkColumns = _table.GetPrimaryKey().ColumnList;
      // The argument is only a capacity hint, so the list still grows when more values are added
      // than reserved.
      values = new List<object>(pkColumns.Count - 1); // -1 because the FieldID is not part of the delete key
      // Values are added in primary key order with FieldId and PropertyName skipped, which matches
      // the conditions AddPrimaryKey put on the delete statement.
      foreach (Column col in pkColumns)
      {
        switch (col.ColumnType)
        {
          // Add all columns (except FieldID and PropertyName) to the list
          case ColumnTypeEnum.BeginStamp:
            // The old begin stamp is used here so the delete finds the rows stored under the
            // previous stamp; the inserted rows below carry the new one.
            values.Add(oldBeginstamp);
            break;
          case ColumnTypeEnum.DMKey:
            values.Add(dmKey);
            break;
          case ColumnTypeEnum.FormID:
            values.Add(formID);
            break;
          case ColumnTypeEnum.FieldId:
            break;
          case ColumnTypeEnum.PropertyName:
            break;
          default:
            // Any other key column is read from the record field named by the column, and a null
            // result is sent as DBNull so the parameter is bound to a database null.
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
      // Deleting first means a property that no longer has a persistent response leaves no row
      // behind, because rows are only recreated for answered properties.
      connectionBase.ExecuteNonQuery(this.DeleteStatement, values, false);

      // Step 2. Loop over all fields in the record of kind Field. 
      // For each field, loop over the FieldPropertyCollection of that field
      foreach (IDataField df in dataRecord.Fields.GetDataFields())
      {
        // Only fields of kind DataField contribute rows; all other field kinds are passed over.
        if (df.Definition.FieldKind == FieldKind.DataField)
        {
          foreach (IFieldProperty property in df.FieldProperties)
          {
            // A property is stored only when its value has status Response and its definition is
            // Persistent, and a null value at the next step also produces no row.
            if ((property.Value.AnswerStatus == AnswerStatus.Response) && (property.Definition.DataKind == FieldPropertyDataKind.Persistent))
            {
              // For each fieldproperty, add a line to the table with the correct datatype per value
              value = DataRecordHelper.GetValue(property, property.Value, false);
              if (value != null)
              {
                ColumnTypeEnum propertyColumnType = this._fieldPropertyTableColumnSelector.GetDataColumnType((property.Value).DataType);

                // A string-typed property is moved to the TextData column when it has no maximum
                // length, or when its maximum exceeds the command builder's MaxStringColumnSize.
                // For example, with a column size of 255, a maximum of 500 goes to TextData and a
                // maximum of 100 stays in StringData.
                if ((propertyColumnType == ColumnTypeEnum.StringData) && (property.Definition.TypeName.TypeStructure == PritaNor.Blaise.Meta.Runtime.Types.TypeStructure.String))
                {
                  PritaNor.Blaise.Meta.Runtime.Types.IBaseType metaType = property.Definition.MetaEntity.GetType(property.Definition.TypeName);
                  if (!((metaType as PritaNor.Blaise.Meta.Runtime.Types.IStringType).MaxLength.HasValue) ||
                      ((metaType as PritaNor.Blaise.Meta.Runtime.Types.IStringType).MaxLength.HasValue &&
                      (connectionBase.CommandBuilder.MaxStringColumnSize < (metaType as PritaNor.Blaise.Meta.Runtime.Types.IStringType).MaxLength.Value)))
                  {
                    propertyColumnType = ColumnTypeEnum.TextData;
                  }
                }

                // One value is added per table column, in the order of _table.Columns.Values.
                values = new List<object>(columnCount);
                foreach(Column column in _table.Columns.Values)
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
                      values.Add(formID);
                      break;
                    case ColumnTypeEnum.FieldId:
                      values.Add(df.ID);
                      break;
                    case ColumnTypeEnum.PropertyName:
                      values.Add(property.Name);
                      break;
                    default:
                      // Now for the property to evaluate
                      needsWriting = false;
                      // Extra key columns take the record's own field value; the non-key column
                      // whose type equals propertyColumnType takes the property value.
                      if (column.IsPrimaryKeyColumn)
                      {
                        needsWriting = true;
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
                      else if (column.ColumnType == propertyColumnType)
                      {
                        needsWriting = true;
                        value = DataRecordHelper.GetValue(property, property.Value, false);
                        if (value == null)
                        {
                          values.Add(System.DBNull.Value);
                        }
                        else
                        {
                          values.Add(value);
                        }
                      }
                      // Columns that matched neither case are filled with DBNull, so each row
                      // holds the property value in exactly one data column.
                      if (needsWriting == false)
                      {
                        values.Add(System.DBNull.Value);
                      }
                      break;
                  }
                }

                // And write to Database
                try
                {
                  // One insert is run per stored property, using the value list just built.
                  connectionBase.ExecuteNonQuery(this.InsertStatement, values, false);
                }
                catch (System.Exception e)
                {
                  throw e;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets the datacolumn that corresponds to the given DataType
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    private Column GetDataColumnForDataType(PritaNor.Blaise.Meta.ValueTypes.DataType dataType)
    {
      return null;
    }

    #endregion Methods
  }
}
