/*
 * Maps each field, identified by layout set, parallel name and field name, to a page id in the
 * FieldPageMapping table, and reads that page's content from the Page table. The language-specific
 * lookup goes through the shared PageCache, which caches both the field-to-page index and the
 * per-language content table under FileName, so FileName must be set before those reads. The
 * language-less lookup joins the two tables directly and bypasses the cache. Delete and Add
 * rebuild the mapping, and ReadPageContent turns a fetched table into bytes through
 * PageInfoManager.GetContentFromTable.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    using System;
    using System.Data;
    using PritaNor.Blaise.Data.DAL;

    public class FieldPageMappingInfoManager: InfoManager
    {
        internal const string columnPageId = "PageId";
        internal const string columnLayoutSetName = "LayoutSetName";
        internal const string columnParallelName = "ParallelName";
        internal const string columnFieldName = "FieldName";
        internal const string tableName = "FieldPageMapping";
        internal const int MaxBlaiseNameLength = 255;
        /// <summary>
        /// Cache scope passed to every PageCache call; this class does not set it.
        /// </summary>
        internal string FileName;

        internal FieldPageMappingInfoManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        { }


        protected internal override void CreateTable()
        {
            CreateTableStatementBase statement = Connection.CommandBuilder.CreateCreateTable();
            statement.Columns.Add(columnPageId, new ColumnDefinition(DataTypeEnum.Int64), false);
            statement.Columns.Add(columnLayoutSetName, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            // ParallelName and FieldName are sized by MaxBlaiseNameLength, which is 255
            // characters.
            statement.Columns.Add(columnParallelName, new ColumnDefinition(DataTypeEnum.String, FieldPageMappingInfoManager.MaxBlaiseNameLength) { NoCase = true }, false);
            statement.Columns.Add(columnFieldName, new ColumnDefinition(DataTypeEnum.String, FieldPageMappingInfoManager.MaxBlaiseNameLength) { NoCase = true }, false);
            // The key is layout set, parallel and field, so each field maps to one page. PageId is
            // not part of the key, so many fields may share a page.
            statement.PrimaryKeyColumns.Add(columnLayoutSetName);
            statement.PrimaryKeyColumns.Add(columnParallelName);
            statement.PrimaryKeyColumns.Add(columnFieldName);
            statement.ObjectName = tableName;
            ExecuteNonQuery(statement);
        }

        public void Delete()
        {
            DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
            delete.TableName = tableName;
            ExecuteNonQuery(delete);
        }

        public void Add(FieldPageMappingInfo value)
        {
            InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = tableName;
            insert.Values.Add(columnLayoutSetName, new Constant(value.LayoutSetName));
            insert.Values.Add(columnParallelName, new Constant(value.ParallelName));
            insert.Values.Add(columnFieldName, new Constant(value.FieldName));
            insert.Values.Add(columnPageId, new Constant(value.PageId));
            ExecuteNonQuery(insert);
        }

        /// <summary>
        /// Joins a table or alias and a column with a dot, e.g. ("t1", "PageId") gives t1.PageId;
        /// ErrorPageMappingInfoManager uses it too.
        /// </summary>
        internal static String GetTableColumnName(String table, String column)
        {
            return String.Format("{0}.{1}", table, column);
        }

        public Byte[] ReadPageContent(string layoutSetName, string parallelName, string fieldName, string languageName)
        {
            return PageInfoManager.GetContentFromTable(GetPageTable(layoutSetName, parallelName, fieldName, languageName));
        }

        /// <summary>
        /// Content cache key for a page, e.g. index 12 gives P12. It holds no field, so every field
        /// on the same page passes the same key for a given language.
        /// </summary>
        private static String GetPageKey(Int64 pageIndex)
        {
            return String.Format("P{0}", pageIndex);
        }

        /// <summary>
        /// Works in three steps. If both the index and the content are cached, it returns at once.
        /// A missing index is read from FieldPageMapping and added to the cache. With an index in
        /// hand, the Page row for that language is queried and handed to the cache. When no mapping
        /// row exists, pageIndex stays null and the result is null.
        /// </summary>
        internal DataTable GetPageTable(string layoutSetName, string parallelName, string fieldName, string languageName, out Int64? pageIndex)
        {
            // Index cache key, e.g. layout Main, parallel P1 and field Q1 give Main;P1;Q1.
            String key = String.Format("{0};{1};{2}", layoutSetName, parallelName, fieldName);
            pageIndex = PageCache.Instance.GetIndex(FileName, key);
            if (pageIndex.HasValue)
            {
                DataTable dt = PageCache.Instance.GetDataTable(FileName, languageName, GetPageKey(pageIndex.Value));
                if (dt != null)
                {
                    return dt;
                }
            }
            // Reached either with a cached index but no cached content, or with no index yet.
            DataTable result = null;
            if (!pageIndex.HasValue)
            {
                SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
                select.Select.Add(columnPageId);
                select.From.Add(tableName);
                select.Where.And(new ConditionEqual(new Identifier(GetTableColumnName(tableName, columnLayoutSetName)), new Constant(layoutSetName)));
                select.Where.And(new ConditionEqual(new Identifier(GetTableColumnName(tableName, columnParallelName)), new Constant(parallelName)));
                select.Where.And(new ConditionEqual(new Identifier(GetTableColumnName(tableName, columnFieldName)), new Constant(fieldName)));
                DataTable dt = Connection.ExecuteDataTable(select, false);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The first matching row is taken; the primary key allows at most one.
                    pageIndex = (Int64)dt.Rows[0][columnPageId];
                    PageCache.Instance.AddIndex(pageIndex.Value, FileName, key);
                    DataTable dtDataTable = PageCache.Instance.GetDataTable(FileName, languageName, GetPageKey(pageIndex.Value));
                    if (dtDataTable != null)
                    {
                        return dtDataTable;
                    }
                }
            }
            if (pageIndex.HasValue)
            {
                SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
                select.Select.Add(new Identifier("Content"));
                select.From.Add("Page");
                select.Where.And(new ConditionEqual(new Identifier(columnPageId), new Constant(pageIndex.Value)));
                select.Where.And(new ConditionEqual(new Identifier("LanguageName"), new Constant(languageName)));
                result = Connection.ExecuteDataTable(select, false);
                // The queried table is handed to the cache as returned, whatever number of rows it
                // has.
                PageCache.Instance.AddDataTable(result, FileName, languageName, GetPageKey(pageIndex.Value));
            }
            return result;
        }

        private DataTable GetPageTable(string layoutSetName, string parallelName, string fieldName, string languageName)
        {
            Int64? pageIndex;
            return GetPageTable(layoutSetName, parallelName, fieldName, languageName, out pageIndex);
        }

        public Byte[] ReadPageContent(string layoutSetName, string parallelName, string fieldName)
        {
            return PageInfoManager.GetContentFromTable(GetPageTable(layoutSetName, parallelName, fieldName));
        }

        /// <summary>
        /// Joins FieldPageMapping as t1 to Page as t2 on PageId and returns t2.Content with no
        /// language filter, so every language stored for the page can come back. It neither reads
        /// nor fills PageCache.
        /// </summary>
        private DataTable GetPageTable(string layoutSetName, string parallelName, string fieldName)
        {
            const string alias1 = "t1";
            const string alias2 = "t2";
            SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(new Identifier(GetTableColumnName(alias2, "Content")));
            select.From.Add(tableName, alias1);
            select.From.Add(new Join("Page", alias2, GetTableColumnName(alias1, columnPageId), GetTableColumnName(alias2, columnPageId), JoinTypes.UndefinedJoinType));
            select.Where.And(new ConditionEqual(new Identifier(GetTableColumnName(alias1, columnLayoutSetName)), new Constant(layoutSetName)));
            select.Where.And(new ConditionEqual(new Identifier(GetTableColumnName(alias1, columnParallelName)), new Constant(parallelName)));
            select.Where.And(new ConditionEqual(new Identifier(GetTableColumnName(alias1, columnFieldName)), new Constant(fieldName)));
            return Connection.ExecuteDataTable(select, false);
        }
    }
}
