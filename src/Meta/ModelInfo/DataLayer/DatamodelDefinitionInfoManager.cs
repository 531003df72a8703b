/*
 * Stores binary datamodel definition content, one row per language, in a "DatamodelDefinition"
 * table, and keeps a row count in _count. CreateTable and Delete set the count to zero, and Add
 * increments it only when it is already known. Count therefore works only after one of those two
 * methods has run on the same instance. GetContentByLanguage reads through PageCache using
 * FileName, the language and the fixed key "D", and queries the database only on a miss.
 * GetContent reads the table with no filter.
 */
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
	public class DatamodelDefinitionInfoManager : InfoManager
	{
		internal const string columnContent = "Content";
		internal const string tableName = "DatamodelDefinition";
        internal const string columnLanguageName = "LanguageName";

		// Cached non-language specific properties.
		private int? _count;
		internal string FileName;
		/// <summary>
		/// Passed as a separate key argument next to the language name, not merged into a single
		/// string.
		/// </summary>
		internal const string datamodelKey = "D";

        #region Creator
		internal DatamodelDefinitionInfoManager(ConnectionBase connection, bool isnew) : base(connection, isnew, true)
        {
        }
        #endregion Creator

        #region Methods
		protected internal override void CreateTable()
		{
			var createTable = Connection.CommandBuilder.CreateCreateTable();
            // The language name is the whole primary key, so each language holds at most one row.
            createTable.Columns.Add(columnLanguageName, new ColumnDefinition(DataTypeEnum.Char, 40) { NoCase = true }, false);
			createTable.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Binary), true);
            createTable.PrimaryKeyColumns.Add(columnLanguageName);
			createTable.ObjectName = tableName;

			ExecuteNonQuery(createTable);
			// The table has just been created empty, so the count is known to be zero.
			_count = 0;
		}

		/// <summary>
		/// Throws ArgumentException on an instance where neither CreateTable nor Delete has run,
		/// because only those two methods give _count a value.
		/// </summary>
		public int Count
		{
			get
			{
				if (_count.HasValue)
					return _count.Value;
				throw new System.ArgumentException("count not determined");
			}
		}

		public void Delete()
		{
			DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
			delete.TableName = tableName;

			ExecuteNonQuery(delete);
			_count = 0;
		}

		public void Add(DatamodelDefinitionInfo value)
		{
			InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
			insert.TableName = tableName;
			insert.Values.Add(columnLanguageName, new Constant(value.LanguageName));
			insert.Values.Add(columnContent, new Constant(value.Content));

			ExecuteNonQuery(insert);
			// After Delete, two Adds give a count of 2; if the count was never set, it stays
			// unknown.
			if (_count.HasValue)
				_count = _count.Value + 1;
		}

        internal static byte[] GetContentFromTable(System.Data.DataTable dt)
		{
			if (dt != null && dt.Rows.Count > 0)
				return dt.Rows[0][columnContent] as byte[];
			return null;
		}

        internal System.Data.DataTable GetTableByLanguage(string languageName)
        {
            // The 'D' is required to distinguish the parameter priority, after all these properties are just strings.
            string key = datamodelKey;
            // Unlike the single composite key used by the page and settings managers, the language
            // and key are passed to the cache as separate arguments.
            System.Data.DataTable result = PageCache.Instance.GetDataTable(FileName, languageName, key);
            if (result != null)
                return result;
            System.Data.DataTable dt = null;

            // from disk
            SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(new Identifier(columnContent));
            select.From.Add(tableName);
            select.Where.And(new ConditionEqual(new Constant(languageName), new Identifier(columnLanguageName)));
            dt = Connection.ExecuteDataTable(select, false);

            // The fetched table is cached whatever its row count.
            PageCache.Instance.AddDataTable(dt, FileName, languageName, key);
            return dt;
        }

		/// <summary>
		/// There is no filter and no ordering, so when several languages are stored, which row
		/// comes first is left to the database.
		/// </summary>
		internal System.Data.DataTable GetTable()
		{
			SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
			select.Select.Add(new Identifier(columnContent));
			select.From.Add(tableName);
			return Connection.ExecuteDataTable(select, false);
		}

		public byte[] GetContentByLanguage(string languageName)
		{
			return GetContentFromTable(GetTableByLanguage(languageName));
		}

		/// <summary>
		/// Returns the content of whichever row GetTable yields first, or null when the table is
		/// empty.
		/// </summary>
		public byte[] GetContent()
		{
			return GetContentFromTable(GetTable());
		}

        #endregion Methods
    }
} // namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
