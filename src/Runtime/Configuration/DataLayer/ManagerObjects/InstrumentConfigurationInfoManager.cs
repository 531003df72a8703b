/*
 * Stores instrument configurations in one database table. The constructor makes sure the table
 * exists with the expected columns. The read methods pass a filter to the generic
 * ConnectionHelper, which maps rows back into Configuration objects. Insert, update and delete
 * build statements through the connection's command builder and run each one in its own
 * transaction. Every method works on the one connection given to the constructor, and the
 * column-name constants are shared with ConnectionHelper so queries and mapping use the same
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects
{
    public class InstrumentConfigurationInfoManager : IInstrumentConfigurationInfoManager
    {
        /// <summary>
        /// Must equal the Configuration class name, because ConnectionHelper selects from
        /// typeof(T).Name while this class creates, drops and writes to tableName; renaming only
        /// one of them makes reads and writes use different tables.
        /// </summary>
        internal const string tableName = "Configuration";
        /// <summary>
        /// Column names must match the Configuration property names, since ConnectionHelper.Map
        /// looks up each property in the reader with GetOrdinal(property.Name).
        /// </summary>
        internal const string columnInstrumentId = "InstrumentId";
        internal const string columnInstrumentName = "InstrumentName";
        internal const string columnSurveyRoot = "SurveyRoot";
        internal const string columnStartPageName = "StartPageName";
        internal const string columnServerParkName = "ServerParkName";
        internal const string columnContent = "Content";

        protected ConnectionBase Connection { get; set; }

        public InstrumentConfigurationInfoManager(ConnectionBase connection, bool isNew)
        {
            Connection = connection;

            // When the caller marks the store as new, the table is created at once and the
            // structure check is skipped.
            if (isNew)
            {
                CreateTable();
                return;
            }

            // For an existing store, a missing table or any missing column causes the table to be
            // dropped and recreated, which discards the rows already stored in it.
            if (!ValidateStructure(Connection))
            {
                DropTable();
                CreateTable();
            }
        }

        internal virtual bool ValidateStructure(ConnectionBase connection)
        {
            //workaround
            if (connection is SQLiteConnection) (connection as SQLiteConnection).RepairNVarchar2Columns();

            //getting current structure
            var restrictions = new String[] { null, null, tableName, null };
            // The restriction array sets only the table position; a null or empty result counts as
            // an invalid structure.
            var schema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, restrictions);
            if (schema == null || schema.Rows.Count == 0)
            {
                return false;
            }

            //checking if everythings there
            Boolean allExist = true;

            // &= does not short-circuit, so all six columns are checked even after one is found
            // missing; the result is true only when every column is present.
            allExist &= CheckColumnInTable(tableName, columnInstrumentId, schema);
            allExist &= CheckColumnInTable(tableName, columnInstrumentName, schema);
            allExist &= CheckColumnInTable(tableName, columnSurveyRoot, schema);
            allExist &= CheckColumnInTable(tableName, columnStartPageName, schema);
            allExist &= CheckColumnInTable(tableName, columnServerParkName, schema);
            allExist &= CheckColumnInTable(tableName, columnContent, schema);

            return allExist;
        }
        
        internal virtual bool CheckColumnInTable(string table, string column, System.Data.DataTable schema)
        {
            // Builds a DataTable filter such as Table = 'Configuration' AND Column =
            // 'InstrumentId', so the schema table must expose columns named Table and Column.
            string select = String.Format("Table = '{0}' AND Column = '{1}'", table, column);
            if (schema.Select(select).Length == 0)
            {
                return false;
            }

            return true;
        }

        internal virtual void DropTable()
        {
            DropTableStatementBase dropTable = Connection.CommandBuilder.CreateDropTable();
            dropTable.ObjectName = tableName;
            Connection.ExecuteNonQuery(dropTable, false);
        }

        internal virtual void CreateTable()
        {
            CreateTableStatementBase createTable = Connection.CommandBuilder.CreateCreateTable();
            // The five text columns are NVarchar of length 40 with NoCase set; only Content uses
            // NText instead of a length-limited NVarchar.
            createTable.Columns.Add(columnInstrumentId, new ColumnDefinition(DataTypeEnum.NVarchar, 40) { NoCase = true });
            createTable.Columns.Add(columnInstrumentName, new ColumnDefinition(DataTypeEnum.NVarchar, 40) { NoCase = true });
            createTable.Columns.Add(columnSurveyRoot, new ColumnDefinition(DataTypeEnum.NVarchar, 40) { NoCase = true });
            createTable.Columns.Add(columnStartPageName, new ColumnDefinition(DataTypeEnum.NVarchar, 40) { NoCase = true });
            createTable.Columns.Add(columnServerParkName, new ColumnDefinition(DataTypeEnum.NVarchar, 40) { NoCase = true });
            createTable.Columns.Add(columnContent, new ColumnDefinition(DataTypeEnum.NText), true);

            // InstrumentId is the primary key, so inserting a second row with an existing id fails
            // and surfaces as the ArgumentException from InsertInstrumentConfiguration.
            createTable.PrimaryKeyColumns.Add(columnInstrumentId);
            createTable.ObjectName = tableName;

            Connection.ExecuteNonQuery(createTable, false);
        }

        /// <summary>
        /// Gets all instrument names.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetAllInstrumentNames()
        {
            // Returns the InstrumentName value of every row, with duplicates kept.
            return ConnectionHelper.GetAllInstrumentNames(Connection);
        }

        /// <summary>
        /// Gets all instruments.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IInstrumentConfigurationInfo> GetAllInstruments()
        {
            return ConnectionHelper.GetAllInstrumentConfigurationInfo(Connection);
        }

        public IInstrumentConfigurationInfo GetInstrumentConfiguration(string instrumentId)
        {
            // Exact match on InstrumentId; returns null when no row matches, because
            // ConnectionHelper.GetObject leaves its result at default.
            return ConnectionHelper.GetInstrumentConfigurationInfo(Connection, instrumentId);
        }

        public IInstrumentConfigurationInfo GetInstrumentConfigurationByName(string instrumentName)
        {
            return ConnectionHelper.GetInstrumentConfigurationInfoByName(Connection, instrumentName);
        }

        public IInstrumentConfigurationInfo GetInstrumentConfigurationByLocation(string surveyRoot, string startPageName)
        {
            // Both SurveyRoot and StartPageName must match; only the first matching row is
            // returned, or null if there is none.
            return ConnectionHelper.GetInstrumentConfigurationInfoByLocation(Connection, surveyRoot, startPageName);
        }

        public void InsertInstrumentConfiguration(IInstrumentConfigurationInfo instrumentConfiguration)
        {
            InsertStatementBase insert = Connection.CommandBuilder.CreateInsert();
            insert.TableName = tableName;
            insert.Values.Add(columnInstrumentId, new Constant(instrumentConfiguration.InstrumentId));
            insert.Values.Add(columnInstrumentName, new Constant(instrumentConfiguration.InstrumentName));
            insert.Values.Add(columnSurveyRoot, new Constant(instrumentConfiguration.SurveyRoot));
            // When the object is a Configuration, a null or empty start page is read back as "-",
            // so "-" is the value stored.
            insert.Values.Add(columnStartPageName, new Constant(instrumentConfiguration.StartPageName));
            insert.Values.Add(columnServerParkName, new Constant(instrumentConfiguration.ServerParkName));
            insert.Values.Add(columnContent, new Constant(instrumentConfiguration.Content));

            // On any failure the transaction is rolled back and the error is rethrown as an
            // ArgumentException, with the original exception as InnerException.
            try
            {
                Connection.BeginTransaction();
                Connection.ExecuteNonQuery(insert, false);
                Connection.CommitTransaction();
            }
            catch (Exception ex)
            {
                Connection.RollbackTransaction();
                throw new ArgumentException("Could not insert instrument configuration", ex);
            }
        }

        public void UpdateInstrumentConfiguration(IInstrumentConfigurationInfo instrumentConfiguration)
        {
            UpdateStatementBase update = Connection.CommandBuilder.CreateUpdate();
            update.TableName = tableName;
            // InstrumentId is set to the same value the WHERE clause matches, so this method
            // cannot change an id; if no row has that id, the statement matches nothing.
            update.Set.Add(columnInstrumentId, new Constant(instrumentConfiguration.InstrumentId));
            update.Set.Add(columnInstrumentName, new Constant(instrumentConfiguration.InstrumentName));
            update.Set.Add(columnSurveyRoot, new Constant(instrumentConfiguration.SurveyRoot));
            update.Set.Add(columnStartPageName, new Constant(instrumentConfiguration.StartPageName));
            update.Set.Add(columnServerParkName, new Constant(instrumentConfiguration.ServerParkName));
            update.Set.Add(columnContent, new Constant(instrumentConfiguration.Content));
            update.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(instrumentConfiguration.InstrumentId)));

            try
            {
                Connection.BeginTransaction();
                Connection.ExecuteNonQuery(update, false);
                Connection.CommitTransaction();
            }
            catch (Exception ex)
            {
                Connection.RollbackTransaction();
                throw new ArgumentException("Could not update instrument configuration", ex);
            }
        }

        public void DeleteInstrumentConfiguration(string instrumentId)
        {
            DeleteStatementBase delete = Connection.CommandBuilder.CreateDelete();
            delete.TableName = tableName;
            // Deletes by id only; an id that has no row matches nothing.
            delete.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(instrumentId)));

            try
            {
                Connection.BeginTransaction();
                Connection.ExecuteNonQuery(delete, false);
                Connection.CommitTransaction();
            }
            catch (Exception ex)
            {
                Connection.RollbackTransaction();
                throw new ArgumentException("Failed to delete instrument configuration", ex);
            }

        }

        public IInstrumentConfigurationInfo ConstructInstrumentConfigurationInfo(string instrumentName, string instrumentId, string serverparkName, string startpageName, string surveyRoot, string content)
        {
            // Builds an in-memory Configuration only; nothing is written until it is passed to
            // InsertInstrumentConfiguration or UpdateInstrumentConfiguration.
            return new Configuration
            {
                InstrumentName = instrumentName,
                InstrumentId = instrumentId,
                ServerParkName = serverparkName,
                StartPageName = startpageName,
                SurveyRoot = surveyRoot,
                Content = content
            };
        }

        public IEnumerable<IInstrumentConfigurationInfo> GetServerParkInstruments(string parkName)
        {
            // Exact match on ServerParkName; returns an empty list when no row matches.
            return ConnectionHelper.GetServerParkInstrumentConfigurationInfo(Connection, parkName);
        }
    }
}
