/*
 * Reads every row of a data reader into a Resultset and returns it wrapped in a BlaiseDataReader.
 * Sort copies the rows in a DataView's sorted order. Execute fills in post-query items for each
 * row: it builds column metadata from the schema table through InitColumns and FillColumn, loads
 * each row's record stream into the data record, and then writes status, code-name or value
 * results into their columns. When the stream column is needed only for these items, it is left
 * out of the output, later columns move one to the left, and the column is removed from the schema
 * table at the end. Both methods close the incoming reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
  // status and codename
  // sort
  // copy
  internal static class PostProcessor
  {
    /// <summary>
    /// A null or empty sortOrder returns the reader unchanged and still open; any other value uses
    /// DataView.Sort syntax, for example "Name DESC".
    /// </summary>
    internal static System.Data.IDataReader Sort(System.Data.IDataReader reader, SchemaTable schemaTable, string sortOrder, PostQueryItems postQueryItems, IDataRecord dataRecord)
    {
      System.Data.IDataReader resultReader = null;
      if (string.IsNullOrEmpty(sortOrder))
      {
        resultReader = reader;
      }
      else
      {
        Resultset resultset = new Resultset();
        DataTable dt = new DataTable();
        // Load reads all rows before the reader is closed, so the reader must not be used after
        // this call.
        dt.Load(reader);
        reader.Close();

        InitColumns(resultset, dt, schemaTable, postQueryItems, dataRecord, false);
        // Sized as rows by output columns, which is the DataTable column count, minus one when the
        // stream column is skipped.
        resultset.Data = new object[dt.Rows.Count, resultset.Meta.Length];

        DataView dv = dt.DefaultView;
        dv.Sort = sortOrder;

        int idx = 0;
        // count is column count of the schema table
        int count = schemaTable.Columns.Count;
        // The view is enumerated in sorted order, so idx is the sorted row position and not the
        // original one.
        foreach (DataRowView drv in dv)
        {
          AddRecord2Resultset(drv, resultset, schemaTable, idx, count);
          idx++;
        }
        resultReader = new BlaiseDataReader(resultset);
      }

      return resultReader;
    }

    internal static System.Data.IDataReader Execute(System.Data.IDataReader reader, SchemaTable schemaTable, PostQueryItems postQueryItems, IDataRecord dataRecord, int count)
    {
      Resultset resultset = new Resultset();
      DataTable dt = new DataTable();
      dt.Load(reader);
      reader.Close();
      // True when no record stream was asked for but select-clause items need it, meaning the
      // stream column exists only to compute those items.
      bool skipDataStream = !postQueryItems.RecordStreamRequested && postQueryItems.SelectClausePostQueryItems.Count > 0;

      InitColumns(resultset, dt, schemaTable, postQueryItems, dataRecord, skipDataStream);
      // This index is the pivot for shifting. Example: with the stream at 2 and schema columns 0
      // to 4 while skipping, output columns 0, 1, 2 and 3 take source columns 0, 1, 3 and 4.
      int rowIndexDataStream = schemaTable.GetFirstColumnIndexByType(ColumnTypeEnum.DataStream);
      resultset.Data = new object[dt.Rows.Count, resultset.Meta.Length];

      int idx = 0;
      foreach (DataRow dr in dt.Rows)
      {
        AddRecord2Resultset(dr, resultset, dataRecord, schemaTable, postQueryItems, idx, rowIndexDataStream, skipDataStream);
        idx++;
      }

      // The removal waits until all rows are copied, because AddRecord2Resultset loops over the
      // schema column count, which still includes the stream column.
      if (skipDataStream)
      {
        // remove the record stream column again from the schema table
        schemaTable.Columns.Remove(rowIndexDataStream);
      }

      return new BlaiseDataReader(resultset);
    }

    /// <summary>
    /// Ordinals are given in schema column order and count up only for columns that are kept, so
    /// they match the shifted data positions.
    /// </summary>
    internal static void InitColumns(Resultset resultset, DataTable dt, SchemaTable schemaTable, PostQueryItems postQueryItems, IDataRecord dataRecord, bool skipDataStream)
    {
      // skip the copy of dataStream column since we added one ourselves
      // to the schem table for post processing.
      int columnCount = dt.Columns.Count;
      if (skipDataStream)
      {
        // since we added a column to the schema table 
        // we need to take one of the column count just to be safe
        columnCount--;
      }

      resultset.Meta = new Resultset.MetaData[columnCount];

      IDataField dataField = null;
      int idx = 0;
      foreach (ColumnInfo col in schemaTable.Columns.Values)
      {
        dataField = null;
        Type type = typeof(System.String);
        // Status columns stay string typed. Other columns take the field's type, with the name
        // variant for Name functions, or a system type when no field is named.
        if (col.ColumnType != ColumnTypeEnum.ScalarStatus)
        {
          if (!string.IsNullOrWhiteSpace(col.FieldName))
          {
            // The named field must exist in the data record, because its definition is read
            // without a null check.
            dataField = dataRecord.GetField(col.FieldName) as IDataField;
            switch (col.FunctionType)
            {
              case FunctionTypeEnum.CodeName:
                type = DataRecordHelper.GetColumnDataType(dataField.Definition.TypeName, true);
                break;
              default:
                type = DataRecordHelper.GetColumnDataType(dataField.Definition.TypeName, false);
                break; ;
            }
          }
          else
          {
            type = DataRecordHelper.GetSystemType(col.ColumnType);
          }
        }

        // in case we skip the datastream for post processing we need to take extra care.
        if (!skipDataStream || col.ColumnType != ColumnTypeEnum.DataStream)
        {
          // FillColumn may rename the column to keep output names unique, while the original name
          // keys MetaDataDictionary. A MaxSize of -1 is passed for every column.
          FillColumn(resultset, idx, col.ColumnName, col.ColumnName, type, -1);
          idx++;
        }
      }
    }

    /// <summary>
    /// GetUniqueName keeps the text after the last dot, turns brackets into underscores and adds a
    /// suffix on a clash. For example, "Person.Name" becomes "Name", and a second one becomes
    /// "Name_1".
    /// </summary>
    internal static void FillColumn(Resultset resultset, int nIdx, string name, string columnName, Type type, int maxSize)
    {
      string n = DataTableBuilder.GetUniqueName(columnName, resultset, true);

      resultset.Meta[nIdx].Name = n;
      resultset.Meta[nIdx].Type = type;
      resultset.Meta[nIdx].MaxSize = maxSize;
      resultset.Meta[nIdx].Ordinal = nIdx;

      // fill concurrent dictionaries
      resultset.ColumnNames.Add(n.ToUpperInvariant());
      resultset.ColumnIndexes.Add(n.ToUpperInvariant(), nIdx);
      // For duplicate original names only the first column is kept here, so GetColumnIndex returns
      // the first one's ordinal.
      if (!resultset.MetaDataDictionary.ContainsKey(name.ToUpperInvariant()))
      {
        resultset.MetaDataDictionary.Add(name.ToUpperInvariant(), resultset.Meta[nIdx]);
      }
    }

    /// <summary>
    /// Copies the first colCount cells by position, without any stream-column shifting.
    /// </summary>
    internal static void AddRecord2Resultset(DataRowView dr, Resultset resultset, SchemaTable schemaTable, int rowIndex, int colCount)
    {
      for (int i = 0; i < colCount; i++)
      {
        resultset.Data[rowIndex, i] = dr[i];
      }
    }

    internal static void AddRecord2Resultset(DataRow dr, Resultset resultset, IDataRecord dataRecord, SchemaTable schemaTable, PostQueryItems postQueryItems, int rowIndex, int streamColumnIndex, bool skipDataStream)
    {
      // the record stream column will be sorted out while executing the post queryItems.
      DataRecordHelper.SetRecordStream(dataRecord, dr[streamColumnIndex] as byte[]);

      // copy the records from reader.
      int count = schemaTable.Columns.Count;
      // Columns before the stream keep their index, columns after it move left by one when
      // skipping, and the stream cell itself is copied only when it is not skipped.
      for (int i = 0; i < count; i++)
      {
        if (i < streamColumnIndex)
        {
          resultset.Data[rowIndex, i] = dr[i];
        }
        else if (i > streamColumnIndex)
        {
          if (skipDataStream)
          {
            resultset.Data[rowIndex, i - 1] = dr[i];
          }
          else
          {
            resultset.Data[rowIndex, i] = dr[i];
          }
        }
        else if (i == streamColumnIndex && !skipDataStream)
        {
          resultset.Data[rowIndex, i] = dr[i];
        }
      }

      int position = -1;
      // copy the records from post query items
      foreach (PostQueryItem item in postQueryItems.SelectClausePostQueryItems)
      {
        try
        {
          switch (item.FunctionType)
          {
            case FunctionTypeEnum.Status:
              // Status items resolve against status columns, all others against data row columns.
              // A position equal to the stream index writes nothing.
              position = schemaTable.GetColumnIndex(item.Name, ColumnTypeEnum.ScalarStatus, item.FunctionType);
              if (position < streamColumnIndex)
              {
                resultset.Data[rowIndex, position] = DataRecordHelper.GetStatus(item.Name, dataRecord);
              }
              else if (position > streamColumnIndex)
              {
                if (!skipDataStream)
                {
                  resultset.Data[rowIndex, position] = DataRecordHelper.GetStatus(item.Name, dataRecord);
                }
                else
                {
                  // When skipping, the same one-place left shift applies here as in the plain copy
                  // above.
                  resultset.Data[rowIndex, position - 1] = DataRecordHelper.GetStatus(item.Name, dataRecord);
                }
              }
              break;
            case FunctionTypeEnum.CodeName:
              // Code-name items are looked up among data-row columns by name and function type, so
              // a plain value column with the same name is a separate column.
              position = schemaTable.GetColumnIndex(item.Name, ColumnTypeEnum.DataRow, item.FunctionType);
              if (position < streamColumnIndex)
              {
                resultset.Data[rowIndex, position] = DataRecordHelper.GetCodeName(item.Name, dataRecord);
              }
              else if (position > streamColumnIndex)
              {
                if (!skipDataStream)
                {
                  resultset.Data[rowIndex, position] = DataRecordHelper.GetCodeName(item.Name, dataRecord);
                }
                else
                {
                  resultset.Data[rowIndex, position - 1] = DataRecordHelper.GetCodeName(item.Name, dataRecord);
                }
              }
              break;
            default:
              // Any other function type writes the field's plain value.
              position = schemaTable.GetColumnIndex(item.Name, ColumnTypeEnum.DataRow, item.FunctionType);
              if (position < streamColumnIndex)
              {
                resultset.Data[rowIndex, position] = DataRecordHelper.GetValue(item.Name, dataRecord);
              }
              else if (position > streamColumnIndex)
              {
                if (!skipDataStream)
                {
                  resultset.Data[rowIndex, position] = DataRecordHelper.GetValue(item.Name, dataRecord);
                }
                else
                {
                  resultset.Data[rowIndex, position - 1] = DataRecordHelper.GetValue(item.Name, dataRecord);
                }
              }
              break;
          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
    }

    internal static int GetColumnIndex(string name, Resultset resultset)
    {
      // Throws KeyNotFoundException when the upper-cased name has no entry in MetaDataDictionary.
      return resultset.MetaDataDictionary[name.ToUpper()].Ordinal;
    }
  }
}
