/*
 * Stores one entity's info as key-value rows in two tables. BaseStrings holds text values and
 * BaseObjects holds byte-array values, and each row is keyed by a fixed name and tagged with a
 * code version. CreateTable builds both tables when the base constructor is told the store is new.
 * WriteEntityInfo replaces the whole contents with four rows. ReadInfo walks both tables and hands
 * each row to the virtual ReadStringRow or ReadByteRow, which map known keys onto an EntityInfo
 * and can be overridden to handle further keys.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    using System;
    using System.Data;
    using PritaNor.Blaise.Data.DAL;

	public abstract class EntityManager : InfoManager
	{
		/// <summary>
		/// Column and table names shared by the create, select, delete and insert statements below;
		/// renaming one changes the schema that the reads expect.
		/// </summary>
		internal const string columnKey = "Key";
		internal const string columnData = "Data";
		internal const string columnCodeVersion = "CodeVersion";
		internal const string stringTableName = "BaseStrings";
		internal const string objectTableName = "BaseObjects";
		/// <summary>
		/// Row keys: SpecialBuild and Configuration rows go to BaseStrings, MetaXml and
		/// PreparedMetaXml rows go to BaseObjects.
		/// </summary>
		internal const string keySpecialBuild = "SpecialBuild";
        internal const string keyMetaXml = "MetaXml";
        internal const string keyPreparedMetaXml = "PreparedMetaXml";
        internal const string keyConfiguration = "Configuration";

        protected EntityManager(ConnectionBase connection, bool isnew)
            : base(connection, isnew)
        { }

        protected internal override void CreateTable()
        {
            CreateTableStatementBase statement = Connection.CommandBuilder.CreateCreateTable();
            // Key is the non-null primary key, so each key name occurs at most once per table,
            // while Data and CodeVersion may be null.
            statement.Columns.Add(columnKey, new ColumnDefinition(DataTypeEnum.String, 40), false);
            statement.Columns.Add(columnData, new ColumnDefinition(DataTypeEnum.LargeText), true);
            statement.Columns.Add(columnCodeVersion, new ColumnDefinition(DataTypeEnum.Int32), true);
            statement.PrimaryKeyColumns.Add(columnKey);
            statement.ObjectName = stringTableName;
            ExecuteNonQuery(statement);

            statement = Connection.CommandBuilder.CreateCreateTable();
            statement.Columns.Add(columnKey, new ColumnDefinition(DataTypeEnum.String, 40), false);
            statement.Columns.Add(columnData, new ColumnDefinition(DataTypeEnum.Byte), true);
            statement.Columns.Add(columnCodeVersion, new ColumnDefinition(DataTypeEnum.Int32), true);
            statement.PrimaryKeyColumns.Add(columnKey);
            statement.ObjectName = objectTableName;
            ExecuteNonQuery(statement);
        }

        /// <summary>
        /// Returns false and leaves result untouched when Data is null or the key is neither
        /// SpecialBuild nor Configuration; an override can call this and handle the keys it
        /// rejects.
        /// </summary>
        protected virtual bool ReadStringRow(EntityInfo result, DataRow dr, string key)
        {
            bool read = !(dr[columnData] is DBNull);
            if (!read)
            {
                return false;
            }

            bool known = true;
            if (key == keySpecialBuild)
            {
                result.SpecialBuild = Convert.ToString(dr[columnData]);
            }
            else if (key == keyConfiguration)
            {
                result.Configuration = Convert.ToString(dr[columnData]);
            }
            else
            {
                known = false;
            }

            return known;
        }

        protected virtual bool ReadByteRow(EntityInfo result, DataRow dr, string key)
        {
            bool read = !(dr[columnData] is DBNull);
            if (!read)
            {
                return false;
            }

            bool known = true;
            if (key == keyMetaXml)
            {
                result.MetaXml = dr[columnData] as byte[];
            }
            else if (key == keyPreparedMetaXml)
            {
                result.PreparedMetaXml = dr[columnData] as byte[];
                // Version is taken only from the PreparedMetaXml row and goes through double and
                // Math.Round, so a stored 7 reads as 7.0 and comes back as 7.
                result.Version = (int)Math.Round(Convert.ToDouble(dr[columnCodeVersion]));
            }
            else
            {
                known = false;
            }

            return known;
        }

        /// <summary>
        /// Fills result from the string table and then the object table. The handlers' return
        /// values are not used, so rows with unknown keys or null Data leave result unchanged, and
        /// a null query result skips that table.
        /// </summary>
        protected void ReadInfo(EntityInfo result)
        {
            SelectStatementBase statement = Connection.CommandBuilder.CreateSelect();
            statement.Select.Add(columnKey);
            statement.Select.Add(columnData);
            statement.Select.Add(columnCodeVersion);
            statement.From.Add(stringTableName);
            DataTable dt = Connection.ExecuteDataTable(statement, false);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string key = Convert.ToString(dr[columnKey]);
                    ReadStringRow(result, dr, key);
                }
            }
            statement = Connection.CommandBuilder.CreateSelect();
            statement.Select.Add(columnKey);
            statement.Select.Add(columnData);
            statement.Select.Add(columnCodeVersion);
            statement.From.Add(objectTableName);
            dt = Connection.ExecuteDataTable(statement, false);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string key = Convert.ToString(dr[columnKey]);
                    ReadByteRow(result, dr, key);
                }
            }
        }

        /// <summary>
        /// Replaces all stored entity info: both tables are emptied first so the four inserts below
        /// do not clash with existing keys under the primary key.
        /// </summary>
        protected void WriteEntityInfo(EntityInfo modelInfo)
        {
            DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
            delete.TableName = stringTableName;
            ExecuteNonQuery(delete);
            delete = Connection.CommandBuilder.CreateDelete();
            delete.TableName = objectTableName;
            ExecuteNonQuery(delete);

            InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = stringTableName;
            insert.Values.Add(columnKey, new Constant(keySpecialBuild));
            insert.Values.Add(columnData, new Constant(modelInfo.SpecialBuild));
            // Every row gets the same Version in CodeVersion, though ReadByteRow reads it back
            // only from the PreparedMetaXml row.
            insert.Values.Add(columnCodeVersion, new Constant(modelInfo.Version));
            ExecuteNonQuery(insert);

            insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = stringTableName;
            insert.Values.Add(columnKey, new Constant(keyConfiguration));
            insert.Values.Add(columnData, new Constant(modelInfo.Configuration));
            insert.Values.Add(columnCodeVersion, new Constant(modelInfo.Version));
            ExecuteNonQuery(insert);

            insert = Connection.CommandBuilder.CreateInsert(); 
            insert.TableName = objectTableName;
            insert.Values.Add(columnKey, new Constant(keyMetaXml));
            insert.Values.Add(columnData, new Constant(modelInfo.MetaXml));
            insert.Values.Add(columnCodeVersion, new Constant(modelInfo.Version));
            ExecuteNonQuery(insert);

            insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = objectTableName;
            insert.Values.Add(columnKey, new Constant(keyPreparedMetaXml));
            insert.Values.Add(columnData, new Constant(modelInfo.PreparedMetaXml));
            insert.Values.Add(columnCodeVersion, new Constant(modelInfo.Version));
            ExecuteNonQuery(insert);

        }
    }
}
