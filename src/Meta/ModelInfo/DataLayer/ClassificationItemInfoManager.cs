/*
 * Stores classification items in a "ClassificationItem" table and reads them back, either one at a
 * time or as sorted lists of children. Rows are keyed by type name, parent code and code. Every
 * operation builds a statement from Connection.CommandBuilder and runs it through ExecuteNonQuery
 * or Connection.ExecuteDataTable. Lookups go through GetTableByCode or GetTableByParentCode, and
 * their DataTable results become values through GetContentFromTable or GetItemFromRow. The table
 * has to exist, as CreateTable makes it, before Add or any query is used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
	public class ClassificationItemInfoManager : InfoManager, IClassificationItemInfoManager
	{
		internal const string columnTypeName = "TypeName";
		internal const string columnCode = "Code";
		internal const string columnParentCode = "ParentCode";
		internal const string columnContent = "Content";
		internal const string tableName = "ClassificationItem";
		/// <summary>
		/// Bounds both the Code and the ParentCode columns, so codes longer than 50 characters do
		/// not fit either one.
		/// </summary>
		internal const int MaxCodeLength = 50;

		internal ClassificationItemInfoManager(ConnectionBase connection, bool isnew) : base(connection, isnew)
		{
		}

		#region Methods
		protected internal override void CreateTable()
		{
			var createTable = Connection.CommandBuilder.CreateCreateTable();
			// Only TypeName carries the NoCase flag; the two code columns are declared without it.
			createTable.Columns.Add(columnTypeName, new ColumnDefinition(DataTypeEnum.Char, 255) { NoCase = true }, false);
			// ParentCode is nullable even though it is part of the key, because
			// GetTableByParentCode finds items without a parent by testing this column for NULL.
			createTable.Columns.Add(columnParentCode, new ColumnDefinition(DataTypeEnum.Char, MaxCodeLength), true);
			createTable.Columns.Add(columnCode, new ColumnDefinition(DataTypeEnum.Char, MaxCodeLength), false);
			createTable.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Memo), true);
			// The key spans all three columns, so the same code may appear once under each
			// distinct type and parent.
			createTable.PrimaryKeyColumns.Add(columnTypeName);
			createTable.PrimaryKeyColumns.Add(columnParentCode);
			createTable.PrimaryKeyColumns.Add(columnCode);
			createTable.ObjectName = tableName;

			ExecuteNonQuery(createTable);
		}

		/// <summary>
		/// No condition is set, so every row in the table is removed.
		/// </summary>
		public void Delete()
		{
			DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
			delete.TableName = tableName;

			ExecuteNonQuery(delete);
		}

		/// <summary>
		/// An item whose type, parent and code all match an existing row collides with the
		/// three-column primary key.
		/// </summary>
		public void Add(ClassificationItemInfo value)
		{
			InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
			insert.TableName = tableName;
			insert.Values.Add(columnTypeName, new Constant(value.TypeName));
			insert.Values.Add(columnParentCode, new Constant(value.ParentCode));
			insert.Values.Add(columnCode, new Constant(value.Code));
			insert.Values.Add(columnContent, new Constant(value.Content));

			ExecuteNonQuery(insert);
		}

		/// <summary>
		/// Passing contentOnly as true selects just the Content column; the result is null when
		/// nothing matches.
		/// </summary>
		public string GetContentByCode(string typeName, string code)
		{
			return GetContentFromTable(GetTableByCode(typeName, code, true));
		}

		/// <summary>
		/// The filter does not include ParentCode, so several rows can match when a code repeats
		/// under different parents; only the first returned row is used, and null comes back when
		/// there is none.
		/// </summary>
		public ClassificationItemInfo GetItemByCode(string typeName, string code)
		{
			DataTable dt = GetTableByCode(typeName, code, false);
			if (dt != null && dt.Rows.Count > 0)
				return GetItemFromRow(dt.Rows[0]);
			return null;
		}

		internal ClassificationItemInfo GetItemFromRow(DataRow row)
		{
			// Convert.ToString turns a DBNull into an empty string, so a stored null ParentCode or
			// Content comes back as "" rather than null.
			return new ClassificationItemInfo { Code = Convert.ToString(row[columnCode]), Content = Convert.ToString(row[columnContent]), ParentCode = Convert.ToString(row[columnParentCode]), TypeName = Convert.ToString(row[columnTypeName]) };
		}

		/// <summary>
		/// Returns null, not an empty list, when the query yields no rows.
		/// </summary>
		public IList<ClassificationItemInfo> GetChildrenByParentCode(string typeName, string parentCode)
		{
			DataTable dt = GetTableByParentCode(typeName, parentCode);
			List<ClassificationItemInfo> result = null;
			if (dt != null && dt.Rows.Count > 0)
			{
				result = new List<ClassificationItemInfo>();
				foreach (DataRow row in dt.Rows)
				{
					ClassificationItemInfo item = GetItemFromRow(row);
					// Keeps the list sorted by the comparer as rows arrive; an item that compares
					// equal to one already present is still added beside it.
					int index = result.BinarySearch(item, ClassificationItemComparer.Instance);
					// BinarySearch returns the bitwise complement of the insertion point when no
					// equal item exists, so for example -3 is complemented to index 2.
					result.Insert(index < 0 ? ~index : index, item);
				}
			}
			return result;
		}

		/// <summary>
		/// Filters on type name and code only, so matches can come from any parent.
		/// </summary>
		internal DataTable GetTableByCode(string typeName, string code, bool contentOnly)
		{
			SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
			select.Select.Add(new Identifier(columnContent));
			if (!contentOnly)
			{
				select.Select.Add(new Identifier(columnCode));
				select.Select.Add(new Identifier(columnParentCode));
				select.Select.Add(new Identifier(columnTypeName));
			}
			select.From.Add(tableName);
			select.Where.And(new ConditionEqual(new Constant(typeName), new Identifier(columnTypeName)));
			select.Where.And(new ConditionEqual(new Constant(code), new Identifier(columnCode)));
			return Connection.ExecuteDataTable(select, false);
		}

		internal System.Data.DataTable GetTableByParentCode(string typeName, string parentCode)
		{
			SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
			select.Select.Add(new Identifier(columnContent));
			select.Select.Add(new Identifier(columnCode));
			select.Select.Add(new Identifier(columnParentCode));
			select.Select.Add(new Identifier(columnTypeName));
			select.From.Add(tableName);
			select.Where.And(new ConditionEqual(new Constant(typeName), new Identifier(columnTypeName)));

			// A null or an empty parentCode both select rows whose ParentCode is NULL, so a row
			// stored with an empty-string parent is not found this way.
			if (string.IsNullOrEmpty(parentCode))
				select.Where.And(new ConditionIsNull(new Identifier(columnParentCode)));
			else
				select.Where.And(new ConditionEqual(new Constant(parentCode), new Identifier(columnParentCode)));
			return Connection.ExecuteDataTable(select, false);
		}

		/// <summary>
		/// Static so that it works on any table that has a Content column; DBNull content yields
		/// "", while a null or empty table yields null.
		/// </summary>
		internal static string GetContentFromTable(DataTable dt)
		{
			if (dt != null && dt.Rows.Count > 0)
				return Convert.ToString(dt.Rows[0][columnContent]);
			return null;
		}
		#endregion Methods
	}
} // namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
