/*
 * Stores custom page contents as binary data in a "CustomPage" table keyed by layout set, page
 * name and language, and reads back the bytes of one page. Add writes a single row for a
 * CustomPageInfo, or one row per language entry for a CustomMultiPageInfo. Reads go through
 * GetPageTable, which first asks PageCache under FileName and a composite key. It queries the
 * database only on a miss and then stores the fetched table in the cache.
 */
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
	public class CustomPageInfoManager : InfoManager
	{
		internal const string columnPageName = "PageName";
		internal const string columnContent = "Content";
		internal const string tableName = "CustomPage";
		internal const string columnLayoutSetName = "LayoutSetName";
		internal const string columnLanguageName = "LanguageName";

		/// <summary>
		/// Passed with every PageCache lookup and insert, so cached pages are grouped under this
		/// value.
		/// </summary>
		internal string FileName;

		#region Properties
		protected internal bool HasSpecificErrorPages
		{
			get;
			set;
		}
		#endregion Properties

		#region Creator
		internal CustomPageInfoManager(ConnectionBase connection, bool isnew) : base(connection, isnew, true)
		{
		}
		#endregion Creator

		#region Methods
		protected internal override void CreateTable()
		{
			var createTable = Connection.CommandBuilder.CreateCreateTable();
			// All three key columns are 40-character NoCase text, and any of them longer than that
			// does not fit.
			createTable.Columns.Add(columnLayoutSetName, new ColumnDefinition(DataTypeEnum.Char, 40) { NoCase = true }, false);
			createTable.Columns.Add(columnPageName, new ColumnDefinition(DataTypeEnum.Char, 40) { NoCase = true }, false);
			createTable.Columns.Add(columnLanguageName, new ColumnDefinition(DataTypeEnum.Char, 40) { NoCase = true }, false);
			createTable.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Binary), true);
			createTable.PrimaryKeyColumns.Add(columnLayoutSetName);
			createTable.PrimaryKeyColumns.Add(columnPageName);
			createTable.PrimaryKeyColumns.Add(columnLanguageName);
			createTable.ObjectName = tableName;

			ExecuteNonQuery(createTable);
		}

		/// <summary>
		/// No condition is set, so every stored page is removed.
		/// </summary>
		public void Delete()
		{
			DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
			delete.TableName = tableName;

			ExecuteNonQuery(delete);
		}

		public void Add(CustomPageInfo value)
		{
			InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
			insert.TableName = tableName;
			insert.Values.Add(columnLayoutSetName, new Constant(value.LayoutSetName));
			insert.Values.Add(columnPageName, new Constant(value.PageName));
			insert.Values.Add(columnLanguageName, new Constant(value.LanguageName));
			insert.Values.Add(columnContent, new Constant(value.Content));

			ExecuteNonQuery(insert);
		}

		public void Add(CustomMultiPageInfo value)
		{
			// Each entry in Contents becomes its own row, with the entry's key as the language
			// name and its value as the content; an empty Contents inserts nothing.
			foreach (var pair in value.Contents)
			{
				InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
				insert.TableName = tableName;
				insert.Values.Add(columnLayoutSetName, new Constant(value.LayoutSetName));
				insert.Values.Add(columnPageName, new Constant(value.PageName));
				insert.Values.Add(columnLanguageName, new Constant(pair.Key));
				insert.Values.Add(columnContent, new Constant(pair.Value));

				ExecuteNonQuery(insert);
			}
		}

		public byte[] ReadPageContent(string layoutSetName, string pageName, string languageName)
		{
			// Returns null when no row matches or when the stored content is not a byte array.
			return GetContentFromTable(GetPageTable(layoutSetName, pageName, languageName));
		}

		private System.Data.DataTable GetPageTable(string layoutSetName, string pageName, string languageName)
		{
			// The 'U' is required to distinguish the parameter priority, after all these properties are just strings.
			string key = string.Format("U{0};{1};{2}", layoutSetName, pageName, languageName);
			// The three names are joined into one cache key, so layout "A", page "P" and language
			// "en" give "UA;P;en".
			System.Data.DataTable result = PageCache.Instance.GetDataTable(FileName, key);
			// A cache hit is returned at once and the database is not queried.
			if (result != null)
				return result;
			System.Data.DataTable dt = null;

			// from disk
			SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
			select.Select.Add(new Identifier(columnContent));
			select.From.Add(tableName);
			select.Where.And(new ConditionEqual(new Identifier(columnLayoutSetName), new Constant(layoutSetName)));
			select.Where.And(new ConditionEqual(new Identifier(columnPageName), new Constant(pageName)));
			select.Where.And(new ConditionEqual(new Identifier(columnLanguageName), new Constant(languageName)));
			dt = Connection.ExecuteDataTable(select, false);

			// The fetched table is cached whether or not it has rows, so a page found to be
			// missing is also answered from the cache on later calls.
			PageCache.Instance.AddDataTable(dt, FileName, key);
			return dt;
		}

		internal static byte[] GetContentFromTable(System.Data.DataTable dt)
		{
			if (dt != null && dt.Rows.Count > 0)
				return dt.Rows[0][columnContent] as byte[];
			return null;
		}
		#endregion Methods
	}
} // namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
