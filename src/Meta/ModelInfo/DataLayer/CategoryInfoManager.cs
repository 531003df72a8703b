/*
 * Stores and reads category rows, each keyed by a type name and an integer code and carrying a
 * text content. CreateTable defines the table, Add inserts one row and Delete empties the table.
 * Both lookups go through GetTableByCode, which tries the shared page cache first, falls back to a
 * database select and then caches what it read. GetContentFromTable or GetItemFromRow then turns
 * the first row into a string or a CategoryInfo.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Shared.Collections;
using System.Data;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Reads and writes the Category table. Reads go through PageCache under the key FileName, so
    /// FileName must be set before any lookup.
    /// </summary>
    public class CategoryInfoManager : InfoManager, ICategoryInfoManager
    {
        internal const string columnTypeName = "TypeName";
        internal const string columnCode = "Code";
        internal const string columnContent = "Content";
        internal const string tableName = "Category";
        /// <summary>
        /// The constructor does not set this, so callers assign it.
        /// </summary>
        internal string FileName;
        #region Construction

        internal CategoryInfoManager(ConnectionBase connection, bool isnew)
            : base (connection, isnew)
        {
        }
        #endregion

        #region Methods

        protected internal override void CreateTable()
        {
            CreateTableStatementBase cmd = Connection.CommandBuilder.CreateCreateTable();
            // NoCase makes TypeName comparisons ignore case. The key (TypeName, Code) is therefore
            // unique regardless of letter case.
            cmd.Columns.Add(columnTypeName, new ColumnDefinition(DataTypeEnum.Text, 255) { NoCase = true });
            cmd.Columns.Add(columnCode, new ColumnDefinition(DataTypeEnum.Integer));
            cmd.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Memo), true);
            // The key is the pair, so Add with a (TypeName, Code) pair that already exists is
            // rejected by the database.
            cmd.PrimaryKeyColumns.Add(columnTypeName);
            cmd.PrimaryKeyColumns.Add(columnCode);
            cmd.ObjectName = tableName;
            this.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Deletes every row in the table, because no condition is given.
        /// </summary>
        public void Delete()
        {
            DeleteStatementBase cmd = Connection.CommandBuilder.CreateDelete();
            cmd.TableName = tableName;
            this.ExecuteNonQuery(cmd);
        }

        public void Add(CategoryInfo value)
        {
            // Neither Add nor Delete touches PageCache, so tables already cached for FileName stay
            // as they were.
            InsertStatementBase cmd = Connection.CommandBuilder.CreateInsert();
            cmd.TableName = tableName;
            cmd.Values.Add(columnTypeName, new Constant(value.TypeName));
            cmd.Values.Add(columnCode, new Constant(value.Code));
            cmd.Values.Add(columnContent, new Constant(value.Content));
            this.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Returns null when no row matches.
        /// </summary>
        public string GetContentByCode(string typeName, int code)
        {
            // Passing true selects only Content, which is the one column GetContentFromTable
            // reads.
            DataTable dt = GetTableByCode(typeName, code, true);
            return GetContentFromTable(dt);
        }

        /// <summary>
        /// Returns null when no row matches. If more than one row comes back, only the first is
        /// used.
        /// </summary>
        public CategoryInfo GetItemByCode(string typeName, int code)
        {
            // Passing false selects all three columns, because GetItemFromRow reads Code and
            // TypeName as well as Content.
            DataTable dt = GetTableByCode(typeName, code, false);
            CategoryInfo info = null;
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                info = GetItemFromRow(dt.Rows[0]);
            }
            return info;
        }

        #endregion

        #region internal implementation
        internal CategoryInfo GetItemFromRow(DataRow row)
        {
            // Convert.ToString turns a DBNull into an empty string, while Convert.ToInt32 on a
            // DBNull throws.
            return new CategoryInfo()
            {
                Code = Convert.ToInt32(row[columnCode]),
                Content = Convert.ToString(row[columnContent]),
                TypeName = Convert.ToString(row[columnTypeName])                
            };
        }

        internal DataTable GetTableByCode(string typeName, int code, bool contentOnly)
        {
            // Check cache
            string cacheItem = string.Format(contentOnly ? "A{0};{1}" : "A{0};{1};full", typeName, code);
            // The key marks which columns were selected, so content-only and full results never
            // serve each other. For example, typeName "Color" and code 3 give "AColor;3" or
            // "AColor;3;full".
            DataTable dt = PageCache.Instance.GetDataTable(FileName, cacheItem);
            if (dt != null)
            {
                return dt;
            }
            // Else get from database
            SelectStatementBase cmd = Connection.CommandBuilder.CreateSelect();
            cmd.Select.Add(new Identifier(columnContent));
            if (!contentOnly)
            {
                cmd.Select.Add(new Identifier(columnCode));
                cmd.Select.Add(new Identifier(columnTypeName));
            }
            cmd.From.Add(tableName);
            // The database compares TypeName without regard to case, but the cache key keeps
            // typeName as given. "color" and "Color" therefore match the same row yet are cached
            // as separate entries.
            cmd.Where.And(new ConditionEqual(new Constant(typeName), new Identifier(columnTypeName)));
            cmd.Where.And(new ConditionEqual(new Constant(code), new Identifier(columnCode)));
            dt = Connection.ExecuteDataTable(cmd, false);

            // Add to cache
            PageCache.Instance.AddDataTable(dt, FileName, cacheItem);
            // AddDataTable is called for every database result, including one with no rows.
            return dt;
        }
        internal static string GetContentFromTable(DataTable dt)
        {
            string result = null;
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                // A Content of DBNull comes back as an empty string, so null here means only that
                // no row was found.
                result = Convert.ToString(dt.Rows[0][columnContent]);
            }
            return result;
        }

        #endregion
    }
}
