/*
 * Stores languages as name and content rows in the Language table, keyed by name. Write clears the
 * table and inserts each given language. Read returns every row as LanguageInfo items, and
 * ReadByName fetches one.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using PritaNor.Blaise.Data.DAL;

    public class LanguageInfoManager : InfoManager
    {
        const string columnKey = "Key";
        const string columnContent = "Content";
        const string tableName = "Language";

        internal LanguageInfoManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        { }

        protected internal override void CreateTable()
        {
            CreateTableStatementBase statement = Connection.CommandBuilder.CreateCreateTable();
            // Key is a primary key of up to 40 characters, so names are unique; Content may be
            // null.
            statement.Columns.Add(columnKey, new ColumnDefinition(DataTypeEnum.String, 40), false);
            statement.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.LargeText), true);
            statement.PrimaryKeyColumns.Add(columnKey);
            statement.ObjectName = tableName;
            ExecuteNonQuery(statement);
        }

        /// <summary>
        /// Appends to the caller's collection without clearing it, and a null query result adds
        /// nothing. A null Content cell becomes an empty string through Convert.ToString.
        /// </summary>
        internal void Read(LanguageInfoCollection result)
        {
            DataTable dt = GetTable();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    LanguageInfo item = new LanguageInfo();
                    item.Name = Convert.ToString(dr[columnKey]);
                    item.Content = Convert.ToString(dr[columnContent]);
                    result.Add(item);
                }
            }
        }

        public IEnumerable<LanguageInfo> Read()
        {
            LanguageInfoCollection result = new LanguageInfoCollection();
            Read(result);
            return result;
        }

        private DataTable GetTable()
        {
            SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(columnKey);
            select.Select.Add(columnContent);
            select.From.Add(tableName);
            return Connection.ExecuteDataTable(select, false);
        }

        /// <summary>
        /// Returns null when no row has a Key equal to name. The condition puts the constant first,
        /// which matches the same rows as the reverse order.
        /// </summary>
        public LanguageInfo ReadByName(string name)
        {
            DataTable dt = null;
            LanguageInfo result = null;
            SelectStatementBase select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(new Identifier(columnKey));
            select.Select.Add(new Identifier(columnContent));
            select.From.Add(tableName);
            select.Where.And(new ConditionEqual(new Constant(name), new Identifier(columnKey)));
            dt = Connection.ExecuteDataTable(select, false);
            if(dt != null && dt.Rows.Count > 0)
            {
                result = new LanguageInfo()
                {
                    Name = Convert.ToString(dt.Rows[0][columnKey]),
                    Content = Convert.ToString(dt.Rows[0][columnContent])
                };
            }
            return result;
        }

        /// <summary>
        /// Replaces all languages. A null sequence just empties the table, and two items with the
        /// same Name collide on the primary key.
        /// </summary>
        internal void Write(IEnumerable<LanguageInfo> languages)
        {
            Delete();
            if (languages != null)
            {
                foreach (LanguageInfo item in languages)
                {
                    Add(item);
                }
            }
        }

        void Delete()
        {
            DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
            delete.TableName = tableName;
            ExecuteNonQuery(delete);
        }


        void Add(LanguageInfo value)
        {
            InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = tableName;
            insert.Values.Add(columnKey, new Constant(value.Name));
            insert.Values.Add(columnContent, new Constant(value.Content));
            ExecuteNonQuery(insert);
        }
    }
}
