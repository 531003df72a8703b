/*
 * Reads Blaise records through a RecordAccessor and turns them into a Resultset. The constructor
 * gives the accessor its data file and data model file, but only for the Blax format; it throws
 * ArgumentException when either name is missing. ExecuteReader accepts only select statements. It
 * maps each select item to a result column, turns the ORDER BY identifier into the accessor's
 * active key and then calls CreateResultset. FillData copies the stored records, or only their
 * count, into the result data array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;
using Convert = System.Convert;
using Expression = PritaNor.Blaise.Data.SQLParser.Expression;
using FunctionTypeEnum = PritaNor.Blaise.Data.Shared.FunctionTypeEnum;
namespace PritaNor.Blaise.Data.Provider
{
  internal class StreamDataAccessor : DataAccessor
  {
    private RecordAccessor _recordAccessor;

    internal StreamDataAccessor(BlaiseConnection connection, string dataFile)
      : base(connection)
    {
      _recordAccessor = new RecordAccessor();
      try
      {
        // Without a DataInterface the Blax format is assumed, so the connection string fallback
        // below is used.
        var dataFormatType = connection.DataInterface != null
          ? connection.DataInterface.ConnectionInfo.DataFormatType
          : DataFormatTypeEnum.Blax;
        // Other formats leave the record accessor with no data file or data model name.
        if (dataFormatType == DataFormatTypeEnum.Blax)
        {
          if (dataFile != null)
          {
            _recordAccessor.DataFileName = dataFile;
          }
          else
          {
            throw new ArgumentException("Blaise data file has not specified");
          }

          string datamodelFileName = null;
          // A DataInterface takes priority; the "Data Model File" connection string entry is read
          // only when there is none.
          if (connection.DataInterface != null)
          {
            datamodelFileName = connection.DataInterface.GetRootedDataModelFileName();
          }
          else if (connection.ConnectionStringBuilder != null && connection.ConnectionStringBuilder.ContainsKey("Data Model File"))
          {
            // The as-cast gives null for a non-string value, which then ends in the
            // ArgumentException below.
            datamodelFileName = connection.ConnectionStringBuilder["Data Model File"] as string;
          }

          if (datamodelFileName != null)
          {
            _recordAccessor.SetDataModelName(datamodelFileName);
          }
          else
          {
            throw new ArgumentException("Data model file has not specified");
          }
        }
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    public override Resultset ExecuteReader(IStatement statement, BlaiseParameterCollection parameters, 
      ref bool isBlaiseDataSet, ref Guid guid, SchemaTable schemaTable, IDataRecord dataRecord)
    {
      // Any statement that is not a SelectStatement, including null, makes this return null.
      Resultset resultSet = null;
      //currently we suppport select statement with the action query
      if (statement != null && statement is SelectStatement)
      {
        var select = (SelectStatement)statement;
        bool getCount = false;
        var selectItem = select.SingleQueryExpression.SelectItems;
        DbObject dbObject = null;
        var idx = 0;
        // Column lookups in this map ignore case.
        var hash = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var fields = new StringBuilder();
        var blaiseParams = new StringBuilder();

        //this loop is to prepare the list of the property names of the qury
        while (selectItem != null || idx == 0)
        {
          // Each select item must be an Expression whose Right side is a DbObject; anything else
          // fails this cast with InvalidCastException.
          dbObject = (DbObject)((Expression)selectItem.Item).Right;
          var tempName = dbObject.Identifier.ID;

          // Bracketed names are reserved pseudo columns, matched in upper case. A bracketed name
          // that matches no case below adds no column.
          if (tempName.StartsWith("["))
          {
            switch (tempName.ToUpper())
            {
              // The stream structure name expands to three columns: FormID, KeyValue and
              // DataStream.
              case DalConstants.ReservedNameStreamStructure:
                AddToSelectedItems(hash, "FormID", DalConstants.ReservedNameFormID, FunctionTypeEnum.None);
                AddToSelectedItems(hash, "KeyValue", DalConstants.ReservedNameKeyValue, FunctionTypeEnum.None);
                AddToSelectedItems(hash, "DataStream", DalConstants.ReservedNameDataStream, FunctionTypeEnum.None);
                break;
              case DalConstants.ReservedNameFormID:
                AddToSelectedItems(hash, "FormID", tempName, FunctionTypeEnum.None);
                break;
              // Asking for validation status adds the validation status column.
              case DalConstants.ReservedNameValidationStatus:
                AddToSelectedItems(hash, "ValidationStatus", tempName, FunctionTypeEnum.None);
                break;
              case DalConstants.ReservedNameKeyValue:
                AddToSelectedItems(hash, "KeyValue", tempName, FunctionTypeEnum.None);
                break;
              case DalConstants.ReservedNameDataStream:
                AddToSelectedItems(hash, "DataStream", tempName, FunctionTypeEnum.None);
                break;
              case DalConstants.ReservedNameAggregatorCount:
                AddToSelectedItems(hash, DalConstants.ReservedNameAggregatorCount, tempName, FunctionTypeEnum.None);
                // Passed on to CreateResultset so that a count row is produced instead of record
                // rows.
                getCount = true;
                break;

            }
          }
          else
          {
            // A plain field name serves as both the column name and its source name.
            AddToSelectedItems(hash, dbObject.Identifier.ID, tempName, FunctionTypeEnum.None);
          }

          selectItem = selectItem.Next;
          idx++;
        }
        if (select.OrderBy != null)
        {
          var sortExp = new StringBuilder();

          // Only the identifier of the ORDER BY expression is used, and it becomes the accessor's
          // active key.
          dbObject = (DbObject)((Expression)select.OrderBy.Expression).Right;
          sortExp.Append(dbObject.Identifier.ID);

          this._recordAccessor.ActiveKey = sortExp.ToString();
        }
        else
        {
          // The accessor is kept across queries, so an unsorted query resets the key to empty
          // instead of reusing a previous sort.
          this._recordAccessor.ActiveKey = string.Empty;
        }

        resultSet = CreateResultset(hash, null, -1, -1, schemaTable, dataRecord, fields.ToString(), blaiseParams.ToString(), getCount);
      }

      return resultSet;
    }

    protected override void FillData(Resultset resultset, int limit, int formID,
        string rowFilter, string sortOrder, SchemaTable schemaTable, bool getCount, IDataRecord dataRecord, ReadOrderEnum readOrder = ReadOrderEnum.ReadNext)
    {
      // The count passed on is the number of stored records, the rows a select without it gives.
      int rowCount = this._storedRecords.Count;

      if (getCount)
      {
        // A count query gives one row, with the count written by AddCount2Resultset.
        resultset.Data = new object[1, resultset.Meta.Length];
        AddCount2Resultset(resultset, rowCount);
      }
      else
      {
        // One row per stored record, in enumeration order. Example: 3 stored records and 4 meta
        // columns give object[3,4].
        resultset.Data = new object[this._storedRecords.Count, resultset.Meta.Length];
        if (this._storedRecords != null && this._storedRecords.Count > 0)
        {
          int rowIndex = 0;
          foreach (var storedRecord in this._storedRecords)
          {
            AddRecord2Resultset(resultset, storedRecord, rowIndex, dataRecord);
            rowIndex++;
          }
        }
      }
    }

    /// <summary>
    /// Reserved columns are filled only when the result metadata contains them. After that, every
    /// field of the record is written to the column whose name matches the field's name.
    /// </summary>
    private void AddRecord2Resultset(Resultset resultset, IStoredRecord storedRecord, int rowIndex, IDataRecord dataRecord)
    {
      //DalConstants.ReservedNameFormID
        if (resultset.MetaDataDictionary.ContainsKey(DalConstants.ReservedNameFormID))
        {
          // Convert.ToInt32 throws OverflowException if the form ID does not fit in an int.
          resultset.Data[rowIndex, GetColumnIndex(resultset, DalConstants.ReservedNameFormID)] = Convert.ToInt32((storedRecord.FormID));
        }
        //DalConstants.ReservedNameValidationStatus
        if (resultset.MetaDataDictionary.ContainsKey(DalConstants.ReservedNameValidationStatus))
        {
          resultset.Data[rowIndex, GetColumnIndex(resultset, DalConstants.ReservedNameValidationStatus)] = Convert.ToString(storedRecord.ValidationStatus);
        }
        //DalConstants.ReservedNameDataStream
        if (resultset.MetaDataDictionary.ContainsKey(DalConstants.ReservedNameDataStream))
        {
          // The record stream is copied into an array to form the column value.
          resultset.Data[rowIndex, GetColumnIndex(resultset, DalConstants.ReservedNameDataStream)] = DataRecordHelper.GetRecordStream(storedRecord).ToArray();
        }


      var fieldEnumerator = storedRecord.Fields.GetEnumerator();
      while (fieldEnumerator.MoveNext())
      {
        AddFieldData(resultset, fieldEnumerator.Current, rowIndex,
            GetColumnIndex(resultset, fieldEnumerator.Current.Name), dataRecord);
      }
    }

    private void AddFieldData(Resultset resultset, IFieldData fieldData, int rowIndex, int colIndex, IDataRecord dataRecord)
    {
      // The raw field value is converted through the data record, which holds the data model's
      // field definitions.
      resultset.Data[rowIndex, colIndex] = DataRecordHelper.GetValue(fieldData.Value, fieldData.Name, dataRecord, true);
    }

    public override int GetRecordCount(string rowFilter, int formID)
    {
      // Any call throws, so callers must not ask this accessor for a record count.
      throw new NotImplementedException("RecordCount has not been implemented for StreamDataAccessor");
    }
  }
}
