/*
 * Keeps named data-entry settings as text in a "DataEntrySettings" table keyed by a name of up to
 * 40 characters. Write replaces the whole table: Delete clears all rows and then Add inserts each
 * item. Read loads every row into a DataEntrySettingsInfoCollection. ReadByName fetches a single
 * row through PageCache under FileName and a "D"-prefixed key, and queries the database only on a
 * miss.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
	public class DataEntrySettingsInfoManager : InfoManager, IDataEntrySettingsInfoManager
	{
		private const string columnKey = "Key";
		private const string columnContent = "Content";
		private const string tableName = "DataEntrySettings";

		internal string FileName;
		#region Creator
		internal DataEntrySettingsInfoManager(ConnectionBase connection, bool isnew) : base(connection, isnew)
		{
		}
		#endregion Creator

		protected internal override void CreateTable()
		{
			var createTable = Connection.CommandBuilder.CreateCreateTable();
			createTable.Columns.Add(columnKey, new ColumnDefinition(DataTypeEnum.Char, 40), false);
			createTable.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Memo), true);
			createTable.PrimaryKeyColumns.Add(columnKey);
			createTable.ObjectName = tableName;

			ExecuteNonQuery(createTable);
		}

		/// <summary>
		/// Appends to the caller's collection without clearing it first, and adds nothing when the
		/// query returns no table.
		/// </summary>
		internal void Read(DataEntrySettingsInfoCollection result)
		{
			DataTable dt = GetTable();
			if (dt != null)
				foreach (DataRow row in dt.Rows)
				{
					DataEntrySettingsInfo item = new DataEntrySettingsInfo();
					item.Name = Convert.ToString(row[columnKey]);
					// Convert.ToString maps a DBNull Content to an empty string.
					item.Content = Convert.ToString(row[columnContent]);
					result.Add(item);
				}
		}

		/// <summary>
		/// Wraps the internal Read in a new collection, so each call returns a fresh set of items.
		/// </summary>
		public IEnumerable<DataEntrySettingsInfo> Read()
		{
			DataEntrySettingsInfoCollection result = new DataEntrySettingsInfoCollection();
			Read(result);
			return result;
		}

		private System.Data.DataTable GetTable()
		{
			SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
			select.Select.Add(columnKey);
			select.Select.Add(columnContent);
			select.From.Add(tableName);
			return Connection.ExecuteDataTable(select, false);
		}

		public DataEntrySettingsInfo ReadByName(string name)
		{
			DataEntrySettingsInfo result = null;
			// The prefix is followed by the setting name, so the name "Grid" is cached under
			// "DGrid".
			string key = string.Format("D{0}", name);
			System.Data.DataTable dt = PageCache.Instance.GetDataTable(FileName, key);
			if (dt == null)
			{
				SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
				select.Select.Add(new Identifier(columnKey));
				select.Select.Add(new Identifier(columnContent));
				select.From.Add(tableName);
				select.Where.And(new ConditionEqual(new Constant(name), new Identifier(columnKey)));
				dt = Connection.ExecuteDataTable(select, false);
				// The result is cached even when it has no rows, so a name found to be missing is
				// answered from the cache afterwards.
				PageCache.Instance.AddDataTable(dt, FileName, key);
			}
			// Returns null when no setting has that name.
			if (dt != null && dt.Rows.Count > 0)
			{
				result = new DataEntrySettingsInfo();
				result.Name = Convert.ToString(dt.Rows[0][columnKey]);
				result.Content = Convert.ToString(dt.Rows[0][columnContent]);
			}
			return result;
		}

		internal void Write(IEnumerable<DataEntrySettingsInfo> dataEntrySettings)
		{
			// Clearing runs first so that the new items do not collide with old keys; it also runs
			// when dataEntrySettings is null, which leaves the table empty.
			Delete();
			if (dataEntrySettings != null)
				foreach (DataEntrySettingsInfo item in dataEntrySettings)
				{
					Add(item);
				}
		}

		private void Delete()
		{
			DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
			delete.TableName = tableName;

			ExecuteNonQuery(delete);
		}

		/// <summary>
		/// Two items with the same Name in one Write collide on the primary key.
		/// </summary>
		private void Add(DataEntrySettingsInfo value)
		{
			InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
			insert.TableName = tableName;
			insert.Values.Add(columnKey, new Constant(value.Name));
			insert.Values.Add(columnContent, new Constant(value.Content));

			ExecuteNonQuery(insert);
		}
	}
} // namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
