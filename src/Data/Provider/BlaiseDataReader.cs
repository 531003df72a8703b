/*
 * Forward-only reader over a Resultset held in memory, where Meta holds one entry per column
 * (name, CLR type, max size) and Data is a two-dimensional array indexed [row, column]. A cursor
 * starts before the first row and Read advances it, so every value getter reads Data at the
 * current row and is only valid after a Read that returned true. The typed getters are plain casts
 * of the stored object, so they never convert between types. Close marks the reader closed and,
 * when the reader was built with an open connection, closes that connection as well. Several
 * interface members throw NotSupportedException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using PritaNor.Blaise.Data.Common;

namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// This class is used to access the recordset data from the Datasources.
  /// </summary>
  /// <include file='doc\BlaiseDataReader.uex' path='docs/doc[@for="BlaiseDataReader"]/*' />
  public class BlaiseDataReader : DbDataReader
  {
    /// <summary>
    /// Cursor position before the first row, so the first Read moves to row 0.
    /// </summary>
    private static int _STARTPOS = -1;

    private Resultset _resultset;
    /// <summary>
    /// Null when built with the one-argument constructor; when set, Close also closes this
    /// connection.
    /// </summary>
    private BlaiseConnection _connection;
    private bool _fOpen = true;
    /// <summary>
    /// Index of the current row in Data's first dimension; it stays -1 until the first Read.
    /// </summary>
    private int _nPos = _STARTPOS;

    internal BlaiseDataReader(Resultset resultset)
    {
      _resultset = resultset;
    }

    internal BlaiseDataReader(Resultset resultset, BlaiseConnection connection)
    {
      _resultset = resultset;
      _connection = connection;
    }

    /// <summary>
    /// Results are never nested, so the depth is always 0.
    /// </summary>
    public override int Depth
    {
      get { return 0; }
    }

    /// <summary>
    /// Reflects only the flag set by Close; nothing else here reads or changes it.
    /// </summary>
    public override bool IsClosed
    {
      get { return !_fOpen; }
    }

    /// <summary>
    /// Always -1, because this reader does not report a count of changed rows.
    /// </summary>
    public override int RecordsAffected
    {
      get { return -1; }
    }

    public override void Close()
    {
      _fOpen = false;
      // Closing only an Open connection lets Close be called more than once without closing the
      // connection a second time.
      if (_connection != null && _connection.State == ConnectionState.Open)
      {
        _connection.Close();
      }
    }

    /// <summary>
    /// A reader holds one result set only, so there is never a next one.
    /// </summary>
    public override bool NextResult()
    {
      return false;
    }

    /// <summary>
    /// Row count comes from RecordsAffected when it is positive. Otherwise the total element count
    /// of Data is divided by the column count: a 3x4 Data has Length 12 and 4 Meta entries, giving
    /// 3 rows. With RecordsAffected at 0 or below and no columns, this integer division throws
    /// DivideByZeroException.
    /// </summary>
    private int GetMaxRecordNumber()
    {
      if (_resultset.RecordsAffected > 0)
      {
        return _resultset.RecordsAffected;
      }
  
      return (_resultset.Data.Length / _resultset.Meta.Length);
    }

    public override bool Read()
    {
      // Pre-increment moves the cursor before the check: with 3 rows, successive calls reach 0, 1
      // and 2 and return true, then reach 3 and return false. The cursor keeps growing on any
      // later calls.
      if (++_nPos >= GetMaxRecordNumber())
      {
        return false;
      }

      return true;
    }

    public override DataTable GetSchemaTable()
    {
      return GetSchemaTable(true, false);
    }

    internal DataTable GetSchemaTable(bool wantUniqueInfo, bool wantDefaultValue)
    {
      // Invariant culture keeps sorting and filtering of the schema table the same on every
      // machine.
      DataTable schemaTable = new DataTable("SchemaTable");
      schemaTable.Locale = CultureInfo.InvariantCulture;
      schemaTable.Columns.Add(SchemaTableColumn.ColumnName, typeof(System.String));
      schemaTable.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(System.Int32));
      schemaTable.Columns.Add(SchemaTableColumn.ColumnSize, typeof(System.Int32));
      schemaTable.Columns.Add(SchemaTableColumn.NumericPrecision, typeof(System.Int16));
      schemaTable.Columns.Add(SchemaTableColumn.NumericScale, typeof(System.Int16));
      schemaTable.Columns.Add(SchemaTableColumn.IsUnique, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableColumn.IsKey, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.BaseServerName, typeof(System.String));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.BaseCatalogName, typeof(System.String));
      schemaTable.Columns.Add(SchemaTableColumn.BaseColumnName, typeof(System.String));
      schemaTable.Columns.Add(SchemaTableColumn.BaseSchemaName, typeof(System.String));
      schemaTable.Columns.Add(SchemaTableColumn.BaseTableName, typeof(System.String));
      schemaTable.Columns.Add(SchemaTableColumn.DataType, typeof(System.Type));
      schemaTable.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableColumn.ProviderType, typeof(System.Int32));
      schemaTable.Columns.Add(SchemaTableColumn.IsAliased, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableColumn.IsExpression, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.IsAutoIncrement, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.IsRowVersion, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.IsHidden, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableColumn.IsLong, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.IsReadOnly, typeof(System.Boolean));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.ProviderSpecificDataType, typeof(System.Type));
      schemaTable.Columns.Add(SchemaTableOptionalColumn.DefaultValue, typeof(System.Object));
      // Provider-specific columns beyond the standard names; no row assigns them, so they hold
      // DBNull.
      schemaTable.Columns.Add("DataTypeName", typeof(System.String));
      schemaTable.Columns.Add("CollationType", typeof(System.String));

      // Suspends notifications, index upkeep and constraint checks while the rows are added.
      schemaTable.BeginLoadData();

      // One row per Meta entry. Size and type come from Meta, AllowDBNull is true, the base names
      // are DBNull, and every other flag is false.
      for (int i = 0; i < _resultset.Meta.Length; ++i)
      {
        DataRow newRow = schemaTable.NewRow();
        newRow[SchemaTableColumn.ColumnName] = GetName(i);
        newRow[SchemaTableColumn.ColumnOrdinal] = i;
        newRow[SchemaTableColumn.ColumnSize] = _resultset.Meta[i].MaxSize;
        newRow[SchemaTableColumn.IsLong] = false;
        newRow[SchemaTableColumn.AllowDBNull] = true;
        newRow[SchemaTableOptionalColumn.IsReadOnly] = false;
        newRow[SchemaTableOptionalColumn.IsRowVersion] = false;
        newRow[SchemaTableColumn.IsUnique] = false;
        newRow[SchemaTableColumn.IsKey] = false;
        newRow[SchemaTableOptionalColumn.IsAutoIncrement] = false;
        newRow[SchemaTableColumn.DataType] = GetFieldType(i);
        newRow[SchemaTableOptionalColumn.IsHidden] = false;
        newRow[SchemaTableColumn.BaseColumnName] = DBNull.Value;
        newRow[SchemaTableColumn.IsExpression] = false;
        newRow[SchemaTableColumn.IsAliased] = false;
        newRow[SchemaTableColumn.BaseTableName] = DBNull.Value;
        newRow[SchemaTableOptionalColumn.BaseCatalogName] = DBNull.Value;
        newRow[SchemaTableColumn.IsKey] = false;
        newRow[SchemaTableOptionalColumn.IsAutoIncrement] = false;
    
        schemaTable.Rows.Add(newRow);
      }

      // Marks the rows Unchanged so consumers do not see them as pending additions.
      schemaTable.AcceptChanges();
      schemaTable.EndLoadData();

      return schemaTable;
    }

    /// <summary>
    /// Taken from Meta, so it is valid before the first Read and does not depend on the cursor.
    /// </summary>
    public override int FieldCount
    {
      get { return _resultset.Meta.Length; }
    }

    public override string GetName(int i)
    {
      return _resultset.Meta[i].Name;
    }

    /// <summary>
    /// Returns the CLR type name, such as "Int32".
    /// </summary>
    public override String GetDataTypeName(int i)
    {
      return _resultset.Meta[i].Type.Name;
    }

    public override Type GetFieldType(int i)
    {
      return _resultset.Meta[i].Type;
    }

    /// <summary>
    /// Before the first Read the cursor is -1, so the array access throws IndexOutOfRangeException.
    /// </summary>
    public override object GetValue(int i)
    {
      return _resultset.Data[_nPos, i];
    }

    /// <summary>
    /// Copies as many values as both the array and the column count allow and returns that number:
    /// a 10-slot array with 4 columns gets 4 values and a return of 4.
    /// </summary>
    public override int GetValues(object[] values)
    {
      int count = 0;

      for (; count < values.Length && count < _resultset.Meta.Length; count++)
      {
        values[count] = _resultset.Data[_nPos, count];
      }
      return count;
    }

    /// <summary>
    /// Scans the columns in order and returns the first name that matches, ignoring case under the
    /// current culture. If no column matches, it throws IndexOutOfRangeException.
    /// </summary>
    public override int GetOrdinal(string name)
    {
      for (int i = 0; i < _resultset.Meta.Length; i++)
      {
        if (_cultureAwareCompare(name, _resultset.Meta[i].Name) == 0)
        {
          return i;
        }
      }
      throw new System.IndexOutOfRangeException("Could not find specified column in results");
    }

    override public object this[int i] 
    {
        get { return _resultset.Data[_nPos, i]; }
    }

    /// <summary>
    /// Resolves the name by a linear scan on every access; callers reading many rows can call
    /// GetOrdinal once and use the int indexer instead.
    /// </summary>
    override public object this[string name] 
    {
      get { return this[GetOrdinal(name)]; }
    }

    /// <summary>
    /// Each typed getter unboxes, which requires the exact stored type: a stored Int32 read with
    /// GetInt64, or a DBNull read with any typed getter, throws InvalidCastException. Call IsDBNull
    /// first for nullable columns.
    /// </summary>
    public override bool GetBoolean(int i)
    {
      return (bool)_resultset.Data[_nPos, i];
    }

    public override byte GetByte(int i)
    {
      return (byte)_resultset.Data[_nPos, i];
    }

    /// <summary>
    /// DataReader provides the same functionality as all other 
    /// classes that implement System.IDataReader interface.
    /// As such it will return binary data represented
    /// as an array of type System.Byte.  Since arrays
    /// are not supported in Blaise, this method 
    /// is not supported.  Please use a SELECT WHERE 
    /// clause with the desired key instead.
    /// </summary>
    /// <include file='doc\BlaiseDataReader.uex' path='docs/doc[@for="BlaiseDataReader.GetBytes"]/*' />
    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      throw new System.NotSupportedException("GetBytes not supported.");
    }

    public override char GetChar(int i)
    {
      return (char)_resultset.Data[_nPos, i];
    }

    /// <summary>
    /// DataReader provides the same functionality as all other 
    /// classes that implement System.IDataReader interface.
    /// As such it will return character data represented
    /// as an array of type System.Char.  Since arrays
    /// are not supported in Blaise, this method 
    /// is not supported.  Please use a SELECT WHERE 
    /// clause with the desired key instead.
    /// </summary>
    /// <include file='doc\BlaiseDataReader.uex' path='docs/doc[@for="BlaiseDataReader.GetChars"]/*' />
    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      throw new System.NotSupportedException("GetChars not supported.");
    }

    public override Guid GetGuid(int i)
    {
      return (Guid)_resultset.Data[_nPos, i];
    }

    public override Int16 GetInt16(int i)
    {
      return (Int16)_resultset.Data[_nPos, i];
    }

    public override Int32 GetInt32(int i)
    {
      return (Int32)_resultset.Data[_nPos, i];
    }

    public override Int64 GetInt64(int i)
    {
      return (Int64)_resultset.Data[_nPos, i];
    }

    public override float GetFloat(int i)
    {
      return (float)_resultset.Data[_nPos, i];        
    }

    public override double GetDouble(int i)
    {
      return (double)_resultset.Data[_nPos, i];
    }

    public override string GetString(int i)
    {
      return (string)_resultset.Data[_nPos, i];
    }

    public override decimal GetDecimal(int i)
    {
      return (decimal)_resultset.Data[_nPos, i];
    }
     
    public override DateTime GetDateTime(int i)
    {
      return (DateTime)_resultset.Data[_nPos, i];
    }

    /// <summary>
    /// Not supported. Use GetValue(i) alternatively.
    /// </summary>
    /// <include file='doc\BlaiseDataReader.uex' path='docs/doc[@for="BlaiseDataReader.GetData"]/*' />
    public DbDataReader GetData(int i)
    {
      // Always throws; GetValue returns the stored object instead.
      throw new System.NotSupportedException("GetData not supported.");
    }

    public override bool IsDBNull(int i)
    {
      // Compares against the DBNull.Value singleton by reference, so only that object counts as
      // null. A null reference stored in Data does not.
      return _resultset.Data[_nPos, i] == DBNull.Value;
    }

    /// <summary>
    /// Compares two strings, letting the CompareInfo 
    /// for the current culture determine the sort order.
    /// </summary>
    private int _cultureAwareCompare(string strA, string strB)
    {
      // IgnoreCase lets "Name" and "NAME" match the same column.
      return CultureInfo.CurrentCulture.CompareInfo.Compare(strA, strB, CompareOptions.IgnoreCase);
    }

    public override System.Collections.IEnumerator GetEnumerator()
    {
      throw new System.NotSupportedException("GetEnumerator not supported.");
    }

    public override bool HasRows
    {
      // Always throws, so callers must rely on the result of Read to detect an empty result.
      get
      {
        throw new System.NotSupportedException("HasRows not supported.");
      }
    }
  }
}
