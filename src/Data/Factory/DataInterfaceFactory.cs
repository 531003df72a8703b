using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.TextFileUtils;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using Column = PritaNor.Blaise.Data.Interface.Column;
using DataType = PritaNor.Blaise.Meta.ValueTypes.DataType;
using FieldDefinition = PritaNor.Blaise.Data.Common.FieldDefinition;
using FieldKind = PritaNor.Blaise.Meta.Runtime.FieldKind;
using FieldPropertyDataKind = PritaNor.Blaise.Meta.Runtime.FieldPropertyDataKind;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using IFieldDefinition = PritaNor.Blaise.Meta.Model.IFieldDefinition;
using IKeyDefinition = PritaNor.Blaise.Meta.Runtime.IKeyDefinition;
using INameExpression = PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression;
using INumberType = PritaNor.Blaise.Meta.Model.INumberType;
using IStringType = PritaNor.Blaise.Meta.Model.IStringType;
using KeyDefinition = PritaNor.Blaise.Data.Common.KeyDefinition;
using KeyKind = PritaNor.Blaise.Meta.Runtime.KeyKind;
using TypeStructure = PritaNor.Blaise.Meta.Model.TypeStructure;

namespace PritaNor.Blaise.Data.Factory
{
    /// <summary>
    /// Factory to manage BWF DataInterface files and the underlying databases
    /// </summary>
    public static class DataInterfaceFactory
    {
        /// <summary>
        /// Chooses between running each generated statement on the connection (Execute) and only
        /// collecting its text (Script). In Script mode the drop, create, key and index helpers
        /// return their statement text for the caller to inspect or run later. In Execute mode they
        /// return an empty string and change the database, so a caller that needs a script must
        /// pass Script.
        /// </summary>
        public enum CreateOptionEnum
        {
            Execute = 0,
            Script = 1
        }

        /// <summary>
        /// The Stream partition type, the same value that CreateBlaiseDataInterface and the SQLite
        /// branch of FillBlaiseDataInterface assign to a new interface.
        /// </summary>
        public const DataPartitionTypeEnum DEFAULT_DPT = DataPartitionTypeEnum.Stream;

        /// <summary>
        /// Static, so each subscriber is called for structures built by any caller in the process.
        /// It is raised with the DataInterface as sender after CreateTableDefinitions or
        /// AddTrigramTables finish, and with a null sender from CreateForExistingTable, so handlers
        /// have to cope with a null sender.
        /// </summary>
        public static event EventHandler OnStructureComplete;

        /// <summary>
        /// Creates the blaise database
        /// </summary>
        /// <param name="dataInterfaceFileName">fileName of the data interface</param>
        public static void CreateBlaiseDatabase(string dataInterfaceFileName)
        {
            try
            {
                // LoadFromFile gets no password and no file-system sync here. The loaded interface
                // must already hold table definitions, because the overload below only turns
                // existing definitions into database objects, without dropping existing ones.
                DataInterface dataInterface = LoadFromFile(dataInterfaceFileName);
                CreateBlaiseDatabase(dataInterface);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds a second, stand-alone interface that reuses the main interface's data model but
        /// holds only a Dml table, plus a trigram search table when the main interface has one. It
        /// saves that interface to dataInterfaceFileName and then executes the creation of its
        /// tables on the new database. The returned interface is the new auxiliary one; the main
        /// interface is only read.
        /// </summary>
        public static DataInterface CreateAuxiliaryDatabase(DataInterface mainDataInterface, string dataModelFileName, string databaseFileName, string dataInterfaceFileName, string librarySearchPath, DataSourceTypeEnum dataSourceType = DataSourceTypeEnum.SQLite)
        {
            // The checks run in this order, so a call that lacks several arguments reports the
            // main interface first, then the interface file, the database file and the data model
            // file.
            if (mainDataInterface == null)
            {
                throw new ArgumentNullException("Main DataInterface must be assigned");
            }
            if (String.IsNullOrEmpty(dataInterfaceFileName))
            {
                throw new ArgumentNullException("DataInterface file name has not been specified.");
            }
            if (String.IsNullOrEmpty(databaseFileName))
            {
                throw new ArgumentNullException("Database file name has not been specified.");
            }
            if (String.IsNullOrEmpty(dataModelFileName))
            {
                throw new ArgumentNullException("Data Model file name has not been specified.");
            }

            DataInterface dataInterface = null;

            try
            {
                dataInterface = new DataInterface();

                var sb = new StringBuilder();
                // The name is already known to be non-empty, so this only drops a whitespace-only
                // name. For example, "cases.bdbx" becomes the connection string "data
                // source=cases.bdbx;".
                if (!string.IsNullOrWhiteSpace(databaseFileName))
                {
                    sb.Append(string.Format("{0}={1};", "data source", databaseFileName));
                }

                // The connection string is stored together with the internal password from Util;
                // every later GetConnectionString call in this class passes the same value back to
                // read it.
                dataInterface.ConnectionInfo.SetConnectionString(sb.ToString(), Util.GetInternalPWD());

                dataInterface.FileName = dataInterfaceFileName;
                dataInterface.LibrarySearchPath = librarySearchPath;
                dataInterface.DataModelFileName = dataModelFileName;
                dataInterface.ConnectionInfo.DataSource = dataSourceType;
                // These provider fields are what GetConnection checks before it opens anything; a
                // blank InvariantName makes it throw.
                dataInterface.ConnectionInfo.DbProviderFactory.Name = "Blaise Data Provider";
                dataInterface.ConnectionInfo.DbProviderFactory.InvariantName =
                    "PritaNor.Blaise.Data.Provider";
                dataInterface.ConnectionInfo.DbProviderFactory.Description =
                    "Blaise Data Provider for .NET";
                dataInterface.ConnectionInfo.DbProviderFactory.Type = "PritaNor.Blaise.Data.Provider.BlaiseFactory, PritaNor.Blaise.Data.Provider";

                var dm = mainDataInterface.DataModel;

                // Set before IsGeneric is read below, so the generic flag reflects the Auxiliary
                // partition type and not the default of a new interface.
                dataInterface.DataPartitionType = DataPartitionTypeEnum.Auxiliary;

                ConnectionBase connection = null;
                CommandBuilderBase commandBuilder = null;

                var generic = dataInterface.IsGeneric;

                // The model is prepared from the main interface, because the new interface only
                // knows a file name; table names below are derived from this model's Name.
                IPreparedDatamodel dataModel = DataModelFactory.GetPreparedDataModel(mainDataInterface);

                if (dataModel == null)
                {
                    throw new ArgumentNullException("Cannot create auxiliary table, because the data model could not be read.");
                }

                // Only SQLite gets a connection and a command builder. Text and the other source
                // types leave both null, which means table and column names are kept as written
                // and no FormID fallback key column is added.
                if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown)
                {
                    string connectionString = dataInterface.ConnectionInfo.GetConnectionString(Util.GetInternalPWD());
                    switch (dataInterface.ConnectionInfo.DataSource)
                    {
                        case DataSourceTypeEnum.SQLite:
                            if (!String.IsNullOrWhiteSpace(connectionString))
                            {
                                connection = new SQLiteConnection(connectionString, false);
                            }
                            commandBuilder = SQLiteCommandBuilder.Value;
                            break;
                        case DataSourceTypeEnum.Text:
                            break;
                    }
                    // One unnamed catalog with one unnamed schema; every table of the auxiliary
                    // interface goes into this schema.
                    var catalog = new Catalog();
                    var schema = new Schema();
                    catalog.Schemas.Add(schema);
                    dataInterface.Catalogs.Add(catalog);

                    // Versioning is off, so no BeginStamp key column is added. addFormID is true
                    // only when a command builder exists, so a model without a primary key then
                    // gets a FormID key column instead.
                    Columns dmlPkColumns = CreatePrimaryKeyColumns(commandBuilder, dataModel, generic, false, (commandBuilder != null));

                    CreateDmlTable(commandBuilder, dataModel, schema, generic, dmlPkColumns);

                    // The trigram search table is copied only when the main interface already has
                    // one, so both stores have the same search structure.
                    if (mainDataInterface.GetFirstTableByType(Table.TableTypeEnum.TrigramSearch) != null)
                    {
                        CreateTrigramSearchTable(commandBuilder, dataModel, schema, generic, dmlPkColumns);
                    }
                }

                // Saved before the database objects are created, so the interface file exists even
                // if creating the tables below throws.
                SaveToFile(dataInterface, dataInterfaceFileName);

                // Existing tables with the same names are dropped first. With a null connection
                // this call throws for database sources, and writes a data file for Text and XML
                // sources.
                CreateDatabaseObjects(dataInterface, dataModel, connection, true, CreateOptionEnum.Execute, false, false, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dataInterface;
        }
        /// <summary>
        /// Creates a database in a File Based Datacapture environment
        /// </summary>
        /// <param name="dataInterface">DataInterface to use when creating the database</param>
        public static void CreateBlaiseDatabase(DataInterface dataInterface)
        {
            if (dataInterface == null)
            {
                throw new ArgumentException("DataInterface has not been assigned");
            }

            try
            {
                // Errors from individual drop, create, key and index statements are not reported.
                // A missing connection or a key column whose field cannot be found still throws.
                CreateDatabaseObjects(dataInterface, false, CreateOptionEnum.Execute, false, false, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills a BlaiseDataInterface with data and indexes, with existing database
        /// </summary>
        /// <param name="dataModelFileName">Name of the data model file name</param>
        /// <param name="databaseFileName">Name of the data base file</param>
        /// <param name="librarySearchPath">Library search path.</param>
        public static void FillBlaiseDataInterface(DataInterface dataInterface, string dataModelFileName, 
            string databaseFileName, string librarySearchPath, string connectionString = null)
        {
            // Both file names are required even when an explicit connectionString is given,
            // although databaseFileName is then not used to build the connection.
            if (String.IsNullOrEmpty(databaseFileName))
            {
                throw new ArgumentNullException("Database file name has not been specified.");
            }
            if (String.IsNullOrEmpty(dataModelFileName))
            {
                throw new ArgumentNullException("Data Model file name has not been specified.");
            }

            try
            {
                // A null interface is replaced by a new instance local to this call.
                if (dataInterface == null) dataInterface = new DataInterface();

                // An explicit connection string wins. Otherwise one is built from the database
                // file name, here without a trailing semicolon; for example "cases.bdbx" gives
                // "data source=cases.bdbx".
                if (string.IsNullOrEmpty(connectionString))
                {
                    var sb = new StringBuilder();
                    if (!string.IsNullOrWhiteSpace(databaseFileName))
                    {
                        sb.Append(string.Format("{0}={1}", "data source", databaseFileName));
                    }

                    dataInterface.ConnectionInfo.SetConnectionString(sb.ToString(), Util.GetInternalPWD());
                }
                else
                {
                    dataInterface.ConnectionInfo.SetConnectionString(connectionString, Util.GetInternalPWD());
                }

                dataInterface.LibrarySearchPath = librarySearchPath;
                dataInterface.DataModelFileName = dataModelFileName;

                dataInterface.ConnectionInfo.DbProviderFactory.Name = "Blaise Data Provider";
                dataInterface.ConnectionInfo.DbProviderFactory.InvariantName =
                    "PritaNor.Blaise.Data.Provider";
                dataInterface.ConnectionInfo.DbProviderFactory.Description =
                    "Blaise Data Provider for .NET";
                dataInterface.ConnectionInfo.DbProviderFactory.Type = "PritaNor.Blaise.Data.Provider.BlaiseFactory, PritaNor.Blaise.Data.Provider";

                var dm = dataInterface.DataModel;

                // DataSource is not set by this method, so the interface must already carry one.
                // For any source not listed here only the connection and provider data are filled
                // in and no tables are defined.
                switch (dataInterface.ConnectionInfo.DataSource)
                {
                    case DataSourceTypeEnum.SQLite:
                        dataInterface.DataPartitionType = DataPartitionTypeEnum.Stream;
                        // CreateTableDefinitions clears any catalogs first and builds unnamed
                        // catalog and schema entries, without versioning.
                        CreateTableDefinitions(dataInterface, false, null, null);
                        break;
                    case DataSourceTypeEnum.Text:
                        // Text sources get the single-table partition, but no table definitions
                        // are built on this path.
                        dataInterface.DataPartitionType = DataPartitionTypeEnum.SingleTable;
                        break;
                    case DataSourceTypeEnum.XML:
                        dataInterface.DataPartitionType = DataPartitionTypeEnum.Stream;
                        // XML sources get only the default FormInfo table;
                        // AddDefaultTableStructure throws when the interface has no loaded data
                        // model.
                        AddDefaultTableStructure(dataInterface);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates a BlaiseDataInterface object located in a new file.
        /// </summary>
        /// <param name="dataModelFileName">Name of the data model file name.</param>
        public static DataInterface CreateBlaiseDataInterface(string dataModelFileName)
        {
            try
            {
                // Both names are derived from the model file name. A model file named Census in
                // folder "data" gives the interface file "data/Census.bdix" and the database file
                // "Census.bdbx". The database name has no folder because Path.GetFileName strips
                // it.
                var bdixFileName = Path.ChangeExtension(dataModelFileName, ".bdix");
                var bdbxFilename = Path.GetFileName(Path.ChangeExtension(dataModelFileName, ".bdbx"));
                
                return CreateBlaiseDataInterface(dataModelFileName, bdbxFilename, bdixFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the and saves an empty BlaiseDataInterface. Only the table defintions are prepared.
        /// </summary>
        /// <param name="dataModelFileName">Name of the data model file.</param>
        /// <param name="databaseFileName">Name of the data file</param>
        /// <param name="dataInterfaceFileName">Name of the data interface file.</param>
        public static DataInterface CreateBlaiseDataInterface(string dataModelFileName, string databaseFileName,
            string dataInterfaceFileName)
        {
            // No library search path is passed, and the data source defaults to SQLite.
            return CreateBlaiseDataInterface(dataModelFileName, databaseFileName, dataInterfaceFileName, null);
        }

        /// <summary>
        /// Creates the and saves an empty BlaiseDataInterface. Only the table defintions are prepared.
        /// </summary>
        /// <param name="dataModelFileName">Name of the data model file.</param>
        /// <param name="databaseFileName">Name of the data file</param>
        /// <param name="dataInterfaceFileName">Name of the data interface file.</param>
        /// <param name="librarySearchPath">Library search path.</param>
        public static DataInterface CreateBlaiseDataInterface(string dataModelFileName, string databaseFileName, 
            string dataInterfaceFileName, string librarySearchPath, DataSourceTypeEnum dataSourceType = DataSourceTypeEnum.SQLite)
        {
            if (String.IsNullOrEmpty(dataInterfaceFileName))
            {
                throw new ArgumentNullException("DataInterface file name has not been specified.");
            }
            if (String.IsNullOrEmpty(databaseFileName))
            {
                throw new ArgumentNullException("Database file name has not been specified.");
            }
            if (String.IsNullOrEmpty(dataModelFileName))
            {
                throw new ArgumentNullException("Data Model file name has not been specified.");
            }

            DataInterface dataInterface = null;

            try
            {
                dataInterface = new DataInterface();

                var sb = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(databaseFileName))
                {
                    sb.Append(string.Format("{0}={1};", "data source", databaseFileName));
                }

                dataInterface.ConnectionInfo.SetConnectionString(sb.ToString(), Util.GetInternalPWD());

                dataInterface.FileName = dataInterfaceFileName;
                dataInterface.LibrarySearchPath = librarySearchPath;
                dataInterface.DataModelFileName = dataModelFileName;
                dataInterface.ConnectionInfo.DataSource = dataSourceType;
                dataInterface.ConnectionInfo.DbProviderFactory.Name = "Blaise Data Provider";
                dataInterface.ConnectionInfo.DbProviderFactory.InvariantName =
                    "PritaNor.Blaise.Data.Provider";
                dataInterface.ConnectionInfo.DbProviderFactory.Description =
                    "Blaise Data Provider for .NET";
                dataInterface.ConnectionInfo.DbProviderFactory.Type = "PritaNor.Blaise.Data.Provider.BlaiseFactory, PritaNor.Blaise.Data.Provider";

                var dm = dataInterface.DataModel;

                // This path always uses the Stream partition. The table definitions are built
                // after the model file name and search path are set, because the data model is
                // prepared from this interface.
                dataInterface.DataPartitionType = DataPartitionTypeEnum.Stream;
                CreateTableDefinitions(dataInterface, false, null, null);
                
                // Only the interface file is written; the database itself is created later by
                // CreateBlaiseDatabase or CreateDatabaseObjects.
                SaveToFile(dataInterface, dataInterfaceFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dataInterface;
        }

        /// <summary>
        /// Create the table defintions for the specified BlaiseDataInterface object.
        /// The data interface should be part of a Data set in a BlaiseLink object. Call Save if
        /// changes were made in the data interface object. The actual database objects
        /// are not created.
        /// </summary>
        /// <param name="dataInterface">The data interface.</param>
        /// <param name="prepareForDataVersioning">if set to <c>true</c> sets up data versioning.</param>
        public static void CreateTableDefinitions(DataInterface dataInterface, bool prepareForDataVersioning, string catalogName, string schemaName)
        {
            IPreparedDatamodel preparedDataModel = null;

            // A null dataRecord is passed on, so the main overload builds the record from this
            // prepared model.
            preparedDataModel = DataModelFactory.GetPreparedDataModel(dataInterface);

            if (preparedDataModel == null)
            {
                throw new ArgumentNullException("Cannot create table definitions, because the data model could not be read.");
            }

            CreateTableDefinitions(dataInterface, preparedDataModel, prepareForDataVersioning, catalogName, schemaName, null);
        }


        /// <summary>
        /// Rebuilds the complete table structure of the interface for its DataPartitionType. Tables
        /// are only defined here; CreateDatabaseObjects makes them in the database. catalogName and
        /// schemaName may be null, giving unnamed entries.
        /// </summary>
        public static void CreateTableDefinitions(DataInterface dataInterface, 
            IPreparedDatamodel preparedDataModel, bool prepareForDataVersioning, string catalogName, string schemaName,
            IDataRecord dataRecord)
        {
            CommandBuilderBase commandBuilder = null;

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }
            if (preparedDataModel == null)
            {
                throw new ArgumentNullException("Data model has not been assigned.");
            }

            // Existing definitions are cleared, so calling this again rebuilds the structure
            // instead of adding duplicate tables.
            if (dataInterface.Catalogs.Count > 0) dataInterface.Catalogs.Clear();

            // With an Unknown data source nothing is built: the interface is left without catalogs
            // and OnStructureComplete is not raised.
            if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown)
            {
                switch (dataInterface.ConnectionInfo.DataSource)
                {
                    case DataSourceTypeEnum.SQLite:
                    case DataSourceTypeEnum.SQLiteFile:
                        // A command builder is only used when a connection string is present.
                        // Without one, names are not passed through the provider's identifier
                        // rules, versioning is off and no sequences are defined.
                        if (!String.IsNullOrWhiteSpace(dataInterface.ConnectionInfo.GetConnectionString(Util.GetInternalPWD())))
                        {
                            commandBuilder = SQLiteCommandBuilder.Value;
                        }
                        break;
                    case DataSourceTypeEnum.Text:
                        break;
                }

                // An identifier column is expected for database sources with a builder and for
                // XML. This flag lets CreatePrimaryKeyColumns add a FormID key when the model has
                // no primary key.
                bool hasIdentifierColumn = (commandBuilder != null || dataInterface.ConnectionInfo.DataSource == DataSourceTypeEnum.XML);
                // Only the two Generic partition types use the fixed Blaise_* table names and the
                // FormID plus DMKey key.
                bool generic = dataInterface.DataPartitionType == DataPartitionTypeEnum.GenericInDepth || 
                    dataInterface.DataPartitionType == DataPartitionTypeEnum.GenericStream;
                // Built once and used as a template. AddPrimaryKeyColumns and CreateDmlTable copy
                // these into new Column objects, so tables never share column instances.
                Columns pkColumns = CreatePrimaryKeyColumns(commandBuilder, preparedDataModel, generic, prepareForDataVersioning, hasIdentifierColumn);
                List<IField> dataFields = null;

                // A caller-supplied record is reused; otherwise one is created from the model.
                if (dataRecord == null)
                {
                    dataRecord = DataFactory.GetDataRecord(preparedDataModel);
                }

                var catalog = new Catalog();
                catalog.Name = catalogName;
                var schema = new Schema();
                schema.Name = schemaName;
                catalog.Schemas.Add(schema.Name, schema);
                dataInterface.Catalogs.Add(catalogName, catalog);
                // Both counters are passed by reference, so a flat table split can continue at the
                // field where the previous table stopped and number the next table.
                int tableIndex = 0;
                int fieldIndex = 0;

                switch (dataInterface.DataPartitionType)
                {
                    // One wide table with a column per data field. It is split into more tables
                    // when a builder limits the column count, and has no FormInfo or Dml tables.
                    case DataPartitionTypeEnum.SingleTable:
                        dataFields = CreateDataFieldsFromDataRecord(dataRecord, false);
                        CreateFlatDataTable(dataInterface, preparedDataModel.Name, commandBuilder, preparedDataModel,
                            dataFields, schema, generic, prepareForDataVersioning, false, ref fieldIndex, ref tableIndex, 
                            pkColumns);
                        break;

                    // Versioning stays on only when the builder supports it. The CaseInfo table is
                    // built before FormInfo because CreateFormInfoTable makes its own FormID the
                    // identifier only when no CaseInfo table exists yet.
                    case DataPartitionTypeEnum.InDepth:

                        prepareForDataVersioning = prepareForDataVersioning && 
                            commandBuilder != null && commandBuilder.SupportsVersioning;

                        if (prepareForDataVersioning)
                        {
                            CreateCaseInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, pkColumns);
                            CreateKeyInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);
                        }
                        CreateFormInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);

                        // Block fields are left out, because CreateInDepthTable iterates this list
                        // as data fields.
                        dataFields = CreateDataFieldsFromDataRecord(dataRecord, false);
                        CreateInDepthTable(dataInterface, commandBuilder, preparedDataModel, dataFields, schema, generic, pkColumns);
                        CreateFieldPropertyTable(dataInterface, commandBuilder, preparedDataModel, dataFields, schema, generic, pkColumns);
                        CreateCheckInfoTable(dataInterface, commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        CreateIDInfoTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        CreateDmlTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);

                        break;

                    // Same set of tables as InDepth, preceded by the DataModelInfo table that
                    // holds one row per data model.
                    case DataPartitionTypeEnum.GenericInDepth:

                        CreateDataModelTable(commandBuilder, preparedDataModel, schema, generic);

                        prepareForDataVersioning = prepareForDataVersioning &&
                            commandBuilder != null && commandBuilder.SupportsVersioning;

                        if (prepareForDataVersioning)
                        {
                            CreateCaseInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, pkColumns);
                            CreateKeyInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);
                        }

                        CreateFormInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);

                        dataFields = CreateDataFieldsFromDataRecord(dataRecord, false);
                        CreateInDepthTable(dataInterface, commandBuilder, preparedDataModel, dataFields, schema, generic, pkColumns);
                        CreateFieldPropertyTable(dataInterface, commandBuilder, preparedDataModel, dataFields, schema, generic, pkColumns);
                        CreateCheckInfoTable(dataInterface, commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        CreateIDInfoTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        CreateDmlTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);

                        break;

                    case DataPartitionTypeEnum.FlatBlocks:

                        // generic is already false for this partition type; the assignment keeps
                        // it false for all FlatBlocks tables.
                        generic = false;
                        prepareForDataVersioning = prepareForDataVersioning && 
                            commandBuilder != null &&  commandBuilder.SupportsVersioning;

                        if (prepareForDataVersioning)
                        {
                            CreateCaseInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, pkColumns);
                            CreateKeyInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);
                        }

                        CreateFormInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);
                        // No fields and no model are passed, so the flat block table gets only the
                        // key columns and takes its name from the interface's loaded DataModel.
                        CreateFlatBlockDataTable(dataInterface, commandBuilder, null, schema, prepareForDataVersioning, ref fieldIndex, ref tableIndex, pkColumns, null);

                        dataFields = CreateDataFieldsFromDataRecord(dataRecord, false);
                        CreateInDepthTable(dataInterface, commandBuilder, preparedDataModel, dataFields, schema, generic, pkColumns);
                        CreateFieldPropertyTable(dataInterface, commandBuilder, preparedDataModel, dataFields, schema, generic, pkColumns);
                        CreateCheckInfoTable(dataInterface, commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        CreateIDInfoTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        CreateDmlTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);

                        break;

                    // Stream keeps each form in the DataStream column of the FormInfo table. XML
                    // sources skip the Dml table because they have no database to hold it.
                    case DataPartitionTypeEnum.Stream:

                        prepareForDataVersioning = prepareForDataVersioning &&
                            commandBuilder != null && commandBuilder.SupportsVersioning;

                        if (prepareForDataVersioning)
                        {
                            CreateCaseInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, pkColumns);
                            CreateKeyInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);
                        }

                        CreateFormInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);

                        if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.XML)
                        {
                            CreateDmlTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        }
                        break;

                    // Unlike the other partitions, KeyInfo and CaseInfo are built here regardless
                    // of versioning, and KeyInfo comes first. Because CaseInfo already exists when
                    // FormInfo is built, the FormInfo FormID is not made an identifier.
                    case DataPartitionTypeEnum.GenericStream:

                        CreateDataModelTable(commandBuilder, preparedDataModel, schema, generic);

                        CreateKeyInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);
                        CreateCaseInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, pkColumns);
                        CreateFormInfoTable(dataInterface, commandBuilder, preparedDataModel, dataRecord, schema, generic, prepareForDataVersioning, pkColumns);

