/*
 * Ordered set of ColumnInfo entries, keyed by the position at which each was added. Every lookup
 * scans Columns.Values in a straight line and returns the first match it meets, comparing names
 * with an ordinal, case-insensitive test. Columns are found by field name with column and function
 * type, by column name, or by type alone. A field's status column is the one of type FieldStatus
 * that has the same FieldName.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public class SchemaTable
	{
		public SchemaTable()
		{
			_columns = new Dictionary<int, ColumnInfo>();
		}

		private Dictionary<int, ColumnInfo> _columns;
		/// <summary>
		/// Returns the live dictionary, not a copy, so changes made through it affect every lookup.
		/// </summary>
		public Dictionary<int, ColumnInfo> Columns
		{
			get
			{
				return _columns;
			}
		}

		/// <summary>
		/// Keys the column by the current Count, so columns added only through this method get keys
		/// 0, 1, 2 in order. Dictionary.Add throws ArgumentException if that key is already
		/// present.
		/// </summary>
		public void Add(ColumnInfo columnInfo)
		{
			_columns.Add(_columns.Count, columnInfo);
		}

		/// <summary>
		/// Gives the zero-based position of the first column that matches all three criteria, or
		/// -1. index starts at -1 and is raised before each test, so a match on the third column
		/// returns 2.
		/// </summary>
		public int GetColumnIndex(string fieldName, ColumnTypeEnum columnType, FunctionTypeEnum functionType)
		{
			int index = -1;
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				index++;
				// String.Compare treats two nulls as equal, so a null fieldName matches a column
				// whose FieldName is null.
				if (String.Compare(columnInfo.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) == 0 && 
					columnInfo.ColumnType == columnType && columnInfo.FunctionType == functionType)
				{
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// Same result as GetColumnInfoForField(fieldName, ColumnTypeEnum.FieldStatus).
		/// </summary>
		public ColumnInfo GetStatusColumnInfoForField(string fieldName)
		{
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				if (String.Compare(columnInfo.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) == 0
					&& columnInfo.ColumnType == ColumnTypeEnum.FieldStatus)
				{
					return columnInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Resolves columnName through GetColumnInfoForColumn, then returns the first FieldStatus
		/// column that shares its FieldName. It returns null if either step finds nothing; for
		/// example, a column whose FieldName is F yields the status column for F.
		/// </summary>
		public ColumnInfo GetStatusColumnInfoForColumn(string columnName)
		{
			ColumnInfo columnInfo = GetColumnInfoForColumn(columnName);
			if (columnInfo != null)
			{
				string fieldName = columnInfo.FieldName;
				foreach (ColumnInfo statusColumnInfo in _columns.Values)
				{
					if (String.Compare(statusColumnInfo.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) == 0
						&& statusColumnInfo.ColumnType == ColumnTypeEnum.FieldStatus)
					{
						return statusColumnInfo;
					}
				}
			}
			return null;
		}

		public ColumnInfo GetColumnInfoForField(string fieldName, ColumnTypeEnum columnType)
		{
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				if (String.Compare(columnInfo.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) == 0 &&
					columnInfo.ColumnType == columnType)
				{
					return columnInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts the columns before the first one of columnType. Unlike GetColumnIndex it never
		/// returns -1: with 3 columns and no match it returns 3, which equals Count.
		/// </summary>
		public int GetFirstColumnIndexByType(ColumnTypeEnum columnType)
		{
			int index = 0;
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				if (columnInfo.ColumnType == columnType)
				{
					break;
				}
				index++;
			}
			return index;
		}

		public ColumnInfo GetFirstColumnByType(ColumnTypeEnum columnType)
		{
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				if (columnInfo.ColumnType == columnType)
				{
					return columnInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on ColumnName, not FieldName, and returns the first hit or null.
		/// </summary>
		public ColumnInfo GetColumnInfoForColumn(string columnName)
		{
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				if (String.Compare(columnInfo.ColumnName, columnName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return columnInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Same test as GetColumnInfoForColumn, reporting only whether any column matched.
		/// </summary>
		public bool IsExistingColumnName(string columnName)
		{
			foreach (ColumnInfo columnInfo in _columns.Values)
			{
				if (String.Compare(columnInfo.ColumnName, columnName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
