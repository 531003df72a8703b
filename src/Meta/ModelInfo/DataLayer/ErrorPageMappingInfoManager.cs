/*
 * Keeps a mapping from a layout set and an error name to a custom page name in the
 * ErrorPageMapping table, and resolves that mapping into stored page content. Delete and Add
 * rewrite the mapping row by row. GetPageTable first looks up the page name, then selects that
 * page's Content for one language from CustomPage. ReadPageContent passes the resulting table to
 * PageInfoManager.GetContentFromTable.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    using System;
    using System.Data;
    using PritaNor.Blaise.Data.DAL;

    public class ErrorPageMappingInfoManager: InfoManager
    {
        internal const string columnPageName = "PageName";
        internal const string columnLayoutSetName = "LayoutSetName";
        internal const string columnErrorName = "ErrorName";
        internal const string tableName = "ErrorPageMapping";
        internal ErrorPageMappingInfoManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        { }

        protected internal override void CreateTable()
        {
            CreateTableStatementBase statement = Connection.CommandBuilder.CreateCreateTable();
            // All three columns are case-insensitive. The key is layout set plus error name, so
            // each error maps to one page per layout set, while one page can serve several errors.
            statement.Columns.Add(columnPageName, new ColumnDefinition(DataTypeEnum.String, 50) { NoCase = true }, false);
            statement.Columns.Add(columnLayoutSetName, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            statement.Columns.Add(columnErrorName, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            statement.PrimaryKeyColumns.Add(columnLayoutSetName);
            statement.PrimaryKeyColumns.Add(columnErrorName);
            statement.ObjectName = tableName;
            ExecuteNonQuery(statement);
        }

        public void Delete()
        {
            DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
            delete.TableName = tableName;
            ExecuteNonQuery(delete);
        }

        public void Add(ErrorPageMappingInfo value)
        {
            InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = tableName;
            // Adding a second mapping with the same layout set and error name violates the primary
            // key.
            insert.Values.Add(columnLayoutSetName, new Constant(value.LayoutSetName));
            insert.Values.Add(columnErrorName, new Constant(value.ErrorName));
            insert.Values.Add(columnPageName, new Constant(value.PageName));
            ExecuteNonQuery(insert);
        }

        public Byte[] ReadPageContent(string layoutSetName, string errorName, string languageName)
        {
            return PageInfoManager.GetContentFromTable(GetPageTable(layoutSetName, errorName, languageName));
        }

        /// <summary>
        /// Returns null when errorName is null or empty, or when no mapping row matches; otherwise
        /// it returns whatever the CustomPage select yields for that layout set, page and language.
        /// </summary>
        internal DataTable GetPageTable(string layoutSetName, string errorName, string languageName)
        {
            DataTable result = null;
            string pageName = null;
            if (!String.IsNullOrEmpty(errorName))
            {
                SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
                select.Select.Add(columnPageName);
                select.From.Add(tableName);
                // Columns are qualified with the table name, e.g. ErrorPageMapping.LayoutSetName,
                // using the helper on FieldPageMappingInfoManager.
                select.Where.And(new ConditionEqual(new Identifier(FieldPageMappingInfoManager.GetTableColumnName(tableName, columnLayoutSetName)), new Constant(layoutSetName)));
                select.Where.And(new ConditionEqual(new Identifier(FieldPageMappingInfoManager.GetTableColumnName(tableName, columnErrorName)), new Constant(errorName)));
                DataTable dt = Connection.ExecuteDataTable(select, false);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first matching row is used; the primary key allows at most one.
                    pageName = (string)dt.Rows[0][columnPageName];
                }
            }
            if (!String.IsNullOrEmpty(pageName))
            {
                SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
                select.Select.Add(new Identifier("Content"));
                select.From.Add("CustomPage");
                // The CustomPage columns are left unqualified, since only one table is in this
                // query.
                select.Where.And(new ConditionEqual(new Identifier(columnLayoutSetName), new Constant(layoutSetName)));
                select.Where.And(new ConditionEqual(new Identifier(columnPageName), new Constant(pageName)));
                select.Where.And(new ConditionEqual(new Identifier("LanguageName"), new Constant(languageName)));
                result = Connection.ExecuteDataTable(select, false);
            }
            return result;
        }
    }
}