                        CreateDmlTable(commandBuilder, preparedDataModel, schema, generic, pkColumns);
                        break;
                }

                // Trigram tables only exist for database sources. The loop stops at the first
                // trigram key because AddTrigramTables itself creates a table for every trigram
                // key of the model.
                if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.XML &&
                    dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Text)
                {
                    foreach (IKeyDefinition metaDef in preparedDataModel.Keys)
                    {
                        if (metaDef.Kind == KeyKind.Trigram)
                        {
                            AddTrigramTables(dataInterface, preparedDataModel, schema);
                            break;
                        }
                    }
                }

                // For a model named Census this defines "SEQ_DMKey_Census" and
                // "SEQ_FormID_Census", each passed through the builder's CreateIdentifierFromName.
                if (commandBuilder != null && commandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.Sequence)
                {
                    CreateSequence(dataInterface, commandBuilder, schema,
                        string.Format("SEQ_{0}_{1}", "DMKey", preparedDataModel.Name),
                        Sequence.SequenceTypeEnum.DMKey);
                    CreateSequence(dataInterface, commandBuilder, schema,
                        string.Format("SEQ_{0}_{1}", "FormID", preparedDataModel.Name),
                        Sequence.SequenceTypeEnum.FormID);
                }

                if (OnStructureComplete != null)
                {
                    OnStructureComplete(dataInterface, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Adds trigram support to an interface that may already have tables. It reuses the first
        /// schema when none is given and skips each trigram table type that already exists, so a
        /// repeated call adds nothing new.
        /// </summary>
        private static void AddTrigramTables(DataInterface dataInterface, IPreparedDatamodel dataModel, Schema schema)
        {
            CommandBuilderBase commandBuilder = null;

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }
            if (dataModel == null)
            {
                throw new ArgumentNullException("DataModel has not been assigned.");
            }
            if (schema == null)
            {
                // The fallback takes the first schema of the first catalog; with no catalogs or
                // schemas this throws.
                if (dataInterface.Catalogs.Count > 0 && dataInterface.Catalogs[0].Schemas.Count > 0)
                {
                    schema = dataInterface.Catalogs[0].Schemas[0];
                }
                if (schema == null)
                {
                    throw new ArgumentNullException("Schema has not been specified.");
                }
            }

            if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown)
            {
                // Only SQLite with a connection string yields a builder. Any other source ends in
                // the exception at the bottom of this method, because trigram tables need a
                // database.
                switch (dataInterface.ConnectionInfo.DataSource)
                {
                    case DataSourceTypeEnum.SQLite:
                        if (!String.IsNullOrWhiteSpace(dataInterface.ConnectionInfo.GetConnectionString(Util.GetInternalPWD())))
                        {
                            commandBuilder = SQLiteCommandBuilder.Value;
                        }
                        break;
                    default:
                        break;
                }
            }

            bool generic = dataInterface.IsGeneric;

            if (commandBuilder != null)
            {
                bool prepareForDataVersioning = false;

                // Versioning is inferred from the existing FormInfo table having a BeginStamp
                // column, so the trigram keys match the keys of the stored forms.
                Table formInfo = dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);

                if (formInfo != null)
                {
                    prepareForDataVersioning = (formInfo.Columns.GetFirstColumnByType(ColumnTypeEnum.BeginStamp) != null);
                }

                Columns dmlPkColumns = CreatePrimaryKeyColumns(commandBuilder, dataModel, generic, prepareForDataVersioning, commandBuilder != null);

                // One trigram table per trigram key, built only when the interface has no trigram
                // table yet.
                if (dataInterface.GetFirstTableByType(Table.TableTypeEnum.Trigram) == null)
                {
                    foreach (IKeyDefinition keyDef in dataModel.Keys)
                    {
                        if (keyDef.Kind == KeyKind.Trigram)
                        {
                            CreateTrigramTable(commandBuilder, dataModel, schema, generic, dmlPkColumns, dataInterface, keyDef);
                        }
                    }
                }
                if (dataInterface.GetFirstTableByType(Table.TableTypeEnum.TrigramNumber) == null)
                {
                    CreateTrigramNumberTable(commandBuilder, dataModel, schema, generic, dmlPkColumns);
                }
                if (dataInterface.GetFirstTableByType(Table.TableTypeEnum.TrigramSearch) == null)
                {
                    CreateTrigramSearchTable(commandBuilder, dataModel, schema, generic, dmlPkColumns);
                }

                if (OnStructureComplete != null)
                {
                    OnStructureComplete(dataInterface, EventArgs.Empty);
                }
            }
            else
            {
                throw new ArgumentNullException(string.Format("Cannot add trigram tables, because the data source is missing or unknown"));
            }
        }

        /// <summary>
        /// Creates a new empty data model, returned in the out parameter dataModel, and raises OnStructureComplete.
        /// No DataInterface is created; null is returned.
        /// </summary>
        public static DataInterface CreateForExistingTable(ConnectionInfo connectionInfo, string tableName, string schemaName, string catalogName, out IDataModel dataModel)
        {
            // The connection, table and name parameters are not read. The event still fires, with
            // a null sender.
            DataInterface dataInterface = null;
            dataModel = MetaFactory.CreateDataModel();

            if (OnStructureComplete != null)
            {
                OnStructureComplete(dataInterface, EventArgs.Empty);
            }
            return dataInterface;
        }

        /// <summary>
        /// Loads the DataInterface object from an XML DataInterface file
        /// </summary>
        /// <param name="fileName">Fully qualified path to the data interface file</param>
        /// <param name="password">Password</param>
        /// <param name="syncWithFileSystem">Syncs the datasource with the file system</param>
        public static DataInterface LoadFromFile(string fileName, string password = null,
            bool syncWithFileSystem = false)
        {
            // Loading and saving are done by Internals; this class only forwards the calls.
            return Internals.LoadFromFile(fileName, password, syncWithFileSystem);
        }

        /// <summary>
        /// Saves the DataInterface object to an XML DataInterface file
        /// </summary>
        /// <param name="dataInterface">DataInterface to save</param>
        /// <param name="fileName">Fully qualified path to the data interface file</param>
        public static void SaveToFile(DataInterface dataInterface, string fileName)
        {
            Internals.SaveToFile(dataInterface, fileName);
        }

        /// <summary>
        /// Creates a ConnectionInfo object from the specified DataInterface file
        /// </summary>
        /// <param name="fileName">Fully qualified path to the data interface file</param>
        public static ConnectionInfo CreateConnectionInfoFromFile(string fileName, string password = null)
        {
            ConnectionInfo connectionInfo = null;
            try
            {
                // The password is forwarded as given; a null password uses whatever default
                // Internals applies.
                connectionInfo = Internals.CreateConnectionInfoFromFile(fileName, password);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return connectionInfo;
        }

        /// <summary>
        /// Saves the specified ConnectionInfo object to the specified DataInterface file. If the file already existed
        /// it is overwritten!
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        /// <param name="fileName">fileName of the new DataInterface</param>
        public static void SaveToFile(ConnectionInfo connectionInfo, string fileName)
        {
            try
            {
                Internals.SaveToFile(connectionInfo, fileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the database objects in the underlying database. Errors are silently captured
        /// </summary>
        /// <param name="dataInterface">DataInterface to be used when creating the objects</param>
        public static string CreateMissingDatabaseObjects(DataInterface dataInterface, ConnectionBase connection, bool dropExisting)
        {
            // Tries to create every defined table, its primary key and its indexes. Each step has
            // its own empty catch, so a table that already exists or a statement that fails does
            // not stop the remaining objects.
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            // The model is prepared again from the interface's files, not taken from an already
            // loaded DataModel.
            var dataModel = DataModelFactory.GetPreparedDataModel(dataInterface);
            if (dataModel == null)
            {
                throw new ArgumentNullException("Cannot create database objects, because the data model could not be read");
            }

            if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown)
            {
                string connectionString = dataInterface.ConnectionInfo.GetConnectionString(Util.GetInternalPWD());

                // One field dictionary is built from the record and shared by all tables, so a
                // QuestionName column is resolved without rebuilding it per table.
                var dataRecord = DataFactory.GetDataRecord(dataModel);
                var dataFieldsDict = CreateDataFieldsDictionaryFromDataRecord(dataRecord);

                // Only tables are handled here; sequences are not created. A null connection makes
                // each helper throw, and those errors are swallowed too.
                foreach (Catalog cat in dataInterface.Catalogs.Values)
                {
                    foreach (Schema sch in cat.Schemas.Values)
                    {
                        foreach (Table table in sch.Tables.Values)
                        {
                            try
                            {
                                // With dropExisting true an existing table is dropped first,
                                // losing its data. With false, an existing table makes the create
                                // fail silently, and the key and index steps are still tried.
                                CreateDatabaseTable(dataInterface, connection, dataFieldsDict, table, dropExisting, CreateOptionEnum.Execute, false);
                            }
                            catch { }
                            try
                            {
                                AddPrimaryKey(dataInterface, table, connection, CreateOptionEnum.Execute, false);
                            }
                            catch { }
                            try
                            {
                                CreateIndexes(dataInterface, table, connection, CreateOptionEnum.Execute, false);
                            }
                            catch { }
                        }
                    }
                }
            }


            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Creates the database objects. Maps the BWF tables to the database. The specified
        /// data interface should contain valid table definitions and columns.
        /// </summary>
        public static string CreateDatabaseObjects(DataInterface dataInterface, bool dropExisting, 
            CreateOptionEnum createOption, bool reportErrors = false, bool blaise4CompatibleXml = false, 
            IDataRecord dataRecord = null)
        {
            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned");
            }

            IPreparedDatamodel dataModel = null;
            
            // An already loaded model is preferred over reading the model file again.
            if (dataInterface.DataModel != null)
            {
                dataModel = dataInterface.DataModel;
            }
            else
            {
                dataModel = DataModelFactory.GetPreparedDataModel(dataInterface);
            }

            if (dataModel == null)
            {
                throw new ArgumentNullException("Cannot create database objects, because the data model could not be read");
            }

            // GetConnection throws when the interface has no connection string or provider name,
            // even for Text and XML sources. It returns null for sources other than SQLite, which
            // the using statement accepts.
            using (ConnectionBase connection = GetConnection(dataInterface))
            {
                return CreateDatabaseObjects(dataInterface, dataModel, connection, dropExisting, createOption, reportErrors, blaise4CompatibleXml, dataRecord);
            }
        }

        /// <summary>
        /// Creates the database objects. Maps the BWF tables to the database. The specified
        /// data interface should contain valid table definitions and columns.
        /// </summary>
        public static string CreateDatabaseObjects(DataInterface dataInterface, IPreparedDatamodel dataModel, ConnectionBase connection, bool dropExisting, 
            CreateOptionEnum createOption, bool reportErrors = false, bool blaise4CompatibleXml = false,
            IDataRecord dataRecord = null)
        {
            // The same walk as CreateMissingDatabaseObjects, but it stops at the first error when
            // reportErrors is true, handles sequences, and can return the statements as a script.
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }
            if (dataModel == null)
            {
                throw new ArgumentNullException("DataModel has not been assigned.");
            }

            // Three cases: database sources need a connection and get tables, keys, indexes and
            // sequences; Text and XML get a data file; Unknown gets nothing and returns an empty
            // string.
            if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown &&
                dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Text &&
                dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.XML)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("Connection has not been set.");
                }

                // The field dictionary is built once from the interface's model and shared by all
                // tables.
                var dataFieldsDict = CreateDataFieldsDictionaryFromDataInterface(dataInterface);

                foreach (Catalog cat in dataInterface.Catalogs.Values)
                {
                    foreach (Schema sch in cat.Schemas.Values)
                    {
                        foreach (Table table in sch.Tables.Values)
                        {

                            // Per table the order is create table, primary key, indexes, since
                            // keys and indexes need the table. Script mode forces reportErrors off
                            // and collects the returned text.
                            if (createOption == CreateOptionEnum.Execute)
                            {
                                CreateDatabaseTable(dataInterface, connection, dataFieldsDict, table, dropExisting, createOption, reportErrors);
                                AddPrimaryKey(dataInterface, table, connection, createOption, reportErrors);
                                CreateIndexes(dataInterface, table, connection, createOption, reportErrors);
                            }
                            else
                            {
                                objectDefinitions.AppendLine(CreateDatabaseTable(dataInterface, connection, dataFieldsDict, table, dropExisting, createOption, false));
                                objectDefinitions.AppendLine(AddPrimaryKey(dataInterface, table, connection, createOption, false));
                                objectDefinitions.AppendLine(CreateIndexes(dataInterface, table, connection, createOption, false));
                            }
                        }
                        // Sequences are handled after all tables of the schema. Errors from
                        // dropping a sequence are never reported.
                        foreach (Sequence sequence in sch.Sequences.Values)
                        {
                            if (dropExisting)
                            {
                                DropSequence(dataInterface, sequence, connection, createOption, false);
                            }
                            CreateSequence(dataInterface, sequence, connection, createOption, reportErrors);
                        }
                    }
                }
            }
            else if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown)
            {
                var dataFile = dataInterface.ConnectionInfo.GetRootedDataFile(Util.GetInternalPWD());
                // The single | evaluates both sides. The file is created when it does not exist
                // yet, or recreated, losing its content, when dropExisting is true.
                if (!File.Exists(dataFile) | dropExisting)
                {
                    switch (dataInterface.ConnectionInfo.DataSource)
                    {
                        case DataSourceTypeEnum.Text:

                            if (dataRecord == null)
                            {
                                dataRecord = DataFactory.GetDataRecord(dataModel);
                            }

                            // The text file gets a header line, followed by a newline, when the
                            // connection string asks for one.
                            CreateTextFile(dataFile, dataInterface, dataModel, dataRecord);
                            break;
                        case DataSourceTypeEnum.XML:

                            // XML files start as an empty Dataset element named after nothing but
                            // the model, ready for records to be added.
                            CreateXmlFileWithStartElement(dataFile, dataModel.Name, blaise4CompatibleXml);
                            break;

                    }
                }
            }
            // In Script mode each table adds three lines (table, key, indexes); a step that
            // returns an empty string leaves a blank line.
            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Creates an XML data file that already contains a startelement
        /// </summary>
        /// <param name="fileName">Name of the xml file.</param>
        /// <param name="datamodelName">Name of the datamodel.</param>
        /// <param name="blaise4Compatible">if set to <c>true</c> [blaise4 compatible].</param>
        public static void CreateXmlFileWithStartElement(string fileName, string datamodelName, bool blaise4Compatible)
        {
            // The writer disposes at the end of the block, which flushes the declaration and root
            // element and closes the file; an existing file is overwritten.
            using (var writer = new System.Xml.XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Dataset");

                // In compatible mode the root gets namespace declarations and a schemaLocation
                // that ends in the model name plus ".xsd", for example "Census.xsd".
                if (blaise4Compatible)
                {
                    writer.WriteAttributeString("xmlns", "blaise", null, "http://namespaces.example/Blaise/BlaiseTypes");
                    writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xsi", "schemaLocation", null,
                        string.Format("http://www.w3.org/2001/XMLSchema-instance {0}.xsd", datamodelName));
                }

                // WriteFullEndElement writes an explicit end tag instead of a self-closing root,
                // so the file has a separate closing Dataset tag.
                writer.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Creates a new Blaise Text file
        /// </summary>
        /// <param name="fileName">Name and path of the file.</param>
        /// <param name="dataInterface">The data interface.</param>
        /// <param name="dataModel">The data model.</param>
        /// <param name="dataRecord">The data record.</param>
        internal static void CreateTextFile(string fileName, DataInterface dataInterface, IPreparedDatamodel dataModel,
            IDataRecord dataRecord)
        {
            // The header is always followed by a newline on this path.
            CreateTextFile(fileName, dataInterface, dataModel, true, dataRecord);
        }

        /// <summary>
        /// Creates a new Blaise Text file
        /// </summary>
        /// <param name="fileName">Name and path of the file.</param>
        /// <param name="dataInterface">The data interface.</param>
        /// <param name="dataModel">The data model.</param>
        /// <param name="appendNewLine">if set to <c>true</c> will append a newline to the header.</param>
        /// <param name="dataRecord">The data record.</param>
        internal static void CreateTextFile(string fileName, DataInterface dataInterface, IPreparedDatamodel dataModel,
            bool appendNewLine, IDataRecord dataRecord = null)
        {
            // Creates the file, or truncates an existing one to zero length, and releases it at
            // once. The file therefore exists and is empty even when no header is written.
            using (File.Create(fileName))
            {
            }

            // The Header setting in the connection string decides whether anything is written
            // beyond the empty file.
            var csb = new BlaiseConnectionStringBuilder(dataInterface.ConnectionInfo.GetConnectionString(Util.GetInternalPWD()));

            if (csb.Header)
            {
                // The record is only built when a header is needed, because the header is derived
                // from its fields.
                if (dataRecord == null)
                {
                    dataRecord = DataFactory.GetDataRecord(dataModel);
                }

                var tfs = new TextFileSettings(csb);
                var headerContents = new System.Text.StringBuilder();
                TextFileUtils.TextFileUtils.WriteHeader(dataRecord, headerContents, tfs, false);

                if (appendNewLine)
                {
                    headerContents.AppendLine();
                }

                // The header overwrites the empty file, using the encoding from the text file
                // settings.
                using (var sw = new StreamWriter(fileName, false, tfs.Encoding))
                {
                    sw.Write(headerContents.ToString());
                }
            }
        }

        /// <summary>
        /// Creates a new Blaise Text file
        /// </summary>
        /// <param name="dataInterface">The BWF data interface. The model must be present on the
        /// datainterface. The filename must be set on the ConnectionInfo property</param>
        /// <param name="appendNewLine">if set to <c>true</c> will append a newline to the header.</param>
        public static void CreateTextFile(DataInterface dataInterface, bool appendNewLine)
        {
            // The interface's loaded DataModel is used and no record is passed, so the record is
            // built from that model when a header is needed.
            CreateTextFile(dataInterface.ConnectionInfo.GetRootedDataFile(Util.GetInternalPWD()), dataInterface, 
                dataInterface.DataModel, appendNewLine);
        }

        /// <summary>
        /// Builds one CREATE TABLE statement from a table definition. Each column's ColumnType is
        /// mapped to a column type. QuestionName columns take their type from the matching data
        /// field or field definition. The statement is run or returned as text, and dataFields may
        /// be null or empty, in which case it is built on first need.
        /// </summary>
        internal static string CreateDatabaseTable(DataInterface dataInterface, ConnectionBase connection, 
            Dictionary<string, IDataField> dataFields, Table table, bool dropExisting, 
            CreateOptionEnum createOption, bool reportErrors = false)
        {
            string identifier = null;
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }
            if (connection != null)
            {
                CommandBuilderBase commandBuilder = connection.CommandBuilder;

                // The drop runs before the create so the table is rebuilt from scratch. Inside
                // this block dropExisting is true, so the condition in the catch is false and drop
                // errors, such as a missing table, are never passed on.
                if (dropExisting)
                {
                    try
                    {
                        DropTableStatementBase dropTableStatement = commandBuilder.CreateDropTable();
                        dropTableStatement.ObjectName = table.FullyQualifiedName;

                        if (createOption == CreateOptionEnum.Execute)
                        {
                            using (IDbCommand command = connection.CreateCommand())
                            {
                                command.CommandText = dropTableStatement.GetCommandText();
                                connection.ExecuteNonQuery(command);
                            }
                        }
                        else
                        {
                            objectDefinitions.AppendLine(dropTableStatement.GetCommandText());
                        }
                    }
                    catch (Exception ex)
                    {
                        if (dropExisting == false && reportErrors)
                        {
                            throw ex;
                        }
                    }
                }

                CreateTableStatementBase createTableStatement = commandBuilder.CreateCreateTable();
                createTableStatement.ObjectName = table.FullyQualifiedName;

                // dataModel and metaDef are cached across the columns of this table, so
                // FlatBlockData tables load the model and resolve their block type only once.
                ColumnDefinition cd = null;
                bool allowNulls = false;
                IDataField dataField = null;
                IDataModel dataModel = null;
                IMetaDefinition metaDef = null;
                IMetaDefinition metaDefTemp = null;

                foreach (Column column in table.Columns.Values)
                {
                    dataField = null;
                    metaDefTemp = null;
                    // Each column starts nullable. Cases that set allowNulls to false make the
                    // column NOT NULL in the statement.
                    allowNulls = true;

                    switch (column.ColumnType)
                    {
                        case ColumnTypeEnum.Month:

                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.BlaiseProcessInfo:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            break;

                        case ColumnTypeEnum.BeginStamp:

                            cd = new ColumnDefinition(DataTypeEnum.TimeStamp);
                            // BeginStamp may only be null in the DataModelInfo table; elsewhere it
                            // is part of the key or must be filled.
                            allowNulls = (table.TableType == Table.TableTypeEnum.DataModelInfo);
                            break;

                        case ColumnTypeEnum.BWHeader:

                            cd = new ColumnDefinition(DataTypeEnum.Binary);
                            break;

                        case ColumnTypeEnum.CheckId:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.CheckKind:

                            cd = new ColumnDefinition(DataTypeEnum.Short);
                            break;

                        case ColumnTypeEnum.CheckStatus:

                            cd = new ColumnDefinition(DataTypeEnum.Short);
                            break;

                        case ColumnTypeEnum.CheckDecimalNumber:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 50);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.Mode:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            break;

                        case ColumnTypeEnum.DefaultTrue:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 10);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.QuestionName:

                            // Ordinary tables find the field in the case-insensitive dictionary by
                            // the column's FieldName, for example "Person.Age". A missing field
                            // ends in an ArgumentNullException that carries the field name and the
                            // original message.
                            if (table.TableType != Table.TableTypeEnum.FlatBlockData)
                            {
                                if (dataFields == null || dataFields.Count == 0)
                                {
                                    // The dictionary is built once and stored in the parameter, so
                                    // the remaining columns of this table reuse it.
                                    dataFields = CreateDataFieldsDictionaryFromDataInterface(dataInterface);
                                }

                                try
                                {
                                    dataField = dataFields[column.FieldName];
                                    // Key columns are NOT NULL; other question columns allow nulls
                                    // because a question may be unanswered.
                                    allowNulls = column.IsPrimaryKeyColumn == false;
                                    cd = GetColumnDefinition(column, dataField);
                                }
                                catch (Exception ex)
                                {
                                    throw new ArgumentNullException(string.Format("Error while creating database table. Could not find column definiton for field {0}\r\nThe following error has occurred: {1}", column.FieldName, ex.Message));
                                }
                            }
                            else
                            {
                                // FlatBlockData tables resolve fields through the data model's
                                // definitions. Key columns are searched across the model; columns
                                // of the model's own table are searched in its top-level
                                // definitions. All other columns are searched inside the block
                                // type named by the table's BlaiseObjectName.
                                if (dataModel == null)
                                {
                                    dataModel = DataModelFactory.GetDataModel(dataInterface);
                                }

                                if (dataModel != null)
                                {
                                    if (column.IsPrimaryKeyColumn)
                                    {
                                        metaDefTemp = dataModel.Definitions.GetDefinition(column.FieldName, DefinitionKind.Object, true, out identifier);
                                    }
                                    else if (StringComparer.OrdinalIgnoreCase.Equals(dataModel.Name, table.BlaiseObjectName))
                                    {
                                        metaDefTemp = dataModel.Definitions.GetDefinition(column.FieldName, DefinitionKind.Object, false, out identifier);
                                    }
                                    else
                                    {
                                        if (metaDef == null)
                                        {
                                            metaDef = dataModel.Definitions.GetDefinition(table.BlaiseObjectName, DefinitionKind.Type, true, out identifier);
                                        }
                                        if (metaDef != null && metaDef is IBlockDefinition)
                                        {
                                            metaDefTemp = (metaDef as IBlockDefinition).Definitions.GetDefinition(column.FieldName, DefinitionKind.Object, false, out identifier);
                                        }
                                    }
                                }
                                if (metaDefTemp != null && metaDefTemp is IFieldDefinition)
                                {
                                    allowNulls = (column.IsPrimaryKeyColumn == false);
                                    cd = GetColumnDefinition(column, metaDefTemp as IFieldDefinition);
                                }
                            }

                            break;

                        case ColumnTypeEnum.DataEntryBehaviour:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            break;

                        case ColumnTypeEnum.DateTimeData:

                            cd = new ColumnDefinition(DataTypeEnum.TimeStamp);
                            break;

                        case ColumnTypeEnum.DMKey:

                            // In the DataModelInfo table DMKey gets the Counter type, because it
                            // is that table's identifier. Other tables store DMKey as a Long.
                            if (table.TableType == Table.TableTypeEnum.DataModelInfo)
                            {
                                cd = new ColumnDefinition(DataTypeEnum.Counter);
                                allowNulls = false;
                            }
                            else
                            {
                                cd = new ColumnDefinition(DataTypeEnum.Long);
                                allowNulls = false;
                            }
                            break;

                        case ColumnTypeEnum.DMName:

                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            allowNulls = column.IsPrimaryKeyColumn == false;
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.DPT:

                            cd = new ColumnDefinition(DataTypeEnum.Short);
                            allowNulls = column.IsPrimaryKeyColumn == false;
                            break;

                        case ColumnTypeEnum.EndStamp:

                            cd = new ColumnDefinition(DataTypeEnum.TimeStamp);
                            break;

                        case ColumnTypeEnum.Integer:

                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.FormID:

                            // FormID gets the Counter type where it is the form's identifier: in
                            // CaseInfo, in a column marked as identifier, or in a lone table of
                            // unknown type. For example, without a CaseInfo table the FormInfo
                            // FormID is marked identifier and gets Counter; with one, it is a
                            // Long.
                            if (table.TableType == Table.TableTypeEnum.CaseInfo
                                || column.IsIdentifierColumn
                                || (table.TableType == Table.TableTypeEnum.Unknown && dataInterface.TableCount == 1))
                            {
                                cd = new ColumnDefinition(DataTypeEnum.Counter);
                            }
                            else
                            {
                                cd = new ColumnDefinition(DataTypeEnum.Long);
                            }
                            allowNulls = false;

                            break;

                        case ColumnTypeEnum.FieldId:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.InputChannel:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            break;

                        case ColumnTypeEnum.GUID:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 40);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.RangeTo:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.IntegerData:
                            cd = new ColumnDefinition(DataTypeEnum.Long);
                            break;

                        case ColumnTypeEnum.State:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.IsSuppressed:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.ItemId:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.ItemName:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            // ItemName may be null only in the IDInfo table, whose key is ItemType
                            // plus ItemID.
                            if (table.TableType == Table.TableTypeEnum.IDInfo)
                            {
                                allowNulls = true;
                            }
                            else
                            {
                                allowNulls = false;
                            }
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.ItemType:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 10);
                            allowNulls = false;
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.KeyName:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            cd.NoCase = true;
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.KeyValue:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.Position:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.PropertyName:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.RangeFrom:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.InstrumentStatus:
                            cd = new ColumnDefinition(DataTypeEnum.Short);
                            break;

                        case ColumnTypeEnum.RealData:
                            cd = new ColumnDefinition(DataTypeEnum.Double);
                            break;

                        case ColumnTypeEnum.RangeHigh:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.SaveStatus:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.RangeLow:
                            cd = new ColumnDefinition(DataTypeEnum.Integer);
                            break;

                        case ColumnTypeEnum.SerialNumber:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.StringData:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.Comment:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 255);
                            break;

                        case ColumnTypeEnum.SpecialAnswer:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar);
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.DataStream:
                            cd = new ColumnDefinition(DataTypeEnum.Binary);
                            break;

                        case ColumnTypeEnum.TextData:
                            cd = new ColumnDefinition(DataTypeEnum.Memo);
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.TextType:
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 10);
                            allowNulls = false;
                            cd.NoCase = true;
                            break;

                        case ColumnTypeEnum.TimeCreated:
                            cd = new ColumnDefinition(DataTypeEnum.TimeStamp);
                            break;

                        case ColumnTypeEnum.Trigram:
                            // Three characters, one trigram per row.
                            cd = new ColumnDefinition(DataTypeEnum.VarChar, 3);
                            allowNulls = false;
                            break;

                        case ColumnTypeEnum.BlobData:
                            cd = new ColumnDefinition(DataTypeEnum.Binary);
                            break;

                        case ColumnTypeEnum.ValidationStatus:
                            cd = new ColumnDefinition(DataTypeEnum.Short);
                            break;

                        case ColumnTypeEnum.Unknown:
                            cd = new ColumnDefinition(DataTypeEnum.Binary);
                            break;
                    }

                    // The database column takes the definition's Name, which may differ from the
                    // Blaise field name after identifier cleanup.
                    cd.ColumnName = column.Name;

                    createTableStatement.Columns.Add(column.Name, cd, allowNulls);
                }

                try
                {
                    // Builders that cannot add a primary key with ALTER TABLE get the key columns
                    // inside CREATE TABLE. Otherwise AddPrimaryKey adds the key after the table
                    // exists.
                    if (commandBuilder.CanAddPrimaryKeyViaAlterTableStatement == false)
                    {
                        AddCreateTablePrimaryKey(dataInterface, table, createTableStatement, false);

                        if (createOption == CreateOptionEnum.Execute)
                        {
                            connection.ExecuteNonQuery(createTableStatement);
                        }
                        else
                        {
                            // Script text is followed by the builder's statement terminator so
                            // several statements can be run as one script.
                            objectDefinitions.Append(createTableStatement.GetCommandText());
                            objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                        }

                    }
                    else
                    {
                        if (createOption == CreateOptionEnum.Execute)
                        {
                            connection.ExecuteNonQuery(createTableStatement);
                        }
                        else
                        {
                            objectDefinitions.Append(createTableStatement.GetCommandText());
                            objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Create errors, for example when the table already exists, are only passed on
                    // when reportErrors is true.
                    if (reportErrors)
                    {
                        throw ex;
                    }
                }
            }
            else
            {
                // A connection is needed even in Script mode, because the statements come from its
                // command builder.
                throw new ArgumentException("Unable to determine connection to the underlying database");
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Creates the specified table in the underlying database. This is done using the CreateDatabaseTable source
        /// </summary>
        /// <param name="dataInterface">DataInterface that contains the caller's definition of the table</param>
        /// <param name="table">The table.</param>
        /// <param name="reportErrors">Indicates wheter the errors should be passed on to the caller</param>
        /// <exception cref="System.ArgumentException">Unable to determine connection to the underlying database</exception>
        public static string CreateDatabaseTable(DataInterface dataInterface, Table table, ConnectionBase connection, 
            bool dropExisting, CreateOptionEnum createOption, bool reportErrors = false)
        {
            Dictionary<string, IDataField> dataFields = null;

            try
            {
                // The field dictionary is built ahead only for tables of unknown type and flat
                // block tables. For other types the internal overload builds it when it reaches
                // the first QuestionName column.
                if (table.TableType == Table.TableTypeEnum.Unknown || table.TableType == Table.TableTypeEnum.FlatBlockData)
                {
                    dataFields = CreateDataFieldsDictionaryFromDataInterface(dataInterface);
                }

                return CreateDatabaseTable(dataInterface, connection, dataFields, table, dropExisting, createOption, reportErrors);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Drops all indexes, the primary key included, so that data can be loaded before
        /// CreateAllIndexes rebuilds them. An error stops the walk; without reportErrors the script
        /// collected so far is returned.
        /// </summary>
        public static string DropIndexes(DataInterface dataInterface, CreateOptionEnum createOption, bool reportErrors = false)
        {
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            using (ConnectionBase connection = GetConnection(dataInterface))
            {
                if (connection != null)
                {
                    try
                    {
                        connection.OpenConnection();

                        foreach (Catalog cat in dataInterface.Catalogs.Values)
                        {
                            foreach (Schema sch in cat.Schemas.Values)
                            {
                                foreach (Table table in sch.Tables.Values)
                                {
                                    foreach (Index index in table.Indexes.Values)
                                    {
                                        // Non-primary indexes are dropped by name.
                                        if (index.IndexType != Index.IndexTypeEnum.Primary)
                                        {
                                            if (createOption == CreateOptionEnum.Execute)
                                            {
                                                DropIndex(dataInterface, index, connection, createOption, reportErrors);
                                            }
                                            else
                                            {
                                                objectDefinitions.AppendLine(DropIndex(dataInterface, index, connection, createOption, false));
                                            }
                                        }
                                        else
                                        {
                                            // A primary key added with ALTER TABLE is dropped the
                                            // same way.
                                            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
                                            {
                                                if (createOption == CreateOptionEnum.Execute)
                                                {
                                                    DropPrimaryKey(dataInterface, table, connection, createOption, reportErrors);
                                                }
                                                else
                                                {
                                                    objectDefinitions.AppendLine(DropPrimaryKey(dataInterface, table, connection, createOption, reportErrors));
                                                }
                                            }
                                            else if (table.IdentifierColumn != null)
                                            {
                                                //table has identifier column on which we have set a unique index.
                                                if (createOption == CreateOptionEnum.Execute)
                                                {
                                                    // On builders without ALTER support, a primary index
                                                    // on a table with an identifier column was created
                                                    // as a unique index by CreateIndexes, so it is
                                                    // dropped as an index.
                                                    DropIndex(dataInterface, index, connection, createOption, reportErrors);
                                                }
                                                else
                                                {
                                                    objectDefinitions.AppendLine(DropIndex(dataInterface, index, connection, createOption, false));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (reportErrors)
                        {
                            throw ex;
                        }
                        else
                        {
                            return objectDefinitions.ToString();
                        }
                    }
                }
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Counterpart of DropIndexes: adds the primary key and all indexes for every defined
        /// table, which must already exist in the database.
        /// </summary>
        public static string CreateAllIndexes(DataInterface dataInterface, CreateOptionEnum createOption, bool reportErrors = false)
        {
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            using (ConnectionBase connection = GetConnection(dataInterface))
            {
                if (connection != null)
                {
                    try
                    {
                        connection.OpenConnection();

                        foreach (Catalog cat in dataInterface.Catalogs.Values)
                        {
                            foreach (Schema sch in cat.Schemas.Values)
                            {
                                foreach (Table table in sch.Tables.Values)
                                {
                                    if (createOption == CreateOptionEnum.Execute)
                                    {
                                        AddPrimaryKey(dataInterface, table, connection, createOption, reportErrors);
                                        CreateIndexes(dataInterface, table, connection, createOption, reportErrors);
                                    }
                                    else
                                    {
                                        objectDefinitions.AppendLine(AddPrimaryKey(dataInterface, table, connection, createOption, false));
                                        objectDefinitions.AppendLine(CreateIndexes(dataInterface, table, connection, createOption, false));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (reportErrors)
                        {
                            throw ex;
                        }
                        else
                        {
                            return objectDefinitions.ToString();
                        }
                    }
                }
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Drops the database objects. The data interface definition is used.
        /// </summary>
        /// <param name="dataInterface">DataInterface that contains teh user's definitions of the objects</param>
        /// <param name="reportErrors">Indicates wheter the errors should be passed on to the caller</param>
        /// <exception cref="System.ArgumentNullException">DataInterface has not been assigned.</exception>
        public static string DropDatabaseObjects(DataInterface dataInterface, CreateOptionEnum createOption, bool reportErrors = false)
        {
            // Drops all tables and then the sequences of each schema. Nothing is dropped when the
            // interface has no data model file name. The connection is closed in the finally block
            // whether or not an error occurs.
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            using (ConnectionBase connection = GetConnection(dataInterface))
            {
                try
                {
                    // Without a data model file name nothing is dropped and an empty string is
                    // returned.
                    if (string.IsNullOrWhiteSpace(dataInterface.DataModelFileName) == false)
                    {
                        foreach (Catalog cat in dataInterface.Catalogs.Values)
                        {
                            foreach (Schema sch in cat.Schemas.Values)
                            {
                                foreach (Table table in sch.Tables.Values)
                                {
                                    if (createOption == CreateOptionEnum.Execute)
                                    {
                                        DropDatabaseTable(dataInterface, table, connection, createOption, reportErrors);
                                    }
                                    else
                                    {
                                        objectDefinitions.AppendLine(DropDatabaseTable(dataInterface, table, connection, createOption, false));
                                    }
                                }
                                foreach (Sequence sequence in sch.Sequences.Values)
                                {
                                    if (createOption == CreateOptionEnum.Execute)
                                    {
                                        DropSequence(dataInterface, sequence, connection, createOption, reportErrors);
                                    }
                                    else
                                    {
                                        objectDefinitions.AppendLine(DropSequence(dataInterface, sequence, connection, createOption, false));
                                    }
                                }
                            }
                        }
                    }

                    return objectDefinitions.ToString();
                }
                catch (Exception ex)
                {
                    if (reportErrors)
                    {
                        throw ex;
                    }
                    else
                    {
                        return objectDefinitions.ToString();
                    }
                }
                finally
                {
                    if (connection != null)
                    {
                        connection.CloseConnection();
                    }
                }
            }
        }

        /// <summary>
        /// Drops the specified index from the underlying database. The index should have been part of 
        /// the data interface.
        /// </summary>
        /// <param name="dataInterface">DataInterface that contains the index's definition</param>
        /// <param name="index">The index.</param>
        /// <param name="reportErrors">Indicates wheter the errors should be passed on to the caller</param>
        /// <exception cref="System.ArgumentNullException">DataInterface has not been assigned.</exception>
        /// <exception cref="System.ArgumentException">Unable to determine connection to the underlying database</exception>
        public static string DropIndex(DataInterface dataInterface, Index index, ConnectionBase connection, 
            CreateOptionEnum createOption, bool reportErrors = false)
        {
            // The statement names only the index, not its table.
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            if (connection != null)
            {
                CommandBuilderBase commandBuilder = connection.CommandBuilder;

                try
                {
                    DropIndexStatementBase dropIndexStatement = commandBuilder.CreateDropIndex();
                    dropIndexStatement.ObjectName = index.Name;

                    if (createOption == CreateOptionEnum.Execute)
                    {
                        connection.ExecuteNonQuery(dropIndexStatement);
                    }
                    else
                    {
                        objectDefinitions.Append(dropIndexStatement.GetCommandText());
                        objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                    }
                }
                catch (Exception ex)
                {
                    if (reportErrors)
                    {
                        throw ex;
                    }
                }
            }
            else
            {
                throw new ArgumentException("Unable to determine connection to the underlying database");
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Drops the specified primary key from the underlying database.
        /// </summary>
        /// <param name="dataInterface">DataInterface that contains the table's definition</param>
        /// <param name="table">The table.</param>
        /// <param name="reportErrors">Indicates wheter the errors should be passed on to the caller</param>
        /// <exception cref="System.ArgumentNullException">DataInterface has not been assigned.</exception>
        /// <exception cref="System.ArgumentException">Unable to determine connection to the underlying database</exception>
        public static string DropPrimaryKey(DataInterface dataInterface, Table table, 
            ConnectionBase connection, CreateOptionEnum createOption, bool reportErrors = false)
        {
            // A table without a primary index, or a builder that cannot change keys with ALTER
            // TABLE, produces nothing and an empty string.
            Index primaryKey = table.GetPrimaryKey();
            StringBuilder objectDefinitions = new StringBuilder();

            if (primaryKey != null)
            {
                if (dataInterface == null)
                {
                    throw new ArgumentNullException("DataInterface has not been assigned.");
                }

                if (connection != null)
                {
                    CommandBuilderBase commandBuilder = connection.CommandBuilder;

                    if (commandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
                    {

                        DropPrimaryKeyStatementBase dropPrimaryKeyStatement = commandBuilder.CreateDropPrimaryKey();
                        dropPrimaryKeyStatement.ObjectName = table.FullyQualifiedName;

                        try
                        {
                            if (createOption == CreateOptionEnum.Execute)
                            {
                                connection.ExecuteNonQuery(dropPrimaryKeyStatement);
                            }
                            else
                            {
                                objectDefinitions.Append(dropPrimaryKeyStatement.GetCommandText());
                                objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (reportErrors)
                            {
                                throw ex;
                            }
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("Unable to determine connection to the underlying database");
                }

            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Drops the specified table from the underlying database. the table definition should be part
        /// of the specified data interface
        /// </summary>
        /// <param name="dataInterface">DataInterface that contains the table's definition</param>
        /// <param name="table">The table.</param>
        /// <param name="reportErrors">Indicates wheter the errors should be passed on to the caller</param>
        /// <exception cref="System.ArgumentNullException">DataInterface has not been assigned.</exception>
        /// <exception cref="System.ArgumentException">Unable to determine connection to the underlying database</exception>
        public static string DropDatabaseTable(DataInterface dataInterface, Table table, 
            ConnectionBase connection, CreateOptionEnum createOption, bool reportErrors = false)
        {
            // Drops one table. Errors such as a missing table are only passed on when reportErrors
            // is true.
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            if (connection != null)
            {
                CommandBuilderBase commandBuilder = connection.CommandBuilder;

                try
                {
                    DropTableStatementBase dropTableStatement = commandBuilder.CreateDropTable();
                    dropTableStatement.ObjectName = table.FullyQualifiedName;

                    if (createOption == CreateOptionEnum.Execute)
                    {
                        connection.ExecuteNonQuery(dropTableStatement);
                    }
                    else
                    {
                        objectDefinitions.Append(dropTableStatement.GetCommandText());
                        objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                    }
                }
                catch (Exception ex)
                {
                    if (reportErrors)
                    {
                        throw ex;
                    }
                }
            }
            else
            {
                throw new ArgumentException("Unable to determine connection to the underlying database");
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Maps a model field definition to a column type. Numbers become Double or Long, or
        /// Decimal when they need more than 15 digits. Strings with a maximum length become VarChar
        /// of that length with NoCase set. AbstractString keeps the Unknown type.
        /// </summary>
        private static ColumnDefinition GetColumnDefinition(Column column, IFieldDefinition fieldDefinition)
        {
            ColumnDefinition retval = null;

            DataTypeEnum dataType = DataTypeEnum.Unknown;
            var precision = -1;
            var noCase = false;

            if (fieldDefinition != null)
            {
                // TypeUtils.Unfold is applied first, so the switch sees the structure of the type
                // returned by it.
                var blaiseType = TypeUtils.Unfold(fieldDefinition.BlaiseType);

                switch (blaiseType.TypeStructure)
                {
                    case TypeStructure.AbstractString:

                        // Do not change to string, this breaks datetime handling
                        break;

                    case TypeStructure.Boolean:

                        dataType = DataTypeEnum.Boolean;
                        break;

                    case TypeStructure.Classification:

                        dataType = DataTypeEnum.VarChar;
                        break;

                    case TypeStructure.Date:

                        dataType = DataTypeEnum.Date;
                        break;

                    case TypeStructure.AbstractDate:

                        dataType = DataTypeEnum.Date;
                        break;

                    case TypeStructure.DateTime:

                        dataType = DataTypeEnum.DateTime;
                        break;

                    case TypeStructure.Enumeration:

                        dataType = DataTypeEnum.Integer;
                        break;

                    case TypeStructure.Number:

                        var numberTypeField = blaiseType as INumberType;
                        if (numberTypeField.AsValueType is Meta.ValueTypes.IRealType)
                        {
                            dataType = DataTypeEnum.Double;
                        }
                        else
                        {
                            dataType = DataTypeEnum.Long;
                        }

                        // A maximum length over 15 digits goes to Decimal at once, skipping the
                        // range test.
                        if (numberTypeField.MaxLength.HasValue)
                        {
                            if (numberTypeField.MaxLength.Value > 15)
                            {
                                dataType = DataTypeEnum.Decimal;
                                break;
                            }
                        }

                        // Ranges beyond 15 nines also go to Decimal. For example, a range up to
                        // 1,000,000,000,000,000 gives Decimal, while one up to 999,999,999,999,999
                        // stays Double or Long.
                        if (numberTypeField.MaxValue.Value > 999999999999999m || 
                            numberTypeField.MinValue.Value < -999999999999999m)
                        {
                            dataType = DataTypeEnum.Decimal;
                        }

                        break;

                    case TypeStructure.Set:

                        dataType = DataTypeEnum.VarChar;
                        break;

                    case TypeStructure.String:

                        var stringTypeField = blaiseType as IStringType;
                        
                        // Only a fixed maximum length gives a sized VarChar with NoCase; an open
                        // string stays an unsized VarChar with NoCase unset.
                        if (stringTypeField.MaxLength.HasValue)
                        {
                            precision = stringTypeField.MaxLength.Value;
                            noCase = true;
                        }

                        dataType = DataTypeEnum.VarChar;
                        break;

                    case TypeStructure.Time:

                        dataType = DataTypeEnum.DateTime;
                        break;

                    case TypeStructure.Table:

                        dataType = DataTypeEnum.VarChar;
                        break;

                    default:

                        dataType = DataTypeEnum.VarChar;
                        break;
                }
            }

            if (precision != -1)
            {
                retval = new ColumnDefinition(dataType, precision);
            }
            else
            {
                retval = new ColumnDefinition(dataType);
            }
            retval.NoCase = noCase;

            return retval;
        }

        /// <summary>
        /// Maps a field definition to an ADO.NET DbType. Unlike GetColumnDefinition, the type is
        /// not unfolded first. A null definition and unlisted structures give String.
        /// </summary>
        public static DbType GetDbType(IFieldDefinition fieldDefinition)
        {
            DbType dbType = DbType.String;

            if (fieldDefinition != null)
            {
                switch (fieldDefinition.BlaiseType.TypeStructure)
                {
                    case TypeStructure.Boolean:

                        dbType = DbType.Boolean;
                        break;

                    case TypeStructure.Classification:

                        dbType = DbType.String;
                        break;

                    case TypeStructure.Date:

                        dbType = DbType.DateTime;
                        break;

                    case TypeStructure.AbstractDate:

                        dbType = DbType.DateTime;
                        break;

                    case TypeStructure.DateTime:

                        dbType = DbType.DateTime;
                        break;

                    case TypeStructure.Enumeration:

                        dbType = DbType.Int32;
                        break;

                    case TypeStructure.Number:

                        // Numbers are Int64 unless they have decimals; for example, a number with
                        // 2 decimals gives Double, and one with 0 decimals stays Int64.
                        var numberTypeField = fieldDefinition.BlaiseType as INumberType;

                        dbType = DbType.Int64;

                        if (numberTypeField.Decimals.HasValue)
                        {
                            if (numberTypeField.Decimals.Value > 0)
                            {
                                dbType = DbType.Double;
                            }
                        }
                        break;

                    case TypeStructure.Set:

                        dbType = DbType.String;
                        break;

                    case TypeStructure.String:

                        dbType = DbType.String;
                        break;

                    case TypeStructure.Time:

                        dbType = DbType.DateTime;
                        break;

                    case TypeStructure.Table:

                        dbType = DbType.String;
                        break;

                    default:

                        dbType = DbType.String;
                        break;
                }
            }

            return dbType;
        }

        /// <summary>
        /// Maps a runtime data field, by the DataType of its value, to a column type. A null field,
        /// a null value or a data type without a case gives the Unknown type.
        /// </summary>
        private static ColumnDefinition GetColumnDefinition(Column column, IDataField dataField)
        {
            // The 15-digit bounds used by the numeric cases below.
            const long MIN_NUMERIC_VALUE = -999999999999999;
            const long MAX_NUMERIC_VALUE = 999999999999999;

            ColumnDefinition retval = null;

            DataTypeEnum dataType = DataTypeEnum.Unknown;
            int precision = -1;
            bool noCase = false;

            Meta.Runtime.Types.IStringType stringTypeField = null;
            Meta.Runtime.Types.INumberType numberTypeField = null;

            if (dataField != null && dataField.Value != null)
            {
                DataType valueType = dataField.Value.DataType;

                switch (valueType)
                {
                    case DataType.Date:

                        dataType = DataTypeEnum.Date;

                        break;

                    case DataType.Datetime:

                        dataType = DataTypeEnum.DateTime;

                        break;

                    case DataType.Boolean:

                        // Booleans are stored as VarChar text here, while the definition-based
                        // mapping uses Boolean.
                        dataType = DataTypeEnum.VarChar;

                        break;

                    case DataType.Enumeration:

                        dataType = DataTypeEnum.Short;

                        break;

                    case DataType.Real:

                        dataType = DataTypeEnum.Double;
                        // The field's numeric type is looked up from its meta entity to read the
                        // range; a range past the 15-digit bounds switches the column to Decimal.
                        numberTypeField = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as Meta.Runtime.Types.INumberType;

                        if (numberTypeField.MaxValue > MAX_NUMERIC_VALUE || numberTypeField.MinValue < MIN_NUMERIC_VALUE)
                        {
                            dataType = DataTypeEnum.Decimal;
                        }
                        break;

                    case DataType.Integer:

                        dataType = DataTypeEnum.Long;

                        // Same range test as for reals. For example, an integer range up to
                        // 1,000,000,000,000,000 exceeds 999,999,999,999,999 and gives Decimal.
                        numberTypeField = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as Meta.Runtime.Types.INumberType;

                        if (numberTypeField.MaxValue > MAX_NUMERIC_VALUE || numberTypeField.MinValue < MIN_NUMERIC_VALUE)
                        {
                            dataType = DataTypeEnum.Decimal;
                        }
                        break;

                    case DataType.Set:

                        dataType = DataTypeEnum.VarChar;

                        break;

                    case DataType.String:

                        dataType = DataTypeEnum.VarChar;
                        // A string type with a maximum length gives VarChar of that length with
                        // NoCase set; an open string stays an unsized VarChar.
                        stringTypeField = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as Meta.Runtime.Types.IStringType;
                        
                        if (stringTypeField.MaxLength.HasValue)
                        {
                            precision = stringTypeField.MaxLength.Value;
                            noCase = true;
                        }

                        break;
                }
            }

            if (precision != -1)
            {
                retval = new ColumnDefinition(dataType, precision);
            }
            else
            {
                retval = new ColumnDefinition(dataType);
            }
            retval.NoCase = noCase;

            return retval;
        }

        /// <summary>
        /// Creates one sequence by its stored name, which was already passed through
        /// CreateIdentifierFromName when the definition was made. With a null connection it does
        /// nothing and returns an empty string.
        /// </summary>
        public static string CreateSequence(DataInterface dataInterface, Sequence sequence, ConnectionBase connection,
            CreateOptionEnum createOption, bool reportErrors = false)
        {
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            if (connection != null)
            {
                CommandBuilderBase commandBuilder = connection.CommandBuilder;

                CreateSequenceStatementBase createSequenceStatement = commandBuilder.CreateCreateSequence();
                createSequenceStatement.ObjectName = sequence.Name;

                try
                {
                    if (createOption == CreateOptionEnum.Execute)
                    {
                        connection.ExecuteNonQuery(createSequenceStatement);
                    }
                    else
                    {
                        objectDefinitions.Append(createSequenceStatement.GetCommandText());
                        objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                    }
                }
                catch (Exception ex)
                {
                    if (reportErrors)
                    {
                        throw ex;
                    }
                }
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Mirrors CreateSequence. With a null connection it does nothing and returns an empty
        /// string.
        /// </summary>
        public static string DropSequence(DataInterface dataInterface, Sequence sequence, ConnectionBase connection, 
            CreateOptionEnum createOption, bool reportErrors = false)
        {
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            if (connection != null)
            {
                CommandBuilderBase commandBuilder = connection.CommandBuilder;

                DropSequenceStatementBase dropSequenceStatement = commandBuilder.CreateDropSequence();
                dropSequenceStatement.ObjectName = sequence.Name;

                try
                {
                    if (createOption == CreateOptionEnum.Execute)
                    {
                        connection.ExecuteNonQuery(dropSequenceStatement);
                    }
                    else
                    {
                        objectDefinitions.Append(dropSequenceStatement.GetCommandText());
                        objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                    }
                }
                catch (Exception ex)
                {
                    if (reportErrors)
                    {
                        throw ex;
                    }
                }
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Creates the table's secondary indexes. Primary indexes are skipped here, because they
        /// come from AddPrimaryKey or CREATE TABLE. The one exception is a table with an identifier
        /// column on a builder without ALTER TABLE key support: there the key is also created as a
        /// unique index, or as a non-unique index if unique indexes are not supported.
        /// </summary>
        public static string CreateIndexes(DataInterface dataInterface, Table table, ConnectionBase connection, CreateOptionEnum createOption, bool reportErrors = false)
        {
            StringBuilder objectDefinitions = new StringBuilder();

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            if (connection != null)
            {
                CommandBuilderBase commandBuilder = connection.CommandBuilder;

                foreach (Index index in table.Indexes.Values)
                {
                    if (index.IndexType == Index.IndexTypeEnum.Primary)
                    {
                        if (table.IdentifierColumn != null && commandBuilder.CanAddPrimaryKeyViaAlterTableStatement == false)
                        {
                            if (commandBuilder.CanCreateUniqueIndexes)
                            {

                                CreateUniqueIndexStatementBase createPrimaryKeyStatement =
                                    commandBuilder.CreateCreateUniqueIndex();
                                createPrimaryKeyStatement.ObjectName = table.FullyQualifiedName;
                                createPrimaryKeyStatement.IndexName = index.Name;

                                foreach (Column column in index.ColumnList)
                                {
                                    createPrimaryKeyStatement.Columns.Add(new Identifier(column.Name));
                                }

                                // Each statement has its own try, so one failing index does not
                                // prevent the others unless reportErrors is true.
                                try
                                {
                                    if (createOption == CreateOptionEnum.Execute)
                                    {
                                        connection.ExecuteNonQuery(createPrimaryKeyStatement);
                                    }
                                    else
                                    {
                                        objectDefinitions.Append(createPrimaryKeyStatement.GetCommandText());
                                        objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (reportErrors)
                                    {
                                        throw ex;
                                    }
                                }
                            }
                            else
                            {
                                CreateNonUniqueIndexStatementBase createNonUniqueIndexStatement = commandBuilder.CreateCreateNonUniqueIndex();
                                createNonUniqueIndexStatement.ObjectName = table.FullyQualifiedName;
                                createNonUniqueIndexStatement.IndexName = index.Name;

                                foreach (Column column in index.ColumnList)
                                {
                                    createNonUniqueIndexStatement.Columns.Add(new Identifier(column.Name));
                                }

                                try
                                {
                                    if (createOption == CreateOptionEnum.Execute)
                                    {
                                        connection.ExecuteNonQuery(createNonUniqueIndexStatement);
                                    }
                                    else
                                    {
                                        objectDefinitions.Append(createNonUniqueIndexStatement.GetCommandText());
                                        objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (reportErrors)
                                    {
                                        throw ex;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Index types other than NonUnique and Unique get no statement here.
                        if (index.IndexType == Index.IndexTypeEnum.NonUnique)
                        {
                            CreateNonUniqueIndexStatementBase createNonUniqueIndexStatement = commandBuilder.CreateCreateNonUniqueIndex();
                            createNonUniqueIndexStatement.ObjectName = table.FullyQualifiedName;
                            createNonUniqueIndexStatement.IndexName = index.Name;

                            foreach (Column column in index.ColumnList)
                            {
                                createNonUniqueIndexStatement.Columns.Add(new Identifier(column.Name));
                            }

                            try
                            {
                                if (createOption == CreateOptionEnum.Execute)
                                {
                                    connection.ExecuteNonQuery(createNonUniqueIndexStatement);
                                }
                                else
                                {
                                    objectDefinitions.Append(createNonUniqueIndexStatement.GetCommandText());
                                    objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (reportErrors)
                                {
                                    throw ex;
                                }
                            }
                        }
                        else if (index.IndexType == Index.IndexTypeEnum.Unique)
                        {
                            CreateUniqueIndexStatementBase createUniqueIndexStatement = commandBuilder.CreateCreateUniqueIndex();
                            createUniqueIndexStatement.ObjectName = table.FullyQualifiedName;
                            createUniqueIndexStatement.IndexName = index.Name;

                            foreach (Column column in index.ColumnList)
                            {
                                createUniqueIndexStatement.Columns.Add(new Identifier(column.Name));
                            }

                            try
                            {
                                if (createOption == CreateOptionEnum.Execute)
                                {
                                    connection.ExecuteNonQuery(createUniqueIndexStatement);
                                }
                                else
                                {
                                    objectDefinitions.Append(createUniqueIndexStatement.GetCommandText());
                                    objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (reportErrors)
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentException("Unable to determine connection to the underlying database");
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Adds the table's primary key with ALTER TABLE, its columns in key order. Builders
        /// without that support, or tables without a primary index, produce nothing, because CREATE
        /// TABLE already carries the key.
        /// </summary>
        public static string AddPrimaryKey(DataInterface dataInterface, Table table, ConnectionBase connection, 
            CreateOptionEnum createOption, bool reportErrors = false)
        {
            Index primaryKey = table.GetPrimaryKey();
            StringBuilder objectDefinitions = new StringBuilder();

            if (primaryKey != null)
            {
                if (dataInterface == null)
                {
                    throw new ArgumentNullException("DataInterface has not been assigned.");
                }
                if (connection != null)
                {
                    CommandBuilderBase commandBuilder = connection.CommandBuilder;

                    if (commandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
                    {
                        AddPrimaryKeyStatementBase createPrimaryKeyStatement = commandBuilder.CreateAddPrimaryKey();
                        createPrimaryKeyStatement.ObjectName = table.FullyQualifiedName;

                        foreach (Column column in primaryKey.ColumnList)
                        {
                            createPrimaryKeyStatement.Columns.Add(new Identifier(column.Name));
                        }

                        try
                        {
                            if (createOption == CreateOptionEnum.Execute)
                            {
                                connection.ExecuteNonQuery(createPrimaryKeyStatement);
                            }
                            else
                            {
                                objectDefinitions.Append(createPrimaryKeyStatement.GetCommandText());
                                objectDefinitions.AppendLine(commandBuilder.EOSCharacter);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (reportErrors)
                            {
                                throw ex;
                            }
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("Unable to determine connection to the underlying database");
                }
            }

            return objectDefinitions.ToString();
        }

        /// <summary>
        /// Copies the primary index's column names into the CREATE TABLE statement. A table without
        /// a primary index leaves the statement unchanged.
        /// </summary>
        public static void AddCreateTablePrimaryKey(DataInterface dataInterface, Table table, CreateTableStatementBase createTable, bool reportErrors = false)
        {
            Index primaryKey = table.GetPrimaryKey();

            try
            {
                if (primaryKey != null)
                {
                    foreach (Column column in table.GetPrimaryKey().ColumnList)
                    {
                        createTable.PrimaryKeyColumns.Add(new Identifier(column.Name));
                    }
                }
            }
            catch (Exception ex)
            {
                if (reportErrors)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Adds a basic table structure to the data interface. The data interface must have its data model loaded.
        /// This method will fail, if the data model has not been loaded first
        /// </summary>
        /// <param name="dataInterface">DataInterface that contains an uninitialized table structure</param>
        /// <exception cref="System.ArgumentNullException">Cannot add table structure, because the data model could not be determined for this DataInterface</exception>
        public static void AddDefaultTableStructure(DataInterface dataInterface)
        {
            if (dataInterface.DataModel == null)
            {
                throw new ArgumentNullException("Cannot add table structure, because the data model could not be determined for this DataInterface");
            }

            // The old structure is cleared and the partition set to Stream, so the result holds
            // exactly one unnamed catalog and schema with a single FormInfo table.
            dataInterface.Catalogs.Clear();
            dataInterface.DataPartitionType = DataPartitionTypeEnum.Stream;

            Catalog catalog = new Catalog();
            Schema schema = new Schema();
            catalog.Schemas.Add(schema.Name, schema);
            dataInterface.Catalogs.Add(null, catalog);

            // Without a builder, names are kept as written and no BeginStamp is added. addFormID
            // is true, so a model without a primary key gets a FormID key column.
            Columns pkColumns = CreatePrimaryKeyColumns(null, dataInterface.DataModel, false, false, true);

            CreateFormInfoTable(dataInterface, null, dataInterface.DataModel, dataInterface.DataRecord, schema, false, false, pkColumns);
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any call fails to compile.
        /// </summary>
        [Obsolete("QX: Never used, removed to separate Runtime from Designtime",true)]
        public static void AddTableDefinitionAndDataModelForTextFile(DataInterface dataInterface, string connectionString)
        {
        }

        /// <summary>
        /// Describes one existing database table as a single flat table and writes a matching data
        /// model source file. It reads column, index and index-column metadata from the connection
        /// and keeps only rows whose catalog, schema and table names match case-insensitively. The
        /// existing catalogs of the interface are replaced.
        /// </summary>
        public static void AddExistingTable(DataInterface dataInterface, Table table)
        {
            var connection = GetConnection(dataInterface);

            if (connection == null)
            {
                throw new ArgumentException("Error while adding table. Could not obtain a connection object for this connection");
            }

            string tableName = table.Name;
            string catalogName = null;
            string schemaName = null;

            if (table.Schema != null)
            {
                schemaName = table.Schema.Name;
            }

            if (table.Catalog != null)
            {
                catalogName = table.Catalog.Name;
            }

            // A simple model named after the table collects one field definition per usable column
            // and one key definition per index.
            var dataModel = new SimpleDataModel();
            dataModel.Name = tableName;
            dataModel.Description = string.Format("Data model for database table {0}", tableName);

            dataInterface.Catalogs.Clear();
            dataInterface.DataPartitionType = DataPartitionTypeEnum.SingleTable;

            if (connection != null)
            {
                DataSet dataSet = null;
                if (connection != null)
                {
                    dataSet = new DataSet();
                    // Parallel.Invoke with a single action runs it and waits for it to finish. The
                    // three schema reads therefore happen one after another, and
                    // DataSet.Tables.Add is never called from two threads at once.
                    Parallel.Invoke(() =>
                    {
                        DataTable schemaTable = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, null);
                        if (schemaTable != null)
                        {
                            dataSet.Tables.Add(schemaTable);
                        }
                    });
                    Parallel.Invoke(() =>
                    {
                        DataTable schemaTable = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes, null);
                        if (schemaTable != null)
                        {
                            dataSet.Tables.Add(schemaTable);
                        }
                    });
                    Parallel.Invoke(() =>
                    {
                        DataTable schemaTable = connection.GetSchema(ConnectionBase.SchemaTypeEnum.IndexColumns, null);
                        if (schemaTable != null)
                        {
                            dataSet.Tables.Add(schemaTable);
                        }
                    });
                }
                else
                {
                    throw new NotSupportedException("GetSchema is not supported for this connection");
                }
                if (dataSet != null)
                {
                    DataView dataView = null;

                    if (dataSet.Tables.Contains("Columns"))
                    {
                        dataView = new DataView(dataSet.Tables["Columns"]);
                        // Sorting by catalog, schema, table and ordinal keeps the columns in their
                        // database order.
                        dataView.Sort = "Catalog, Schema, Table, Ordinal";

                        Catalog catalog = null;
                        Schema schema = null;
                        Blaise.Data.Interface.Table interfaceTable = null;
                        Blaise.Data.Interface.Index interfaceIndex = null;

                        string catalogNameTmp = null;
                        string schemaNameTmp = null;
                        string tableNameTmp = null;
                        string indexNameTmp = null;
                        string dataTypeName = null;

                        foreach (DataRowView dataRowView in dataView)
                        {
                            catalogNameTmp = System.Convert.ToString(dataRowView["Catalog"]);
                            schemaNameTmp = System.Convert.ToString(dataRowView["Schema"]);
                            tableNameTmp = System.Convert.ToString(dataRowView["Table"]);

                            if (String.Compare(catalogNameTmp, catalogName, true) == 0 && 
                                String.Compare(schemaNameTmp, schemaName, true) == 0 && 
                                String.Compare(tableNameTmp, tableName, true) == 0)
                            {
                                // The catalog is looked up and created by the requested name. The
                                // schema and table are created with the names as the database
                                // reports them, and the index passes below look them up by those
                                // reported names.
                                if (dataInterface.Catalogs.Contains(catalogName))
                                {
                                    catalog = dataInterface.Catalogs[catalogName];
                                }
                                else
                                {
                                    catalog = new Catalog();
                                    catalog.Name = catalogName;
                                    dataInterface.Catalogs.Add(catalog);
                                }

                                if (catalog.Schemas.Contains(schemaName))
                                {
                                    schema = catalog.Schemas[schemaName];
                                }
                                else
                                {
                                    schema = new Schema();
                                    schema.Name = schemaNameTmp;
                                    catalog.Schemas.Add(schema);
                                }

                                if (schema.Tables.Contains(tableName))
                                {
                                    interfaceTable = schema.Tables[tableName];
                                }
                                else
                                {
                                    interfaceTable = new Blaise.Data.Interface.Table(tableNameTmp, Blaise.Data.Interface.Table.TableTypeEnum.FlatData);
                                    schema.Tables.Add(interfaceTable);
                                }

                                // Skip columns without a definition
                                dataTypeName = System.Convert.ToString(dataRowView["BlaiseDataType"]);
                                if (!string.IsNullOrWhiteSpace(dataTypeName))
                                {
                                    var column = new Column(System.Convert.ToString(dataRowView["Column"]), null);
                                    // The column keeps its database name, while its FieldName is
                                    // made into a valid Blaise name by Util.CreateValidBlaiseName.
                                    column.FieldName = Common.Util.CreateValidBlaiseName(column.Name);

                                    interfaceTable.Columns.Add(column);

                                    FieldDefinition fieldDefinition = new FieldDefinition();
                                    fieldDefinition.Name = column.FieldName;
                                    fieldDefinition.DataType = dataTypeName;

                                    fieldDefinition.IsNullable = System.Convert.ToString(dataRowView["IsNullable"]);
                                    dataModel.FieldDefinitions.Add(fieldDefinition);
                                }
                            }
                        }

                        // Indexes are only read when the Columns table was present, and index
                        // columns only when Indexes was present.
                        if (dataSet.Tables.Contains("Indexes"))
                        {
                            dataView = new DataView(dataSet.Tables["Indexes"]);
                            dataView.Sort = "Catalog, Schema, Table, Index";

                            foreach (DataRowView dataRowView in dataView)
                            {
                                catalogNameTmp = System.Convert.ToString(dataRowView["Catalog"]);
                                schemaNameTmp = System.Convert.ToString(dataRowView["Schema"]);
                                tableNameTmp = System.Convert.ToString(dataRowView["Table"]);
                                indexNameTmp = System.Convert.ToString(dataRowView["Index"]);

                                if (String.Compare(catalogNameTmp, catalogName, true) == 0 && 
                                    String.Compare(schemaNameTmp, schemaName, true) == 0 && 
                                    String.Compare(tableNameTmp, tableName, true) == 0)
                                {
                                    catalog = dataInterface.Catalogs[catalogNameTmp];
                                    schema = catalog.Schemas[schemaNameTmp];
                                    interfaceTable = schema.Tables[tableNameTmp];

                                    if (interfaceTable.Indexes.Contains(indexNameTmp))
                                    {
                                        interfaceIndex = interfaceTable.Indexes[indexNameTmp];
                                    }
                                    else
                                    {
                                        interfaceIndex = new Index();
                                        interfaceIndex.Name = indexNameTmp;

                                        string indexType = System.Convert.ToString(dataRowView["IndexType"]);

                                        // Only the exact text "PRIMARY" marks a primary key; every
                                        // other index type is recorded as non-unique.
                                        if (indexType == "PRIMARY")
                                        {
                                            interfaceIndex.IndexType = Blaise.Data.Interface.Index.IndexTypeEnum.Primary;
                                        }
                                        else
                                        {
                                            interfaceIndex.IndexType = Blaise.Data.Interface.Index.IndexTypeEnum.NonUnique;
                                        }

                                        interfaceTable.Indexes.Add(interfaceIndex);

                                        KeyDefinition keyDefinition = new KeyDefinition();
                                        keyDefinition.Name = indexNameTmp;
                                        keyDefinition.IndexType = interfaceIndex.IndexType.ToString();
                                        dataModel.KeyDefinitions.Add(keyDefinition);
                                    }
                                }
                            }

                            if (dataSet.Tables.Contains("IndexColumns"))
                            {
                                dataView = new DataView(dataSet.Tables["IndexColumns"]);
                                // Sorted by ordinal within each index, so key columns are added in
                                // their defined order.
                                dataView.Sort = "Catalog, Schema, Table, Index, Ordinal";

                                foreach (DataRowView dataRowView in dataView)
                                {
                                    catalogNameTmp = System.Convert.ToString(dataRowView["Catalog"]);
                                    schemaNameTmp = System.Convert.ToString(dataRowView["Schema"]);
                                    tableNameTmp = System.Convert.ToString(dataRowView["Table"]);
                                    indexNameTmp = System.Convert.ToString(dataRowView["Index"]);

                                    if (String.Compare(catalogNameTmp, catalogName, true) == 0 && String.Compare(schemaNameTmp, schemaName, true) == 0 && String.Compare(tableNameTmp, tableName, true) == 0)
                                    {
                                        catalog = dataInterface.Catalogs[catalogNameTmp];
                                        schema = catalog.Schemas[schemaNameTmp];
                                        interfaceTable = schema.Tables[tableNameTmp];
                                        interfaceIndex = interfaceTable.Indexes[indexNameTmp];

                                        interfaceIndex.ColumnList.Add(interfaceTable.Columns[System.Convert.ToString(dataRowView["Column"])]);

                                        Column column = interfaceTable.Columns[System.Convert.ToString(dataRowView["Column"])];

                                        // Each key definition with the same name, compared
                                        // case-insensitively, gets this column as a field. A
                                        // PRIMARY key also marks the column as a key column.
                                        foreach (KeyDefinition keyDefinition in dataModel.KeyDefinitions)
                                        {
                                            if (String.Compare(indexNameTmp, keyDefinition.Name, true) == 0)
                                            {
                                                if (String.Compare(keyDefinition.IndexType, "PRIMARY", true) == 0)
                                                {
                                                    column.IsPrimaryKeyColumn = true;
                                                }
                                                FieldDefinition fieldDefinition = new FieldDefinition();
                                                fieldDefinition.Name = column.FieldName;
                                                keyDefinition.FieldDefinitions.Add(fieldDefinition);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    dataView.Dispose();
                }
            }

            // Write the source

            if (dataModel.FieldDefinitions.Count > 0)
            {
                // The source file sits next to the interface file and takes the model file's name
                // with ".blax". For example, interface "data/Census.bdix" with model "Census.bmix"
                // gives "data/Census.blax". Without a model file name the interface name is used.
                // No file is written when no column matched.
                string file = null;

                if (!string.IsNullOrEmpty(dataInterface.FileName))
                {
                    if (!string.IsNullOrEmpty(dataInterface.DataModelFileName))
                    {
                        file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(dataInterface.FileName), System.IO.Path.GetFileName(dataInterface.DataModelFileName));
                        file = System.IO.Path.ChangeExtension(file, ".blax");
                    }
                    else
                    {
                        file = System.IO.Path.ChangeExtension(dataInterface.FileName, ".blax");
                    }
                    DataModelFactory.SaveSourceFile(dataModel, file, true);
                }
                else
                {
                    throw new ArgumentInvalidNameException("Error while extracting data model source file name. Cannot set determine source file name, because the data interface has no file name yet");
                }
            }

            // The connection is closed only when the method gets this far.
            connection.CloseConnection();
        }

        private static IBlockDefinition GetBlockDefinition(string blockDefName, object blockDefObject)
        {
            IBlockDefinition _foundBlockDefinition = null;
            IMetaDefinitionCollection definitions;

            if (blockDefObject is IDataModel)
            {
                definitions = ((IDataModel)blockDefObject).Definitions;
            }
            else
            {
                definitions = ((IBlockDefinition)blockDefObject).Definitions;
            }

            foreach (IMetaDefinition metaDef in definitions)
            {
                if (metaDef.DefinitionStructure == DefinitionStructure.Block)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(blockDefName, metaDef.Name))
                    {
                        _foundBlockDefinition = metaDef as IBlockDefinition;
                    }
                    else
                    {
                        _foundBlockDefinition = GetBlockDefinition(blockDefName, metaDef);
                    }
                    if (_foundBlockDefinition != null)
                    {
                        break;
                    }
                }
            }
            return _foundBlockDefinition;
        }

        private static IBlockDefinition GetBlockDefinition(string blockDefName, DataInterface dataInterface)
        {
            IBlockDefinition result = null;

            IDataModel dataModel = DataModelFactory.GetDataModel(dataInterface);
            if (dataModel != null)
            {
                result = GetBlockDefinition(blockDefName, dataModel);
            }
            return result;
        }

        /// <summary>
        /// Prefers the interface's loaded model and otherwise prepares it from the model file.
        /// Returns null when neither is available.
        /// </summary>
        private static Dictionary<string, IDataField> CreateDataFieldsDictionaryFromDataInterface(DataInterface dataInterface)
        {
            Dictionary<string, IDataField> dataFields = null;

            IPreparedDatamodel dataModel = null;

            if (dataInterface.DataModel != null)
            {
                dataModel = dataInterface.DataModel;
            }
            else if (string.IsNullOrWhiteSpace(dataInterface.DataModelFileName) == false)
            {
                dataModel = DataModelFactory.GetPreparedDataModel(dataInterface);
            }

            if (dataModel != null)
            {
                dataFields = CreateDataFieldsDictionaryFromDataRecord(DataFactory.GetDataRecord(dataModel));
            }

            return dataFields;
        }

        private static Dictionary<string, IDataField> CreateDataFieldsDictionaryFromDataRecord(IDataRecord dataRecord)
        {
            // Keys ignore case, so a column FieldName written in other casing still finds its
            // field.
            Dictionary<string, IDataField> dataFields = new Dictionary<string, IDataField>(StringComparer.OrdinalIgnoreCase);
            AddDataFieldsToDictionary(dataRecord.Fields, ref dataFields);
            return dataFields;
        }

        private static void AddDataFieldsToDictionary(IEnumerable<IField> fields, ref Dictionary<string, IDataField> dataFields)
        {
            foreach (IField field in fields)
            {
                AddDataFieldsToDictionary(field, ref dataFields);
            }
        }

        /// <summary>
        /// Walks the field tree depth first and adds data fields by FullName. Block fields are
        /// descended and every element of an array field is visited. A duplicate name makes Add
        /// throw, and the catch keeps the first entry.
        /// </summary>
        private static void AddDataFieldsToDictionary(IField field, ref Dictionary<string, IDataField> dataFields)
        {
            if (field is IDataField)
            {
                try
                {
                    dataFields.Add(field.FullName, field as IDataField);
                }
                catch
                { }
            }
            else if (field is IBlockField)
            {
                AddDataFieldsToDictionary(((IBlockField)field).Fields, ref dataFields);
            }
            else if (field is IArrayField)
            {
                foreach (IField fld in (IArrayField)field)
                {
                    AddDataFieldsToDictionary(fld, ref dataFields);
                }
            }
        }

        /// <summary>
        /// Returns the data fields in record order, depth first. With includeBlockFields a block
        /// field is added before its own children; array fields themselves are never added, only
        /// their elements.
        /// </summary>
        public static List<IField> CreateDataFieldsFromDataRecord(IDataRecord dataRecord, bool includeBlockFields)
        {
            List<IField> dataFields = new List<IField>();

            AddDataFieldsToList(dataRecord.Fields, ref dataFields, includeBlockFields);

            return dataFields;
        }


        private static void AddDataFieldsToList(IEnumerable<IField> fields, ref List<IField> dataFields, bool includeBlockFields)
        {
            foreach (IField field in fields)
            {
                AddDataFieldsToList(field, ref dataFields, includeBlockFields);
            }
        }

        private static void AddDataFieldsToList(IField field, ref List<IField> dataFields, bool includeBlockFields)
        {
            // Only fields whose definition kind is DataField are taken, so a whole subtree under
            // any other kind is skipped.
            if (field.Definition.FieldKind == FieldKind.DataField)
            {
                if (field is IDataField)
                {
                    dataFields.Add(field as IDataField);
                }
                else if (field is IBlockField)
                {
                    if (includeBlockFields)
                    {
                        dataFields.Add(field);
                    }
                    AddDataFieldsToList(((IBlockField)field).Fields, ref dataFields, includeBlockFields);
                }
                else if (field is IArrayField)
                {
                    foreach (IField fld in (IArrayField)field)
                    {
                        AddDataFieldsToList(fld, ref dataFields, includeBlockFields);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a connection from the interface's rooted connection string. Only SQLite and
        /// SQLiteFile sources get one; others return null. The caller owns the connection and
        /// disposes or closes it.
        /// </summary>
        public static ConnectionBase GetConnection(DataInterface dataInterface)
        {
            ConnectionBase connection = null;

            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned.");
            }

            if (String.IsNullOrWhiteSpace(dataInterface.ConnectionInfo.GetConnectionString(Util.GetInternalPWD())))
            {
                throw new ArgumentNullException("Cannot determine connection, because the connection string has not been specified.");
            }

            if (String.IsNullOrWhiteSpace(dataInterface.ConnectionInfo.DbProviderFactory.InvariantName))
            {
                throw new ArgumentNullException("Cannot determine connection, because the provider information is missing in the DataInterface.");
            }

            if (dataInterface.ConnectionInfo.DataSource != DataSourceTypeEnum.Unknown)
            {
                switch (dataInterface.ConnectionInfo.DataSource)
                {
                    case DataSourceTypeEnum.SQLite:
                    case DataSourceTypeEnum.SQLiteFile:

                        connection = new SQLiteConnection(dataInterface.ConnectionInfo.GetRootedConnectionString(Util.GetInternalPWD()), false);
                        break;
                }
            }

            return connection;
        }

        private static string CreateValidSequenceName(string name, CommandBuilderBase commandBuilder)
        {
            name = commandBuilder.CreateIdentifierFromName(name);

            return name;
        }

        /// <summary>
        /// Makes a table name unique within the schema by appending 1, 2, … For example, when
        /// "Census_Form" exists the next is "Census_Form1", then "Census_Form2". Names within 4
        /// characters of the builder's identifier limit fall back to "Table1", "Table2", …, and
        /// without a builder the limit is 251.
        /// </summary>
        private static string CreateValidTableName(string name, CommandBuilderBase commandBuilder, Tables tables)
        {
            if (commandBuilder != null)
            {
                name = commandBuilder.CreateIdentifierFromName(name);
                int index = 1;
                string originalName = name;

                // The suffixed name is not passed through CreateIdentifierFromName again; only the
                // base name was.
                while (tables.Contains(name))
                {
                    if (originalName.Length < commandBuilder.MaxIdentifierSize - 4)
                    {
                        name = originalName + index.ToString();
                    }
                    else
                    {
                        name = "Table" + index.ToString();
                    }
                    index++;
                }
            }
            else
            {
                int index = 1;
                string originalName = name;

                while (tables.Contains(name))
                {
                    if (originalName.Length < 251)
                    {
                        name = originalName + index.ToString();
                    }
                    else
                    {
                        name = "Table" + index.ToString();
                    }
                    index++;
                }
            }

            return name;
        }

        /// <summary>
        /// Same rule as CreateValidTableName, for a table's columns or the key template. For
        /// example, a second "Id" becomes "Id1". Over-long names fall back to "Column1", "Column2",
        /// ….
        /// </summary>
        private static string CreateValidColumnName(string name, CommandBuilderBase commandBuilder, Columns columns)
        {
            if (commandBuilder != null)
            {
                name = commandBuilder.CreateIdentifierFromName(name);
                int index = 1;
                string originalName = name;

                while (columns.Contains(name))
                {
                    if (originalName.Length < commandBuilder.MaxIdentifierSize - 4)
                    {
                        name = originalName + index.ToString();
                    }
                    else
                    {
                        name = "Column" + index.ToString();
                    }
                    index++;
                }
            }
            else
            {
                int index = 1;
                string originalName = name;

                while (columns.Contains(name))
                {
                    if (originalName.Length < 251)
                    {
                        name = originalName + index.ToString();
                    }
                    else
                    {
                        name = "Column" + index.ToString();
                    }
                    index++;
                }
            }

            return name;
        }

        /// <summary>
        /// Defines the DataModelInfo table used by the Generic partitions: one row per data model,
        /// keyed by DMKey, DMName, CheckSum and Dpt. The builder's properties are read, so a
        /// command builder is required.
        /// </summary>
        private static void CreateDataModelTable(CommandBuilderBase commandBuilder,
            IPreparedDatamodel dataModel, Schema schema, bool createGeneric)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.DataModelInfo;

            string name = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_DataModel", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_DataModel", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            Index index = new Index();
            // When the builder needs its identity column to be the primary key, the four-column
            // key becomes a unique or non-unique index instead.
            if (commandBuilder.IdentityColumnMustBePrimaryKey)
            {
                if (commandBuilder.CanCreateUniqueIndexes)
                {
                    index.IndexType = Index.IndexTypeEnum.Unique;
                    index.Name = "UIX_DMI_1";
                }
                else
                {
                    index.IndexType = Index.IndexTypeEnum.NonUnique;
                    index.Name = "NUIX_DMI_1";
                }
            }
            else
            {
                index.IndexType = Index.IndexTypeEnum.Primary;
                index.Name = "PK_DMI_1";
            }
            table.Indexes.Add(index);

            Column column = null;

            name = CreateValidColumnName("DMKey", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.DMKey);
            column.IsPrimaryKeyColumn = true;
            // DMKey is this table's identifier, which gives it the Counter type in
            // CreateDatabaseTable.
            column.IsIdentifierColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("DMName", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.DMName);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("CheckSum", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.CheckDecimalNumber);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("Dpt", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.DPT);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("BeginStamp", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.BeginStamp);
            table.Columns.Add(column);

            name = CreateValidColumnName("EndStamp", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.EndStamp);
            table.Columns.Add(column);

            name = CreateValidColumnName("AdminKey", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.BlaiseProcessInfo);
            table.Columns.Add(column);

            name = CreateValidColumnName("MetaStream", commandBuilder, table.Columns);
            column = new Column(name, Blaise.Data.Shared.ColumnTypeEnum.BWHeader);
            table.Columns.Add(column);
        }


        /// <summary>
        /// Builds the key column template shared by all tables of one structure. Generic partitions
        /// use FormID plus DMKey. Others take every field of the model's Primary keys, with FormID
        /// as a fallback when there are none and addFormID is set. BeginStamp is appended when the
        /// builder supports versioning and it is requested.
        /// </summary>
        private static Columns CreatePrimaryKeyColumns(CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            bool createGeneric, bool prepareForDataVersioning, bool addFormID)
        {
            Column column = null;
            Columns pkColumns = new Columns(null, null);

            if (createGeneric)
            {
                column = new Column("FormID", ColumnTypeEnum.FormID);
                column.IsPrimaryKeyColumn = true;
                pkColumns.Add(column);

                column = new Column("DMKey", ColumnTypeEnum.DMKey);
                column.IsPrimaryKeyColumn = true;
                pkColumns.Add(column);
            }
            else
            {
                foreach (IKeyDefinition keyDefinition in dataModel.Keys)
                {
                    if (keyDefinition.Kind == KeyKind.Primary)
                    {
                        foreach (INameExpression nameExpression in keyDefinition.Fields)
                        {
                            // The column takes the last part of the dotted field name, while
                            // FieldName keeps the full path. For example, "Household.Id" and
                            // "Person.Id" give columns "Id" and "Id1", assuming the builder leaves
                            // these names unchanged.
                            string fieldName = nameExpression.ToString();

                            string[] parts = fieldName.Split(new char[] { '.' });

                            string shortName = parts[parts.Length - 1];

                            column = new Column(CreateValidColumnName(shortName, commandBuilder, pkColumns), ColumnTypeEnum.QuestionName);
                            column.FieldName = fieldName;
                            column.IsPrimaryKeyColumn = true;
                            pkColumns.Add(column);
                        }
                    }
                }

                if (pkColumns.Count == 0 && addFormID)
                {
                    column = new Column("FormID", ColumnTypeEnum.FormID);
                    column.IsPrimaryKeyColumn = true;
                    pkColumns.Add(column);
                }
            }

            if (commandBuilder != null && commandBuilder.SupportsVersioning && prepareForDataVersioning)
            {
                column = new Column("BeginStamp", ColumnTypeEnum.BeginStamp);
                column.IsPrimaryKeyColumn = true;
                pkColumns.Add(column);
            }

            return pkColumns;
        }

        /// <summary>
        /// Adds a primary index and copies of the key template columns to a table. The index name
        /// is built from a prefix per table type, for example "PK_FI" for FormInfo. Trigram and
        /// flat block prefixes append the count of tables of that type that GetTablesByType
        /// reports.
        /// </summary>
        private static void AddPrimaryKeyColumns(DataInterface dataInterface, Table table, Columns pkColumns,
            CommandBuilderBase commandBuilder, bool hasIdentityColumn)
        {
            Index index = new Index();

            string name = null;

            Tables tables = null;

            switch (table.TableType)
            {
                case Table.TableTypeEnum.CaseInfo:
                    name = "CI";
                    break;

                case Table.TableTypeEnum.CheckInfo:
                    name = "CHI";
                    break;

                case Table.TableTypeEnum.DataModelInfo:
                    name = "DMI";
                    break;

                case Table.TableTypeEnum.Dml:
                    name = "DML";
                    break;

                case Table.TableTypeEnum.FlatBlockData:

                    tables = dataInterface.GetTablesByType(Table.TableTypeEnum.FlatBlockData);
                    name = string.Format("FBD_{0}", tables.Count);
                    break;

                case Table.TableTypeEnum.FlatData:

                    tables = dataInterface.GetTablesByType(Table.TableTypeEnum.FlatData);
                    name = string.Format("FD_{0}", tables.Count);
                    // FlatData tables end with the suffix "FD".
                    name = "FD";
                    break;

                case Table.TableTypeEnum.FormInfo:
                    name = "FI";
                    break;

                case Table.TableTypeEnum.InDepth:
                    name = "ID";
                    break;

                case Table.TableTypeEnum.KeyInfo:
                    name = "KI";
                    break;

                case Table.TableTypeEnum.Text:
                    name = "TXT";
                    break;

                case Table.TableTypeEnum.Trigram:

                    tables = dataInterface.GetTablesByType(Table.TableTypeEnum.Trigram);
                    name = string.Format("TRI_{0}", tables.Count);
                    break;

                case Table.TableTypeEnum.TrigramNumber:
                    name = "TRN";
                    break;

                case Table.TableTypeEnum.TrigramSearch:
                    name = "TRS";
                    break;

                default:
                    break;
            }

            // With an identity column, a builder that needs the identity to be the primary key
            // gets a unique index (or a non-unique one where unique indexes are unsupported).
            // Without that need, or without a builder, the index is a true primary key.
            if (hasIdentityColumn)
            {
                if (commandBuilder != null)
                {
                    if (commandBuilder.IdentityColumnMustBePrimaryKey)
                    {
                        if (commandBuilder.CanCreateUniqueIndexes)
                        {
                            index.IndexType = Index.IndexTypeEnum.Unique;
                            index.Name = string.Format("UIX_{0}", name);
                        }
                        else
                        {
                            index.IndexType = Index.IndexTypeEnum.NonUnique;
                            index.Name = string.Format("NUIX_{0}", name);
                        }
                    }
                    else
                    {
                        index.IndexType = Index.IndexTypeEnum.Primary;
                        index.Name = string.Format("PK_{0}", name);
                    }
                }
                else
                {
                    index.Name = string.Format("PK_{0}", name);
                    index.IndexType = Index.IndexTypeEnum.Primary;
                }
            }
            else
            {
                index.IndexType = Index.IndexTypeEnum.Primary;
                index.Name = string.Format("PK_{0}", name);
            }
            table.Indexes.Add(index);

            foreach (Column pkColumn in pkColumns.Values)
            {
                // Each table gets its own copies, so changing a column on one table does not
                // affect the template or other tables.
                Column tableColumn = new Column(pkColumn.Name, pkColumn.ColumnType);
                tableColumn.FieldName = pkColumn.FieldName;
                tableColumn.IsPrimaryKeyColumn = true;
                if (hasIdentityColumn)
                {
                    // With an identity column, only the FormID copy is marked as the identifier.
                    tableColumn.IsIdentifierColumn = (tableColumn.ColumnType == ColumnTypeEnum.FormID);
                }
                table.Columns.Add(tableColumn);
                index.ColumnList.Add(tableColumn);
            }
        }

        /// <summary>
        /// Defines the FormInfo table: one row per form holding the key, status columns and the
        /// form data stream. It adds secondary-key indexes and a GUID column when the model has no
        /// key named PRIMARY.
        /// </summary>
        private static void CreateFormInfoTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            IDataRecord dataRecord, Schema schema, bool createGeneric, bool prepareForDataVersioning, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.FormInfo;

            string name = null;
            Column column = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_Form", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_Form", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            if (commandBuilder != null && commandBuilder.SupportsVersioning && prepareForDataVersioning)
            {
                name = CreateValidColumnName("EndStamp", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.EndStamp);
                table.Columns.Add(column);
            }

            // The FormID becomes the identifier here only when no CaseInfo table has been built
            // yet; otherwise CaseInfo owns it. This is why callers build CaseInfo first.
            if (dataInterface.GetFirstTableByType(Table.TableTypeEnum.CaseInfo) == null)
            {
                Column formIDColumn = table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);

                if (formIDColumn == null)
                {
                    column = new Column(CreateValidColumnName("FormID", commandBuilder, table.Columns), ColumnTypeEnum.FormID);
                    column.IsIdentifierColumn = true;
                    table.Columns.Add(column);
                }
                else
                {
                    formIDColumn.IsIdentifierColumn = true;
                }
            }

            // Key(s) on Data block
            var i = 0;
            // i counts every key of the model, not only secondary ones, so index numbers follow
            // the key positions.
            foreach (IKeyDefinition keyDefinition in dataModel.Keys)
            {
                ++i;
                if (keyDefinition.Kind == KeyKind.Secondary)
                {
                    Index seckeyIndex = null;

                    seckeyIndex = new Index();
                    seckeyIndex.IndexType = Index.IndexTypeEnum.NonUnique;
                    // The name holds the most recently assigned table or column name. Without
                    // versioning and before any key column is added, it is the table name, for
                    // example "NUIX_Census_Form_1".
                    seckeyIndex.Name = string.Format("NUIX_{0}_{1}", name, i);

                    foreach (INameExpression nameExpression in keyDefinition.Fields)
                    {
                        string fieldName = nameExpression.ToString();

                        IDataField dataField = dataRecord.GetField(fieldName) as IDataField;

                        if (dataField == null)
                        {
                            throw new ArgumentOutOfRangeException(string.Format("Could not find key field {0}", fieldName));
                        }

                        // A column already present for this field, such as a key column, is reused
                        // instead of being added twice.
                        column = table.Columns.GetBlaiseFieldColumn(fieldName);

                        if (column == null)
                        {
                            name = CreateValidColumnName(dataField.FullName, commandBuilder, table.Columns);
                            column = new Column(name, dataField.FullName);
                            column.ColumnType = ColumnTypeEnum.QuestionName;
                            table.Columns.Add(column);
                        }

                        seckeyIndex.ColumnList.Add(column);
                    }
                    table.Indexes.Add(seckeyIndex);
                }
            }

            // Without a key named PRIMARY the form is identified by a GUID column with its own
            // index. i is increased so this index name differs from those of the secondary keys.
            if (dataModel.Keys.IndexOf("PRIMARY") < 0)
            {
                i++;
                column = new Column("GUID", ColumnTypeEnum.GUID);
                table.Columns.Add(column);

                Index primaryKey = new Index();
                if (commandBuilder != null && commandBuilder.CanCreateUniqueIndexes)
                {
                    primaryKey.IndexType = Index.IndexTypeEnum.Unique;
                    primaryKey.Name = string.Format("UIX_{0}_{1}", name, i);
                }
                else
                {
                    primaryKey.IndexType = Index.IndexTypeEnum.NonUnique;
                    primaryKey.Name = string.Format("NUIX_{0}_{1}", name, i);
                }
                primaryKey.ColumnList.Add(column);

                table.Indexes.Add(primaryKey);
            }

            name = CreateValidColumnName("ValidationStatus", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.ValidationStatus);
            table.Columns.Add(column);

            name = CreateValidColumnName("Mode", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.Mode);
            table.Columns.Add(column);

            name = CreateValidColumnName("DataEntryBehaviour", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.DataEntryBehaviour);
            table.Columns.Add(column);

            name = CreateValidColumnName("SaveStatus", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.SaveStatus);
            table.Columns.Add(column);

            // DataStream holds the form's data in the Stream partition.
            name = CreateValidColumnName("DataStream", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.DataStream);
            table.Columns.Add(column);
        }

        /// <summary>
        /// Defines the CaseInfo table: one row per form, named after the model even for generic
        /// structures, with FormID as the identifier and TimeCreated. The builder's properties are
        /// read, so a command builder is required.
        /// </summary>
        private static void CreateCaseInfoTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            IDataRecord dataRecord, Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.CaseInfo;

            string name = null;
            Column column = null;

            name = CreateValidTableName(string.Format("{0}_Case", dataModel.Name), commandBuilder, schema.Tables);
            table.Name = name;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, true);

            // BeginStamp is removed from the columns and the key, so each form has one case row
            // whatever its version. The break after the removal ends the inner loop before the
            // modified list is enumerated again.
            if (commandBuilder.SupportsVersioning && table.Columns.Contains("BeginStamp"))
            {
                table.Columns.Remove("BeginStamp");

                foreach (Index index in table.Indexes.Values)
                {
                    foreach (Column idxColumn in index.ColumnList)
                    {
                        if (idxColumn.ColumnType == ColumnTypeEnum.BeginStamp)
                        {
                            index.ColumnList.Remove(idxColumn);
                            break;
                        }
                    }
                }
            }

            if (createGeneric == false)
            {
                var identifierColumn = table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);

                if (identifierColumn == null)
                {
                    name = CreateValidColumnName("FormID", commandBuilder, table.Columns);
                    column = new Column(name, ColumnTypeEnum.FormID);
                    column.IsIdentifierColumn = true;
                    table.Columns.Add(column);
                }
                else
                {
                    identifierColumn.IsIdentifierColumn = true;
                }

                if (dataModel.Keys.IndexOf("PRIMARY") < 0)
                {
                    column = new Column("GUID", ColumnTypeEnum.GUID);
                    table.Columns.Add(column);
                    Index primaryKey = new Index();
                    if (commandBuilder.CanCreateUniqueIndexes)
                    {
                        primaryKey.IndexType = Index.IndexTypeEnum.Unique;
                        primaryKey.Name = "UIX_CI_1";
                    }
                    else
                    {
                        primaryKey.IndexType = Index.IndexTypeEnum.NonUnique;
                        primaryKey.Name = "NUIX_CI_1";
                    }
                    primaryKey.ColumnList.Add(column);

                    table.Indexes.Add(primaryKey);
                }
            }
            else
            {
                // Generic key templates always start with FormID, so this column exists here.
                table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID).IsIdentifierColumn = true;

                // Primary key on Data block
                foreach (IKeyDefinition keyDefinition in dataModel.Keys)
                {
                    if (keyDefinition.Kind == KeyKind.Primary)
                    {
                        Index pkKeyIndex = null;

                        pkKeyIndex = new Index();

                        if (commandBuilder.CanCreateUniqueIndexes)
                        {
                            pkKeyIndex.IndexType = Index.IndexTypeEnum.Unique;
                            pkKeyIndex.Name = "UIX_CI_1";
                        }
                        else
                        {
                            pkKeyIndex.IndexType = Index.IndexTypeEnum.NonUnique;
                            pkKeyIndex.Name = "NUIX_CI_1";
                        }

                        // A unique index over the model's first Primary key lets a case be found
                        // by its key values; a field missing from the record throws.
                        foreach (INameExpression nameExpression in keyDefinition.Fields)
                        {
                            string fieldName = nameExpression.ToString();

                            IDataField dataField = dataRecord.GetField(fieldName) as IDataField;

                            if (dataField == null)
                            {
                                throw new ArgumentOutOfRangeException(string.Format("Could not find key field {0}", fieldName));
                            }

                            column = table.Columns.GetBlaiseFieldColumn(fieldName);

                            if (column == null)
                            {
                                name = CreateValidColumnName(dataField.FullName, commandBuilder, table.Columns);
                                column = new Column(name, dataField.FullName);
                                column.ColumnType = ColumnTypeEnum.QuestionName;
                                table.Columns.Add(column);
                            }

                            pkKeyIndex.ColumnList.Add(column);
                        }
                        table.Indexes.Add(pkKeyIndex);
                        break;
                    }
                }
                if (dataModel.Keys.IndexOf("PRIMARY") < 0)
                {
                    column = new Column("GUID", ColumnTypeEnum.GUID);
                    table.Columns.Add(column);
                    Index primaryKey = new Index();
                    if (commandBuilder.CanCreateUniqueIndexes)
                    {
                        primaryKey.IndexType = Index.IndexTypeEnum.Unique;
                        primaryKey.Name = "UIX_CI_1";
                    }
                    else
                    {
                        primaryKey.IndexType = Index.IndexTypeEnum.NonUnique;
                        primaryKey.Name = "NUIX_CI_1";
                    }
                    primaryKey.ColumnList.Add(column);

                    table.Indexes.Add(primaryKey);
                }
            }

            name = CreateValidColumnName("TimeCreated", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.TimeCreated);
            table.Columns.Add(column);
        }

        /// <summary>
        /// Defines the KeyInfo table, holding key name and value pairs per form with one index over
        /// both. The builder's properties are read, so a command builder is required.
        /// </summary>
        private static void CreateKeyInfoTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            IDataRecord dataRecord, Schema schema, bool createGeneric, bool prepareForDataVersioning, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.KeyInfo;

            string name = null;
            Column column = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_Key", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_Key", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            column = new Column("KeyName", ColumnTypeEnum.KeyName);
            column.ColumnType = ColumnTypeEnum.KeyName;
            table.Columns.Add(column);

            column = new Column("KeyValue", ColumnTypeEnum.KeyValue);
            column.ColumnType = ColumnTypeEnum.KeyValue;
            table.Columns.Add(column);

            Index index = new Index();
            if (commandBuilder.CanCreateUniqueIndexes)
            {
                index.IndexType = Index.IndexTypeEnum.Unique;
                index.Name = string.Format("UIX_KI_{0}", 1);
            }
            else
            {
                index.IndexType = Index.IndexTypeEnum.NonUnique;
                index.Name = string.Format("NUIX_KI_{0}", 1);
            }

            column = table.Columns.GetFirstColumnByType(ColumnTypeEnum.KeyName);
            index.ColumnList.Add(column);
            column = table.Columns.GetFirstColumnByType(ColumnTypeEnum.KeyValue);
            index.ColumnList.Add(column);

            table.Indexes.Add(index);
        }

        /// <summary>
        /// Defines the InDepth data table: one row per field value, keyed by the form key plus
        /// FieldId, with one typed column per kind of value. It also records which fields have
        /// special answers and which are open strings.
        /// </summary>
        private static void CreateInDepthTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            List<IField> dataFields, Schema schema, bool createGeneric, Columns pkColumns)
        {
            // Only one data table is created
            if (dataInterface.GetFirstTableByType(Table.TableTypeEnum.InDepth) != null)
            {
                return;
            }

            Table table = new Table();
            table.TableType = Table.TableTypeEnum.InDepth;

            string name = null;
            Column column = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_Data", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_Data", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            name = CreateValidColumnName("FieldId", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.FieldId);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            table.GetPrimaryKey().ColumnList.Add(column);

            name = CreateValidColumnName("SpecialAnswer", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.SpecialAnswer);
            table.Columns.Add(column);

            name = CreateValidColumnName("IntegerData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.IntegerData);
            table.Columns.Add(column);

            name = CreateValidColumnName("RealData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.RealData);
            table.Columns.Add(column);

            name = CreateValidColumnName("DateTimeData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.DateTimeData);
            table.Columns.Add(column);

            name = CreateValidColumnName("StringData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.StringData);
            table.Columns.Add(column);

            name = CreateValidColumnName("TextData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.TextData);
            table.Columns.Add(column);

            name = CreateValidColumnName("BlobData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.BlobData);
            table.Columns.Add(column);

            StringBuilder openFields = new StringBuilder();
            StringBuilder specialAnswerFields = new StringBuilder();
            // Both lists are joined with ";". For example, open fields "Name" and "Remarks" give
            // OpenFieldNames "Name;Remarks". Only strings without a maximum length count as open.
            foreach (IDataField dataField in dataFields)
            {
                if (dataField.Definition.SpecialAnswerSettings.Count > 0)
                {
                    if (string.IsNullOrEmpty(specialAnswerFields.ToString()) == false)
                    {
                        specialAnswerFields.Append(";");
                    }
                    specialAnswerFields.Append(dataField.FullName);
                }
                if (dataField.Definition.TypeName.TypeStructure == Meta.Runtime.Types.TypeStructure.String)
                {
                    Meta.Runtime.Types.IStringType stringTypeField = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as Meta.Runtime.Types.IStringType;

                    if (stringTypeField.MaxLength.HasValue == false)
                    {
                        if (string.IsNullOrEmpty(openFields.ToString()) == false)
                        {
                            openFields.Append(";");
                        }
                        openFields.Append(dataField.FullName);
                    }
                }
            }

            if (string.IsNullOrEmpty(specialAnswerFields.ToString()) == false)
            {
                table.SpecialAnswerFieldNames = specialAnswerFields.ToString();
            }
            if (string.IsNullOrEmpty(openFields.ToString()) == false)
            {
                table.OpenFieldNames = openFields.ToString();
            }
        }

        /// <summary>
        /// Defines the FieldProperty table, at most once and only when the model has a persistent
        /// field property. Its rows are keyed by the form key, FieldId and PropertyName.
        /// </summary>
        private static void CreateFieldPropertyTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            List<IField> dataFields, Schema schema, bool createGeneric, Columns pkColumns)
        {
            // Only one field property table is created
            if (dataInterface.GetFirstTableByType(Table.TableTypeEnum.FieldProperty) != null)
            {
                return;
            }

            if (dataModel.FieldProperties.Any(p => p.DataKind == FieldPropertyDataKind.Persistent))
            {
                // The interface's current version is set before the table is added.
                dataInterface.SetCurrentVersion();
                
                Table table = new Table();
                table.TableType = Table.TableTypeEnum.FieldProperty;

                string name = null;
                Column column = null;
                if (createGeneric)
                {
                    name = CreateValidTableName("Blaise_FieldProperty", commandBuilder, schema.Tables);
                }
                else
                {
                    name = CreateValidTableName(string.Format("{0}_FieldProperty", dataModel.Name), commandBuilder, schema.Tables);
                }
                table.Name = name;
                schema.Tables.Add(table);

                AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

                name = CreateValidColumnName("FieldId", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.FieldId);
                column.IsPrimaryKeyColumn = true;
                table.Columns.Add(column);
                table.GetPrimaryKey().ColumnList.Add(column);

                name = CreateValidColumnName("PropertyName", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.PropertyName);
                column.IsPrimaryKeyColumn = true;
                table.Columns.Add(column);
                table.GetPrimaryKey().ColumnList.Add(column);

                name = CreateValidColumnName("IntegerData", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.IntegerData);
                table.Columns.Add(column);

                name = CreateValidColumnName("RealData", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.RealData);
                table.Columns.Add(column);

                name = CreateValidColumnName("DateTimeData", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.DateTimeData);
                table.Columns.Add(column);

                name = CreateValidColumnName("StringData", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.StringData);
                table.Columns.Add(column);

                name = CreateValidColumnName("TextData", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.TextData);
                table.Columns.Add(column);

                name = CreateValidColumnName("BlobData", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.BlobData);
                table.Columns.Add(column);
            }
        }

        /// <summary>
        /// Defines the CheckInfo table: one row per check result, keyed by the form key plus
        /// CheckId.
        /// </summary>
        private static void CreateCheckInfoTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.CheckInfo;

            string name = null;
            Column column = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_Check", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_Check", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            name = CreateValidColumnName("CheckId", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.CheckId);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            table.GetPrimaryKey().ColumnList.Add(column);

            name = CreateValidColumnName("CheckKind", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.CheckKind);
            table.Columns.Add(column);

            name = CreateValidColumnName("CheckStatus", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.CheckStatus);
            table.Columns.Add(column);

            name = CreateValidColumnName("IsSuppressed", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.IsSuppressed);
            table.Columns.Add(column);
        }

        /// <summary>
        /// Defines the IDInfo table: one row per item, keyed by ItemType and ItemID, without the
        /// form key; generic structures put DMKey in front.
        /// </summary>
        private static void CreateIDInfoTable(CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.IDInfo;

            string name = null;
            Column column = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_ID", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_ID", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            Index index = new Index();
            index.IndexType = Index.IndexTypeEnum.Primary;
            index.Name = "PK_ID_0";
            table.Indexes.Add(index);

            if (createGeneric)
            {
                name = CreateValidColumnName("DMKey", commandBuilder, table.Columns);
                column = new Column(name, ColumnTypeEnum.DMKey);
                column.IsPrimaryKeyColumn = true;
                table.Columns.Add(column);
                index.ColumnList.Add(column);
            }

            name = CreateValidColumnName("ItemType", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.ItemType);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("ItemID", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.ItemId);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("ItemName", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.ItemName);
            column.IsPrimaryKeyColumn = false;
            table.Columns.Add(column);
        }

        private static void CreateTextTable(DataInterface dataInterface, CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.Text;

            string name = null;
            Column column = null;

            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_Text", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_Text", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            name = CreateValidColumnName("TextType", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.TextType);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);

            name = CreateValidColumnName("TextData", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.TextData);
            table.Columns.Add(column);
        }

        /// <summary>
        /// Defines the Dml table, keyed by a GUID followed by copies of all form key columns.
        /// </summary>
        private static void CreateDmlTable(CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.Dml;

            string name = null;
            Column column = null;
            if (createGeneric)
            {
                name = CreateValidTableName("Blaise_Dml", commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}_Dml", dataModel.Name), commandBuilder, schema.Tables);
            }
            table.Name = name;
            schema.Tables.Add(table);

            Index index = new Index();
            index.Name = "PK ";
            index.IndexType = Index.IndexTypeEnum.Primary;
            table.Indexes.Add(index);

            name = CreateValidColumnName("GUID", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.GUID);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            foreach (Column pkColumn in pkColumns.Values)
            {
                Column tableColumn = new Column(pkColumn.Name, pkColumn.ColumnType);
                tableColumn.FieldName = pkColumn.FieldName;
                tableColumn.IsPrimaryKeyColumn = true;
                table.Columns.Add(tableColumn);
                index.ColumnList.Add(tableColumn);
            }
        }

        /// <summary>
        /// Removes only the first column of that type. Returning at once ends the enumeration
        /// before the changed list would be enumerated again.
        /// </summary>
        private static void RemoveColumnFromList(List<Column> list, ColumnTypeEnum columnType)
        {
            foreach (Column column in list)
            {
                if (column.ColumnType == columnType)
                {
                    list.Remove(column);
                    return;
                }
            }
        }

        /// <summary>
        /// Defines one trigram table per trigram key, for example "Census_NameKey_Trigram" for
        /// model Census and key NameKey. Each row holds one three-character piece at a Position,
        /// with a non-unique index on the trigram value.
        /// </summary>
        private static void CreateTrigramTable(CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns, DataInterface dataInterface, IKeyDefinition keyDefinition)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.Trigram;

            string name = null;
            Column column = null;

            name = CreateValidTableName(string.Format("{0}_{1}_Trigram", dataModel.Name, keyDefinition.Name), commandBuilder, schema.Tables);
            table.Name = name;
            table.BlaiseObjectName = keyDefinition.Name;
            table.BlaiseObjectType = Table.BlaiseObjectTypeEnum.KeyDefinition;
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            // In the single-table partition, DMKey and BeginStamp are taken out of both the
            // columns and the key, so the trigram rows are keyed by the form key alone.
            if (dataInterface.DataPartitionType == DataPartitionTypeEnum.SingleTable)
            {
                if (table.Columns.Contains("DMKey"))
                {
                    table.Columns.Remove("DMKey");
                }
                if (table.Columns.Contains("BeginStamp"))
                {
                    table.Columns.Remove("BeginStamp");
                }

                List<Column> pkList = table.GetPrimaryKey().ColumnList;

                RemoveColumnFromList(pkList, ColumnTypeEnum.DMKey);
                RemoveColumnFromList(pkList, ColumnTypeEnum.BeginStamp);
            }

            name = CreateValidColumnName("Position", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.Position);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            table.GetPrimaryKey().ColumnList.Add(column);

            name = CreateValidColumnName("TrigramValue", commandBuilder, table.Columns);
            Column trigramColumn = new Column(name, ColumnTypeEnum.Trigram);
            table.Columns.Add(trigramColumn);

            Index index = new Index();
            index.IndexType = Index.IndexTypeEnum.NonUnique;
            Tables tables = dataInterface.GetTablesByType(Table.TableTypeEnum.Trigram);

            index.Name = string.Format("NUIX_TRI_{0}", tables.Count);
            index.ColumnList.Add(trigramColumn);
            table.Indexes.Add(index);
        }

        /// <summary>
        /// The search table ignores the form key: it is keyed by a GUID and the trigram value.
        /// </summary>
        private static void CreateTrigramSearchTable(CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.TrigramSearch;

            string name = null;
            Column column = null;

            name = CreateValidTableName("Blaise_Trigram_Search", commandBuilder, schema.Tables);
            table.Name = name;
            schema.Tables.Add(table);

            Index index = new Index();
            index.Name = "PK_TRS";
            index.IndexType = Index.IndexTypeEnum.Primary;
            table.Indexes.Add(index);

            name = CreateValidColumnName("GUID", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.GUID);
            column.IsPrimaryKeyColumn = true;
            table.Columns.Add(column);
            index.ColumnList.Add(column);

            name = CreateValidColumnName("TrigramValue", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.Trigram);
            column.IsPrimaryKeyColumn = true;
            index.ColumnList.Add(column);
            table.Columns.Add(column);
        }

        /// <summary>
        /// Holds a single Position column, with no key and no index.
        /// </summary>
        private static void CreateTrigramNumberTable(CommandBuilderBase commandBuilder, IPreparedDatamodel dataModel,
            Schema schema, bool createGeneric, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.TrigramNumber;

            string name = null;
            Column column = null;

            name = CreateValidTableName("Blaise_TrigramN", commandBuilder, schema.Tables);
            table.Name = name;
            schema.Tables.Add(table);

            name = CreateValidColumnName("Position", commandBuilder, table.Columns);
            column = new Column(name, ColumnTypeEnum.Position);
            table.Columns.Add(column);
        }

        private static bool IsPrimaryKeyField(IMetaDefinition metaDef, Meta.Model.IKeyDefinition pk)
        {
            foreach (Meta.Model.INameExpression nameExpression in pk.FieldNames)
            {
                if (nameExpression is Meta.Model.IAtomicNameExpression && (nameExpression as Meta.Model.IAtomicNameExpression).Name == metaDef.Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares with exact, case-sensitive equality against each key column's FieldName. For
        /// example, a field "Id" is skipped when a key column has FieldName "Id", but "id" is not.
        /// </summary>
        private static bool IsPrimaryKeyField(string name, Columns pkColumns)
        {
            foreach (Column pkColumn in pkColumns.Values)
            {
                if (name.Equals(pkColumn.FieldName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds only the definition to the schema; CreateDatabaseObjects creates it later. Callers
        /// pass a non-null builder because the name goes through CreateIdentifierFromName.
        /// </summary>
        private static void CreateSequence(DataInterface dataInterface, CommandBuilderBase commandBuilder, Schema schema,
            string name, Sequence.SequenceTypeEnum sequenceType)
        {
            var sequence = new Sequence();
            sequence.Name = commandBuilder.CreateIdentifierFromName(name);
            sequence.SequenceType = sequenceType;
            schema.Sequences.Add(sequence);
        }

        /// <summary>
        /// Defines a flat table with one column per data field after the key columns. When a
        /// builder limits the column count it continues in a new table: the first takes the model
        /// name and later ones "_1", "_2". Without a builder the limit is int.MaxValue and the
        /// table never splits.
        /// </summary>
        private static void CreateFlatDataTable(DataInterface dataInterface, string dataModelName, 
            CommandBuilderBase commandBuilder, IPreparedDatamodel preparedDataModel, List<IField> dataFields, 
            Schema schema, bool createGeneric, bool prepareForDataVersioning, bool prepareForMetaVersioning, 
            ref int fieldIndex, ref int tableIndex, Columns pkColumns)
        {
            Table table = new Table();
            table.TableType = Table.TableTypeEnum.FlatData;

            string name = null;
            Column column = null;
            int maxTableColumns = commandBuilder != null ? commandBuilder.MaxTableColumns : int.MaxValue;

            if (tableIndex > 0)
            {
                name = CreateValidTableName(string.Format("{0}_{1}", dataModelName, tableIndex), commandBuilder, schema.Tables);
            }
            else
            {
                name = CreateValidTableName(string.Format("{0}", dataModelName), commandBuilder, schema.Tables);
            }

            table.Name = name;
            schema.Tables.Add(table.Name, table);

            // In the single-table partition the key columns are treated as having an identity
            // column, which marks the FormID copy as identifier.
            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, 
                dataInterface.DataPartitionType == DataPartitionTypeEnum.SingleTable);

            int tableColumnCount = table.Columns.Count;
            int dataFieldsCount = dataFields.Count;

            for (int index = fieldIndex; index < dataFieldsCount; index++)
            {
                // The table is split once its column count exceeds the limit minus the key
                // columns. With 2000 allowed columns and 1 key column, fields are added until the
                // table holds 2000 columns, and the next field starts table "_1".
                if (tableColumnCount > maxTableColumns - pkColumns.Count)
                {
                    tableIndex = tableIndex + 1;
                    fieldIndex = index;

                    // The recursive call continues at the current field and raises tableIndex. The
                    // break then ends this table's loop, so every field is placed once.
                    CreateFlatDataTable(dataInterface, dataModelName, commandBuilder, preparedDataModel, dataFields,
                        schema, createGeneric, prepareForDataVersioning, prepareForMetaVersioning, 
                        ref fieldIndex, ref tableIndex, pkColumns);
                    break;
                }
                else
                {
                    IField field = dataFields[index];

                    try
                    {
                        // Key fields already have columns from the template and are skipped
                        // without counting toward the limit.
                        if (IsPrimaryKeyField(field.FullName, pkColumns))
                        {
                            continue;
                        }

                        name = CreateValidColumnName(field.FullName, commandBuilder, table.Columns);
                        column = new Column(name, field.FullName);
                        table.Columns.Add(column);

                        tableColumnCount++;
                    }
                    catch
                    {
                        var x = field.FullName;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a flat block table with the key columns and, when fields are given, a column per
        /// field (as CreateFlatDataTable). Without fields and data model it is made from the data
        /// interface alone; its block columns then come from the data model when the database
        /// objects are made.
        /// </summary>
        private static void CreateFlatBlockDataTable(DataInterface dataInterface, CommandBuilderBase commandBuilder,
            List<IField> dataFields, Schema schema, bool prepareForDataVersioning, ref int fieldIndex, ref int tableIndex,
            Columns pkColumns, IPreparedDatamodel preparedDataModel)
        {
            // Falls back to the interface's loaded model for the table name when no model is
            // passed.
            if (preparedDataModel == null)
            {
                preparedDataModel = dataInterface.DataModel;
            }

            Table table = new Table();
            table.TableType = Table.TableTypeEnum.FlatBlockData;
            table.Name = CreateValidTableName(string.Format("{0}_FlatBlock", preparedDataModel.Name), commandBuilder, schema.Tables);
            schema.Tables.Add(table);

            AddPrimaryKeyColumns(dataInterface, table, pkColumns, commandBuilder, false);

            if (dataFields != null)
            {
                for (int index = fieldIndex; index < dataFields.Count; index++)
                {
                    IField field = dataFields[index];
                    if (!IsPrimaryKeyField(field.FullName, pkColumns))
                    {
                        table.Columns.Add(new Column(CreateValidColumnName(field.FullName, commandBuilder, table.Columns), field.FullName));
                    }
                }
                // fieldIndex is moved past the last field, so the caller can see that every field
                // was consumed.
                fieldIndex = dataFields.Count;
            }
        }


    }
}
