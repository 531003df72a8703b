/*
 * Persists layout sets as rows in a LayoutSet table that holds a name, content and a third text
 * column. Read and ReadByName map the rows into LayoutSetInfo objects. Write replaces the table
 * contents wholesale. The LayoutSetInfo.Condition property is stored in and read from the Features
 * column, so the column and the property have different names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class LayoutSetInfoManager : InfoManager, ILayoutSetInfoManager
    {
        private const string columnKey      = "Key";
        private const string columnContent  = "Content";
        /// <summary>
        /// Features holds LayoutSetInfo.Condition; keep the select, read and insert mappings in
        /// step if either side is renamed.
        /// </summary>
        private const string columnFeatures = "Features";
        private const string tableName = "LayoutSet";

        internal LayoutSetInfoManager(ConnectionBase connection, bool isnew): base(connection, isnew)
        {
        }

        /// <summary>
        /// Key is a non-null VARCHAR(40) primary key; Content and Features are nullable text.
        /// </summary>
        protected internal override void CreateTable()
        {
            CreateTableStatementBase stmt = Connection.CommandBuilder.CreateCreateTable();
            stmt.Columns.Add(columnKey, new ColumnDefinition(DataTypeEnum.VarChar, 40), false);
            stmt.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Text), true);
            stmt.Columns.Add(columnFeatures, new ColumnDefinition(DataTypeEnum.Text), true);
            stmt.PrimaryKeyColumns.Add(columnKey);
            stmt.ObjectName = tableName;
            this.ExecuteNonQuery(stmt);
        }

        // Reads a Table of LayoutSet
        internal void Read(LayoutSetInfoCollection result)
        {
            // Fills the caller's collection in place, which is how ModelInfoManager loads the sets
            // owned by its ModelInfo; a null table adds nothing.
            DataTable dt = this.GetTable();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    LayoutSetInfo value = new LayoutSetInfo();
                    value.Name          = Convert.ToString(dr[columnKey]);
                    value.Content       = Convert.ToString(dr[columnContent]);
                    // Condition comes from the Features column; as with Content, Convert.ToString
                    // turns DBNull into an empty string.
                    value.Condition     = Convert.ToString(dr[columnFeatures]);

                    result.Add(value);
                }
            }
        }

        /// <summary>
        /// Interface entry point that wraps the in-place Read with a fresh collection.
        /// </summary>
        public System.Collections.Generic.IEnumerable<LayoutSetInfo> Read()
        {
            LayoutSetInfoCollection result = new LayoutSetInfoCollection();
            Read(result);
            return result;
        }

        /// <summary>
        /// Column order here does not matter to Read, which indexes each row by column name.
        /// </summary>
        private DataTable GetTable()
        {
            SelectStatementBase stmt = Connection.CommandBuilder.CreateSelect();
            stmt.Select.Add(columnKey);
            stmt.Select.Add(columnContent);
            stmt.Select.Add(columnFeatures);
            stmt.From.Add(tableName);
            return Connection.ExecuteDataTable(stmt, false);
        }

        /// <summary>
        /// Exact match on Key. Returns null when no row matches, and otherwise the first row, which
        /// is the only one because Key is unique.
        /// </summary>
        public LayoutSetInfo ReadByName(string name)
        {
            DataTable dt = null;
            LayoutSetInfo result = null;
            SelectStatementBase stmt = Connection.CommandBuilder.CreateSelect();
            stmt.Select.Add(new Identifier(columnKey));
            stmt.Select.Add(new Identifier(columnContent));
            stmt.Select.Add(new Identifier(columnFeatures));
            stmt.From.Add(tableName);
            stmt.Where.And(new ConditionEqual(new Constant(name), new Identifier(columnKey)));
            dt = Connection.ExecuteDataTable(stmt, false);
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                result = new LayoutSetInfo
                {
                    Name        = Convert.ToString(dt.Rows[0][columnKey]),
                    Content     = Convert.ToString(dt.Rows[0][columnContent]),
                    Condition   = Convert.ToString(dt.Rows[0][columnFeatures])
                };
            }

            return result;
        }

        /// <summary>
        /// Deletes every existing row before inserting, so after a successful run the stored sets
        /// equal the argument, and a null or empty argument clears the table. A duplicate Name
        /// fails on the primary key after the delete has run, leaving the table partly rewritten
        /// unless a transaction is active.
        /// </summary>
        internal void Write(System.Collections.Generic.IEnumerable<LayoutSetInfo> LayoutSet)
        {
            this.Delete();

            if (LayoutSet != null)
            {
                foreach (LayoutSetInfo value in LayoutSet)
                    this.Add(value);
            }
        }

        private void Delete()
        {
            // An unconditional DELETE on the whole table.
            DeleteStatementBase stmt = Connection.CommandBuilder.CreateDelete();
            stmt.TableName = tableName;
            this.ExecuteNonQuery(stmt);
        }

        private void Add(LayoutSetInfo value)
        {
            // Mirrors the read mapping: Name goes to Key, Content to Content, and Condition to
            // Features.
            InsertStatementBase stmt = Connection.CommandBuilder.CreateInsert();
            stmt.TableName = tableName;
            stmt.Values.Add(columnKey, new Constant(value.Name));
            stmt.Values.Add(columnContent, new Constant(value.Content));
            stmt.Values.Add(columnFeatures, new Constant(value.Condition));
            this.ExecuteNonQuery(stmt);
        }
    }
}
