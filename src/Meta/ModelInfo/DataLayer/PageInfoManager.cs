/*
 * Stores page content blobs in a Page table in one of two shapes, chosen by the NewLayout flag
 * given at construction: one row per page id, or one row per page id and language. It also tracks
 * a page count, which is known only after this manager has created or cleared the table.
 */
using System;
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class PageInfoManager : InfoManager
    {
        internal const string columnPageId = "PageId";
        internal const string columnContent = "Content";
        internal const string tableName = "Page";
        internal const string columnLanguageName = "LanguageName";
        /// <summary>
        /// Null until CreateTable or Delete sets it to 0; only after that does each Add increment
        /// it. Pages already stored in an existing file are never counted.
        /// </summary>
        private int? _count;

        internal PageInfoManager(ConnectionBase connection, bool isnew, bool newLayout): base(connection, isnew, newLayout)
        {
        }

        protected internal override void CreateTable()
        {
            CreateTableStatementBase stmt = Connection.CommandBuilder.CreateCreateTable();
            stmt.Columns.Add(columnPageId, new ColumnDefinition(DataTypeEnum.Int), false);
            // The new layout adds a case-insensitive LanguageName column and makes the key
            // (PageId, LanguageName), so 5/"en" and 5/"EN" collide while 5/"en" and 5/"nb" can
            // both exist.
            if (NewLayout)
                stmt.Columns.Add(columnLanguageName, new ColumnDefinition(DataTypeEnum.VarChar, 40) { NoCase = true }, false);
            stmt.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Blob), true);
            stmt.PrimaryKeyColumns.Add(columnPageId);
            if (NewLayout)
                stmt.PrimaryKeyColumns.Add(columnLanguageName);
            stmt.ObjectName = tableName;
            this.ExecuteNonQuery(stmt);
            // A freshly created table is empty, so the count becomes known, starting at zero.
            _count = 0;
        }

        /// <summary>
        /// Throws ArgumentException when the count was never established, for example on a manager
        /// opened over an existing file without calling Delete.
        /// </summary>
        public int Count
        {
            get
            {
                if (_count.HasValue)
                {
                    return _count.Value;
                }
                else
                {
                    throw new ArgumentException("count not determined");
                }
            }
        }

        public void Delete()
        {
            DeleteStatementBase stmt = Connection.CommandBuilder.CreateDelete();
            stmt.TableName = tableName;
            this.ExecuteNonQuery(stmt);
            _count = 0;
        }

        /// <summary>
        /// Writes one row per entry in Contents, all under the same Id, but counts one page: a page
        /// with three languages adds three rows and increments Count by 1. Throws on an old-layout
        /// manager, whose table has no LanguageName column.
        /// </summary>
        public void Add(MultiPageInfo value)
        {
            if (!NewLayout)
            {
                throw new InvalidOperationException("Add MultiPageInfo requires new layout meta");
            }

            foreach (var item in value.Contents)
            {
                InsertStatementBase stmt = Connection.CommandBuilder.CreateInsert();
                stmt.TableName = tableName;
                stmt.Values.Add(columnPageId, new Constant(value.Id));
                stmt.Values.Add(columnLanguageName, new Constant(item.Key));
                stmt.Values.Add(columnContent, new Constant(item.Value));
                this.ExecuteNonQuery(stmt);
            }

            if (_count != null)
            {
                _count = _count + 1;
            }
        }

        /// <summary>
        /// Old-layout counterpart: it writes a single row with PageId and Content, and throws when
        /// NewLayout is set.
        /// </summary>
        public void Add(PageInfo value)
        {
            if (NewLayout)
            {
                throw new InvalidOperationException("Add PageInfo requires old layout meta");
            }

            InsertStatementBase stmt = Connection.CommandBuilder.CreateInsert();
            stmt.TableName = tableName;
            stmt.Values.Add(columnPageId, new Constant(value.Id));
            stmt.Values.Add(columnContent, new Constant(value.Content));
            this.ExecuteNonQuery(stmt);
            if (_count != null)
            {
                _count = _count + 1;
            }
        }

        /// <summary>
        /// Returns the first row's Content as a byte array. A null or empty table, or a DBNull or
        /// non-byte value, gives null.
        /// </summary>
        internal static byte[] GetContentFromTable(DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt.Rows[0][columnContent] as byte[];
            }
            else
            {
                return null;
            }
        }
    }
}
