/*
 * Persists layout set groups as name and content rows in a LayoutSetGroups table on the shared
 * connection. CreateTable defines the schema. Read and ReadByName turn rows into
 * LayoutSetGroupInfo objects. Write replaces the whole table by deleting every row and then
 * inserting the given items. The converter helpers turn comma-separated strings and serialized
 * DeviceFeatureInfo dictionaries to and from their stored text form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class LayoutSetGroupInfoManager : InfoManager, ILayoutSetGroupInfoManager
    {
        /// <summary>
        /// These names are shared by CreateTable, both selects and the insert, so renaming one
        /// changes the stored schema, and files created with the old names would no longer match.
        /// </summary>
        private const string columnKey = "Key";
        private const string columnContent = "Content";
        private const string tableName = "LayoutSetGroups";

        internal LayoutSetGroupInfoManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        {
        }

        /// <summary>
        /// Key is a non-null VARCHAR(40) primary key, so group names must be unique within the
        /// table; Content is nullable text.
        /// </summary>
        protected internal override void CreateTable()
        {
            CreateTableStatementBase stmt = Connection.CommandBuilder.CreateCreateTable();
            stmt.Columns.Add(columnKey, new ColumnDefinition(DataTypeEnum.VarChar, 40), false);
            stmt.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.Text), true);
            stmt.PrimaryKeyColumns.Add(columnKey);
            stmt.ObjectName = tableName;
            this.ExecuteNonQuery(stmt);
        }

        /// <summary>
        /// Splits on every comma with no trimming or escaping: "a,b" gives ["a","b"], "a,,b" keeps
        /// an empty middle entry, and an empty string gives a list with one empty entry. A null
        /// argument throws from Split.
        /// </summary>
        internal List<string> ConvertToStringList(string s)
        {
            List<string> result = new List<string>();

            foreach (string values in s.Split(new char[] { ',' }))
            {
                result.Add(values);
            }

            return result;
        }

        /// <summary>
        /// Inverse of ConvertToStringList: ["a","b"] becomes "a,b". An element that itself contains
        /// a comma comes back as two elements after a round trip.
        /// </summary>
        internal string ConvertToString(List<string> list)
        {
            return String.Join(",", list);
        }

        // Deserialize dictionary with string, DeviceFeatureInfo
        internal SerializableDictionary<string, DeviceFeatureInfo> ConvertToDictionary(string s)
        {
            // Parsing is left entirely to SerializableDictionary; this is the read side of the
            // dictionary overload of ConvertToString below.
            return SerializableDictionary<string, DeviceFeatureInfo>.DeserializeFromString(s);
        }

        internal String ConvertToString(SerializableDictionary<string, DeviceFeatureInfo> dict)
        {
            // The text produced here is what ConvertToDictionary expects to read back.
            return dict.SerializeToString();
        }

        // Reads a Table of LayoutSetGroup
        internal void Read(LayoutSetGroupInfoCollection result)
        {
            // Appends to the caller's collection instead of returning a new one, so
            // ModelInfoManager can fill the collection owned by its ModelInfo; a null table adds
            // nothing.
            DataTable dt = this.GetTable();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    LayoutSetGroupInfo value = new LayoutSetGroupInfo();
                    value.Name = Convert.ToString(dr[columnKey]);
                    // Convert.ToString turns a DBNull Content into an empty string, so a group
                    // written with null Content reads back with an empty string.
                    value.Content = Convert.ToString(dr[columnContent]);

                    result.Add(value);
                }
            }
        }

        /// <summary>
        /// Interface entry point: it wraps the in-place Read with a fresh collection, which stays
        /// empty when the table yields nothing.
        /// </summary>
        public System.Collections.Generic.IEnumerable<LayoutSetGroupInfo> Read()
        {
            LayoutSetGroupInfoCollection result = new LayoutSetGroupInfoCollection();
            Read(result);
            return result;
        }

        /// <summary>
        /// Selects both columns of every row with no ordering, so Read returns groups in whatever
        /// order the database yields them.
        /// </summary>
        private DataTable GetTable()
        {
            SelectStatementBase stmt = Connection.CommandBuilder.CreateSelect();
            stmt.Select.Add(columnKey);
            stmt.Select.Add(columnContent);
            stmt.From.Add(tableName);
            return Connection.ExecuteDataTable(stmt, false);
        }

        /// <summary>
        /// Looks up one group by exact Key match. Returns null when no row matches. Otherwise it
        /// takes the first row, which is the only one because Key is the primary key.
        /// </summary>
        public LayoutSetGroupInfo ReadByName(string name)
        {
            DataTable dt = null;
            LayoutSetGroupInfo result = null;
            SelectStatementBase stmt = Connection.CommandBuilder.CreateSelect();
            stmt.Select.Add(new Identifier(columnKey));
            stmt.Select.Add(new Identifier(columnContent));
            stmt.From.Add(tableName);
            stmt.Where.And(new ConditionEqual(new Constant(name), new Identifier(columnKey)));
            dt = Connection.ExecuteDataTable(stmt, false);
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                result = new LayoutSetGroupInfo
                {
                    Name = Convert.ToString(dt.Rows[0][columnKey]),
                    Content = Convert.ToString(dt.Rows[0][columnContent])
                };
            }

            return result;
        }

        /// <summary>
        /// Full replacement: every existing row is deleted before the given groups are inserted, so
        /// a null or empty argument leaves the table empty. A duplicate Name in the input fails on
        /// the primary key after the delete has already run. Outside a transaction, that failure
        /// leaves the table partly rewritten.
        /// </summary>
        internal void Write(System.Collections.Generic.IEnumerable<LayoutSetGroupInfo> layoutSetGroup)
        {
            this.Delete();

            if (layoutSetGroup != null)
            {
                foreach (LayoutSetGroupInfo value in layoutSetGroup)
                    this.Add(value);
            }
        }

        private void Delete()
        {
            // A DELETE with no condition, clearing every row of the table.
            DeleteStatementBase stmt = Connection.CommandBuilder.CreateDelete();
            stmt.TableName = tableName;
            this.ExecuteNonQuery(stmt);
        }

        private void Add(LayoutSetGroupInfo value)
        {
            // Writes Name into Key and Content as given; Content may be null because the column
            // allows it.
            InsertStatementBase stmt = Connection.CommandBuilder.CreateInsert();
            stmt.TableName = tableName;
            stmt.Values.Add(columnKey, new Constant(value.Name));
            stmt.Values.Add(columnContent, new Constant(value.Content));
            this.ExecuteNonQuery(stmt);
        }
    }
}
