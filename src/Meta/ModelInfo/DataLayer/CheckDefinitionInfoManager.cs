/*
 * Creates, fills, clears and queries the check-definition table through the connection's command
 * builder. Each public method builds a statement object and runs it with ExecuteNonQuery or
 * Connection.ExecuteDataTable. Reads go through GetTableByIndex or GetTableByName, which look in
 * PageCache first and on a miss query the database and store the result there. GetContentFromTable
 * then reduces the table to one string. FileName is passed with every cache lookup and store.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Shared.Collections;
using System.Data;
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class CheckDefinitionInfoManager : InfoManager
    {
        internal const string columnBlockName = "BlockName";
        internal const string columnLocalName = "LocalName";
        internal const string columnMinIndex = "MinIndex";
        internal const string columnMaxIndex = "MaxIndex";
        internal const string columnContent = "Content";
        internal const string tableName = "CheckDefinition";
        /// <summary>
        /// Length of the LocalName column in CreateTable, while BlockName gets 255.
        /// </summary>
        internal const int MaxBlaiseLocalNameLength = 50;
        /// <summary>
        /// Scopes every PageCache get and add together with the item key. Nothing in this class
        /// assigns it.
        /// </summary>
        internal string FileName;

        #region Construction

        internal CheckDefinitionInfoManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        {
        }
        #endregion


        #region Methods

        /// <summary>
        /// BlockName and LocalName together form the primary key, so a second Add with the same
        /// pair conflicts with the key.
        /// </summary>
        protected internal override void CreateTable()
        {
            CreateTableStatementBase cmd = Connection.CommandBuilder.CreateCreateTable();
            cmd.Columns.Add(columnBlockName, new ColumnDefinition(DataTypeEnum.Text, 255) { NoCase = true });
            cmd.Columns.Add(columnLocalName, new ColumnDefinition(DataTypeEnum.Text, MaxBlaiseLocalNameLength) { NoCase = true });
            cmd.Columns.Add(columnMinIndex, new ColumnDefinition(DataTypeEnum.Integer));
            cmd.Columns.Add(columnMaxIndex, new ColumnDefinition(DataTypeEnum.Integer));
            cmd.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Memo), true);
            cmd.PrimaryKeyColumns.Add(columnBlockName);
            cmd.PrimaryKeyColumns.Add(columnLocalName);
            cmd.ObjectName = tableName;
            this.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// The delete has a table name and no Where condition, so it removes every row. It does not
        /// touch PageCache.
        /// </summary>
        public void Delete()
        {
            DeleteStatementBase cmd = Connection.CommandBuilder.CreateDelete();
            cmd.TableName = tableName;
            this.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Each property becomes one Constant per column. Null strings are passed on as they are.
        /// </summary>
        public void Add(CheckDefinitionInfo value)
        {
            InsertStatementBase cmd = Connection.CommandBuilder.CreateInsert();
            cmd.TableName = tableName;
            cmd.Values.Add(columnBlockName, new Constant(value.BlockName));
            cmd.Values.Add(columnLocalName, new Constant(value.LocalName));
            cmd.Values.Add(columnMinIndex, new Constant(value.MinIndex));
            cmd.Values.Add(columnMaxIndex, new Constant(value.MaxIndex));
            cmd.Values.Add(columnContent, new Constant(value.Content));
            this.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Returns the Content of a row in blockName whose MinIndex to MaxIndex span contains
        /// index, or null when none matches. For example, rows spanning 1–4 and 5–9 in block "B"
        /// give index 6 the second row's content.
        /// </summary>
        public string ReadContentByIndex(string blockName, int index)
        {
            DataTable dt = GetTableByIndex(blockName, index);
            return GetContentFromTable(dt);
        }

        /// <summary>
        /// Exact lookup on the block and local name. It returns null when no row matches.
        /// </summary>
        public string ReadContentByName(string blockName, string localName)
        {
            DataTable dt = GetTableByName(blockName, localName);
            return GetContentFromTable(dt);
        }
        #endregion

        #region internal implementation

        /// <summary>
        /// A null table and a table with zero rows both give null. Otherwise only row 0 is read,
        /// and Convert.ToString turns a DBNull Content into an empty string.
        /// </summary>
        internal static string GetContentFromTable(DataTable dt)
        {
            string result = null;
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                result = Convert.ToString(dt.Rows[0][columnContent]);
            }
            return result;
        }

        internal DataTable GetTableByIndex(string blockName, int index)
        {
            // Check cache
            string cacheItem = string.Format("C{0};{1}", blockName, index);
            // The key built above is "C", then the block, then ";", then the index. For example,
            // block "Person" and index 3 give "CPerson;3".
            DataTable dt = PageCache.Instance.GetDataTable(FileName, cacheItem);
            // Any non-null cached table is returned as is, even one with zero rows.
            if (dt != null)
            {
                return dt;
            }
            // Else get from database
            SelectStatementBase cmd = Connection.CommandBuilder.CreateSelect();
            cmd.Select.Add(new Identifier(columnContent));
            cmd.From.Add(tableName);
            cmd.Where.And(new ConditionEqual(new Constant(blockName), new Identifier(columnBlockName)));
            // The index is the tested value and the MinIndex and MaxIndex columns are the bounds,
            // so the match runs over the row's span and not over a single column.
            cmd.Where.And(new ConditionBetween(new Constant(index), new Identifier(columnMinIndex), new Identifier(columnMaxIndex)));
            dt = Connection.ExecuteDataTable(cmd, false);

            // Add to cache
            PageCache.Instance.AddDataTable(dt, FileName, cacheItem);
            return dt;
        }

        /// <summary>
        /// Follows the same cache-then-query path as GetTableByIndex but matches LocalName exactly.
        /// Because the two names form the primary key, at most one row comes back.
        /// </summary>
        internal DataTable GetTableByName(string blockName, string localName)
        {
            // Check cache
            string cacheItem = string.Format("C{0};{1}", blockName, localName);
            DataTable dt = PageCache.Instance.GetDataTable(FileName, cacheItem);
            if (dt != null)
            {
                return dt;
            }
            // Else get from database
            SelectStatementBase cmd = Connection.CommandBuilder.CreateSelect();
            cmd.Select.Add(new Identifier(columnContent));
            cmd.From.Add(tableName);
            cmd.Where.And(new ConditionEqual(new Constant(blockName), new Identifier(columnBlockName)));
            cmd.Where.And(new ConditionEqual(new Constant(localName), new Identifier(columnLocalName)));
            dt = Connection.ExecuteDataTable(cmd, false);

            // Add to cache
            PageCache.Instance.AddDataTable(dt, FileName, cacheItem);
            return dt;
        }

        #endregion
    }
}
