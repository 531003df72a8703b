/*
 * Implements an ADO.NET DbConnection over Blaise data files and RDBMS-backed data by resolving a
 * connection string to a DataInterface that carries the data format, the data model and the file
 * locations. The data source in the connection string is parsed into a
 * BlaiseConnectionStringBuilder, and several members load the data interface from that file on
 * demand. Open then checks the data model checksum and prepares object pools sized by the
 * builder's ObjectPoolSize. Data records are pooled whenever the interface has a data model, while
 * connection, SQL composer and table adapter pools serve only the RDBMS format; delimited and
 * compound-file data are read through a data accessor that is built lazily. Changing the
 * connection string while closed disposes all pools and drops the interface and accessor, so
 * everything is rebuilt for the new source.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Common.Pooling;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
	/// <summary>
	/// Class holds all the required information for connecting to a Bdix or bdbx database.
	/// </summary>
	public class BlaiseConnection : DbConnection
	{
		/// <summary>
		/// Reader for delimited or compound-file data; it is built on first use of DataAccessor and
		/// cleared by InvalidateDataAccessor when the connection string changes.
		/// </summary>
		private IDataAccessor _dataAccessor;

		#region Members

		/// <summary>
		/// Parsed form of _connectionString; several members create it on demand while it is still
		/// null, and the ConnectionString setter replaces it on every real change.
		/// </summary>
		internal BlaiseConnectionStringBuilder _connectionStringBuilder;
		private ConnectionState _connectionState;
		private string _connectionString;
		/// <summary>
		/// Set to 30 by the constructor; nothing in this class changes it afterwards.
		/// </summary>
		private int _connectionTimeout;
		private DataInterface _dataInterface;
		/// <summary>
		/// Belongs with the data accessor and is cleared together with it in
		/// InvalidateDataAccessor.
		/// </summary>
		private IDataSet _inMemoryDataSet;
		/// <summary>
		/// These pools are created lazily and sized by ObjectPoolSize. They are disposed only when
		/// the connection string changes; Close leaves them in place.
		/// </summary>
		private Pool<IDataRecord> _dataRecordPool;
		private Pool<PooledTableAdapters> _tableAdaptersPool;
		private Pool<PooledSQLComposer> _sqlComposerPool;
		private Pool<PooledConnection> _connectionPool;
		private Action<Exception, ErrorFieldInfo> _importExceptionHandler;
		#endregion Members

        /// <summary>
        /// Copied onto the data interface each time CheckConnectionString runs with an interface
        /// present, and when the DataInterface getter loads one from file.
        /// </summary>
        private string _dataModelSearchPath;

        public string DataModelSearchPath
        {
            get { return _dataModelSearchPath; }
            set { _dataModelSearchPath = value; }
        }
        private string _librarySearchPath;

        public string LibrarySearchPath
        {
            get { return _librarySearchPath; }
            set { _librarySearchPath = value; }
        }
		#region Constructor

        /// <summary>
        /// Initializes a new instance of the BlaiseConnection class.
        /// </summary>
        public BlaiseConnection()
		{
			_connectionState = ConnectionState.Closed;
			_connectionTimeout = 30;
		}

		/// <summary>
		/// Initializes a new instance of the BlaiseConnection class with the specified connection string.
		/// </summary>
		/// <param name="connectionString">The name of the connection string that should be used.</param>
		public BlaiseConnection(string connectionString) : this()
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Initializes a new instance of the BlaiseConnection class with the specified BlaiseDatabase as IDataInterface.
		/// </summary>
		/// <param name="dataInterface"></param>
		public BlaiseConnection(DataInterface dataInterface) : this()
		{
			// The connection string is written to the field directly rather than through the
			// ConnectionString setter, so no builder is created here; members that need one create
			// it later.
			_dataInterface = dataInterface;
			if (_dataInterface != null)
			{
				// A connection string is derived only when the interface knows its data file name;
				// otherwise the connection string stays null and the connection relies on the
				// interface alone.
				if (!string.IsNullOrEmpty(_dataInterface.FileName) && string.IsNullOrEmpty(_connectionString))
				{
					_connectionString = BlaiseConnectionStringBuilder.CreateConnectionStringForDataFile(_dataInterface.FileName);
				}

				var format = _dataInterface.ConnectionInfo.DataFormatType;
			}
		}
		#endregion Constructor

		#region Internal properties
		internal IDataSet InMemoryDataSet
		{
			get {  return _inMemoryDataSet;}
			set { _inMemoryDataSet = value; }
		}

		/// <summary>
		/// Creates the builder from the current connection string on first access and returns the
		/// cached one after that.
		/// </summary>
		internal BlaiseConnectionStringBuilder ConnectionStringBuilder
		{
			get
			{
				if (_connectionStringBuilder == null)
				{
					_connectionStringBuilder = new BlaiseConnectionStringBuilder(_connectionString);
				}
				return _connectionStringBuilder;
			}
		}
		#endregion Internal members
        /// <summary>
        /// Returns the DataModel of the current connection.
		/// An exception is thrown when the current connection is not open.
		/// </summary>
        public IPreparedDatamodel DataModel
        {
			get 
			{
				// Reading DataInterface may already load the interface from the data source.
				// CheckConnectionString is a second attempt that also requires the file to exist
				// and copies the search paths onto the interface.
				if (DataInterface == null)
				{
					CheckConnectionString();
				}
				if (DataInterface == null)
				{
					throw new BlaiseDataProviderException("Cannot retrieve DataModel. DatInterface has not been assigned");
				}
				return DataInterface.DataModel;
			}
        }

		#region Handling connection status
		/// <summary>
		/// Changes only the reported state; no pools or accessors are touched.
		/// </summary>
		internal void SetState(ConnectionState newState)
		{
			_connectionState = newState;
		}

		/// <summary>
		/// Returns the current state of the connection.
		/// </summary>
		public override ConnectionState State
		{
			get { return _connectionState; }
		}

		public override int ConnectionTimeout
		{
		  get { return _connectionTimeout; }
		}
		#endregion Handling connection status
		


		internal CommandBuilderBase CommandBuilder
		{
			get
			{
				// SQLite and Bdbx sources share the SQLite command builder; any other source gets
				// null.
				switch (_dataInterface.ConnectionInfo.DataSource)
				{
					case DataSourceTypeEnum.SQLite:
					case DataSourceTypeEnum.Bdbx:
						return SQLiteCommandBuilder.Value;

					default:
						return null;
				}
			}
		}
		
		#region Methods

		#region Handling connection
		/// <summary>
		/// Returns true when the connection string is empty, because Open has already required a
		/// data interface in that case. It also returns true when an interface is present, or can
		/// be loaded from an existing data source file, and its format is RDBMS, CompoundFile or
		/// Delimited. Any other format, or a missing file, yields false. Along the way it may load
		/// the interface and re-applies the search paths to any interface it holds.
		/// </summary>
		private bool CheckConnectionString()
		{
			bool result = string.IsNullOrEmpty(_connectionString);

			if (!result)
			{
				if (_dataInterface == null)
				{
					if (_connectionStringBuilder == null)
					{
						_connectionStringBuilder = new BlaiseConnectionStringBuilder(_connectionString);
					}
					var fileName = _connectionStringBuilder.DataSource;
					if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
					{
						_dataInterface = DataInterfaceFactory.LoadFromFile(fileName, null, false);
					}
				}

				if (_dataInterface != null)
				{
					_dataInterface.DataModelSearchPath = _dataModelSearchPath;
					_dataInterface.LibrarySearchPath = _librarySearchPath;
					var center = _dataInterface.ConnectionInfo.DataFormatType;
					if (center == DataFormatTypeEnum.RDBMS || center == DataFormatTypeEnum.CompoundFile || center == DataFormatTypeEnum.Delimited)
					{
						result = true;
					}
				}
			}
			return result;
		}

		internal IDataAccessor DataAccessor
		{
			get 
			{
				// Only delimited and compound-file data get an accessor. For other formats, or
				// when the data file is missing, this stays null and each access retries the
				// creation.
				if (_dataAccessor == null)
				{
					CreateDataAccessor();
				}
				return _dataAccessor; 
			}
		}

		public bool? LastRecord
		{
			get
			{
                // A null accessor, or one that does not implement IHasLastRecord, gives null
                // rather than false.
                var baseAccessor = DataAccessor as IHasLastRecord;
				if (baseAccessor != null)
				{
					return baseAccessor.LastRecord;
				}
				return null;
			}
		}

		private void CreateDataAccessor()
		{
			if (_dataInterface != null)
			{
				// The data file path comes from ConnectionInfo.GetRootedDataFile, given the value
				// of Factory.Util.GetInternalPWD(). Nothing is created when that file does not
				// exist.
				var rootedFileName = _dataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
				if (File.Exists(rootedFileName))
				{
					var format = _dataInterface.ConnectionInfo.DataFormatType;
                    switch (format)
                    {
                        case DataFormatTypeEnum.Delimited:
                            _dataAccessor = new TextFileAccessor(this, rootedFileName);
                            break;

                        case DataFormatTypeEnum.CompoundFile:
                            _dataAccessor = new XMLDataAccessor(this, rootedFileName);
                            break;
                    }
				}
			}
		}

		public override string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				// The setter is only allowed while the connection is Closed. A real change
				// discards all pools, the data interface and the accessor, so nothing built for
				// the old source survives; setting the same string again keeps them.
				if (_connectionState != ConnectionState.Closed)
				{
					throw new InvalidOperationException("Cannot set the Connection String unless  the Connection is Closed.");
				}

				// string.Compare is case-sensitive here, so a change in letter case alone counts
				// as a new string and resets everything.
				if (string.Compare(value, _connectionString) != 0)
				{
					// Clear cached DataRecord 
					if (_dataRecordPool != null)
					{
						_dataRecordPool.Dispose();
					}
					_dataRecordPool = null;

					// Everything else bound to the old source is dropped as well.
					if (_connectionPool != null) { _connectionPool.Dispose(); }
					if (_sqlComposerPool != null) { _sqlComposerPool.Dispose(); }
					if (_tableAdaptersPool != null) { _tableAdaptersPool.Dispose(); }
					_connectionPool = null;
					_sqlComposerPool = null;
					_tableAdaptersPool = null;
					_dataInterface = null;
					InvalidateDataAccessor();

					_connectionString = value;
					// it might be a datasource without keyword data source
					// so check if value can be the data source
					if (!string.IsNullOrWhiteSpace(value) && !value.Contains("=") && value.ToLowerInvariant().Contains(".bdix"))
					{
						// A bare path such as C:\data\survey.bdix, which has no '=' and contains
						// .bdix in any case, becomes "data source=C:\data\survey.bdix"; any other
						// string is stored as given.
						_connectionString = string.Format("{0}={1}", "data source", value);
					}
                    // The builder is rebuilt from the stored string, so DataSource and
                    // ObjectPoolSize reflect the new value.
                    _connectionStringBuilder = new BlaiseConnectionStringBuilder(_connectionString);
					
				}
			}
		}

		public DbTransaction BeginTransaction()
		{
			throw new NotSupportedException("Transactions are not supported by this Provider");
		}

		public DbTransaction BeginTransaction(IsolationLevel iLevel)
		{
			throw new NotSupportedException("Transactions are not supported by this Provider");
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException("Changing Databases is not supported by this Provider");
		}

		/// <summary>
		/// Unlike CreateDbCommand, this method binds the new command to this connection.
		/// </summary>
		public BlaiseCommand CreateCommand()
		{
			var cmd = new BlaiseCommand();
			cmd.Connection = this;
			return cmd;
		}
		#endregion Handling connection

		#region Handling pooled objects

		public IDataRecord GetDataRecord()
		{
			try
			{
				// Creates the record pool here if Open has not already done so. The factory uses
				// DataModel, which throws when no data interface can be found.
				if (_dataRecordPool == null)
				{
					_dataRecordPool = new Pool<IDataRecord>(_connectionStringBuilder.ObjectPoolSize, p => new PooledDataRecord(p, DataModel), LoadingMode.Lazy, AccessMode.LIFO);
				}

				if (_dataRecordPool != null)
				{
					var record = _dataRecordPool.Acquire();
					// The record is cleared on every acquisition, so callers start from an empty
					// record whatever it held when it went back to the pool.
					record.ClearData();
					return record;
				}
				else
				{
					throw new ArgumentNullException("DataRecord could not be initialized");
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		internal PooledTableAdapters GetTableAdapters()
		{
			// This checks the field rather than the DataInterface property, so no lazy loading
			// happens here; the connection normally has to be opened first.
			if (_dataInterface == null)
			{
				throw new ArgumentNullException("DataInterface has not been set for this BlaiseConnection. Check whether the Connection has been opened.");
			}

			if (_connectionStringBuilder == null)
			{
				_connectionStringBuilder = new BlaiseConnectionStringBuilder(_connectionString);
			}

			// Table adapters exist only for the RDBMS format; other formats return null, and
			// callers must handle that.
			var format = _dataInterface.ConnectionInfo.DataFormatType;
			if (format == DataFormatTypeEnum.RDBMS)
			{
				if (_tableAdaptersPool == null)
				{
					_tableAdaptersPool = new Pool<PooledTableAdapters>(_connectionStringBuilder.ObjectPoolSize, p => new PooledTableAdapters(p, this), LoadingMode.Lazy, AccessMode.LIFO);
				}

				if (_tableAdaptersPool != null)
				{
					return _tableAdaptersPool.Acquire();
				}
				else
				{
					throw new ArgumentNullException("TableAdapters could not be initialized");
				}

			}
			return null;
		}


		internal PooledSQLComposer GetSQLComposer()
		{
			if (_dataInterface == null)
			{
				throw new ArgumentNullException("DataInterface has not been set for this BlaiseConnection. Check whether the Connection has been opened.");
			}

			// As with table adapters, only RDBMS data gets a composer; other formats return null.
			var format = _dataInterface.ConnectionInfo.DataFormatType;
			if (format == DataFormatTypeEnum.RDBMS)
			{
				if (_sqlComposerPool == null)
				{
					_sqlComposerPool = new Pool<PooledSQLComposer>(_connectionStringBuilder.ObjectPoolSize, p => new PooledSQLComposer(p, this), LoadingMode.Lazy, AccessMode.LIFO);
				}

				if (_sqlComposerPool != null)
				{
					return _sqlComposerPool.Acquire();
				}
				else
				{
					throw new ArgumentNullException("SQLComposer could not be initialized");
				}

			}
			return null;
		}
		#endregion Handling pooled objects

		#region Open / close connection

		/// <summary>
		/// Open this connection and, when no database file connected to this connection exists, the database file is 
		/// created, based on the meta data that are given.
		/// </summary>
		/// <param name="dataModelFileName">If the data database file is not yet created then 
		/// DataModel file name of the meta data which are used for creating the file that is connected within the connectionstring.
		/// </param>
		/// <param name="createMissingFiles">If false, then the behaviour is the same as for the method Open().</param>
		/// <param name="librarySearchPath">path to the data model library (*.bml)</param>
		public void Open(bool createMissingFiles, string dataModelFileName, string librarySearchPath = null)
		{
			try
			{
				// Does nothing unless the state is Closed or Broken.
				if (_connectionState == ConnectionState.Closed || _connectionState == ConnectionState.Broken)
				{
					// Without createMissingFiles, this call behaves exactly like Open().
					if (!createMissingFiles)
					{
						Open();
					}
					else
					{
						//connectionstring must be filled
						if (_connectionString == "" || _connectionString == null)
						{
							if (_dataInterface == null)
							{
								throw new InvalidOperationException("Connection string must be filled.");
							}
						}

						// When a data interface is already set, the block below is skipped and the
						// connection is opened after it.
						if (!string.IsNullOrEmpty(_connectionString) && _dataInterface == null)
						{
							if (_connectionStringBuilder == null)
							{
								_connectionStringBuilder = new BlaiseConnectionStringBuilder(_connectionString);
							}
							// The database file named in the connection string decides the path.
							// If that file exists it is simply opened; otherwise the data model
							// file must exist, and a new database is created from it.
							var fileNameDatabase = _connectionStringBuilder.DataSource;

							if (!string.IsNullOrEmpty(fileNameDatabase))
							{
								//check whether filenameDatabase already exists
								if (File.Exists(fileNameDatabase))
								{
									Open();
									return;
								}

								//bdix file does not exists
								if (string.IsNullOrWhiteSpace(dataModelFileName))
								{
									throw new BlaiseDataProviderException("Cannot open connection. Data model file name is missing");
								}

								if (!File.Exists(dataModelFileName))
								{
									throw new BlaiseDataProviderException("Cannot open connection. Data model file name does not exist.");
								}

								// do not overwrite existing bdbx file:
								var bdbxFilename = Path.ChangeExtension(fileNameDatabase, ".bdbx");
								// If survey.bdbx already exists, the new file is named
								// survey.bdbx1, then survey.bdbx2 and so on. The counter is
								// appended after the extension until an unused name is found.
								if (File.Exists(bdbxFilename))
								{
									var num = 1;
									 var s = bdbxFilename;
									bdbxFilename = $"{s}{num}";
									while (File.Exists(bdbxFilename))
									{
										num++;
										bdbxFilename = $"{s}{num}";
									} 
								}

							
						
								// Creates a SQLite-backed interface that links the data model, the
								// new .bdbx store and the requested database file, then creates
								// the database. The normal Open afterwards loads it back through
								// the connection string.
								var dataInterface = DataInterfaceFactory.CreateBlaiseDataInterface(dataModelFileName, bdbxFilename, fileNameDatabase, librarySearchPath, DataSourceTypeEnum.SQLite);
								DataInterfaceFactory.CreateBlaiseDatabase(dataInterface);

								Open();
                                return;

							}
						}
						// Reached when a data interface was already set or the data source is
						// empty; Open then applies its own checks.
						Open();


					}
				}

			}
			catch (Exception ex)
			{
				throw ex;
			} 
		}

		/// <summary>
		/// Requires either a connection string or an interface passed to the constructor.
		/// </summary>
		public override void Open()
		{
			//connectionstring must be filled
			if (_connectionString == "" || _connectionString == null)
			{
				if (_dataInterface == null)
				{
					throw new InvalidOperationException("Connection string must be filled.");
				}
			}

			// Opening does nothing unless the state is Closed or Broken, so pools created earlier
			// are kept.
			if (_connectionState == ConnectionState.Closed || _connectionState == ConnectionState.Broken)
			{
				// CheckConnectionString may load the data interface from the data source file. A
				// false result, such as a missing file or an unsupported format, makes Open throw.
				if (CheckConnectionString())
				{
					if (_dataInterface != null)
					{
						if (_connectionStringBuilder == null)
						{
							// This happens when the connection was built from a DataInterface,
							// whose constructor sets no builder. The builder is derived from the
							// interface's data file so that ObjectPoolSize is available for the
							// pools.
							_connectionStringBuilder = new BlaiseConnectionStringBuilder(BlaiseConnectionStringBuilder.CreateConnectionStringForDataFile(DataInterface.FileName));
						}
						
						if (DataModel != null)
						{
							// A checksum mismatch stops the open before any pool is built and
							// leaves the state unchanged.
							if (!_dataInterface.HasIdenticalDataChecksum(DataModel))
							{
								throw new BlaiseDataProviderException("Error while opening connection.\n\rInvalid DataModel. The DataCheckSum of the DataModel does not corespond with the DataCheckSum of the DataInterface that is being used.");
							}

							if (_dataRecordPool == null)
							{
                                _dataRecordPool = new Pool<IDataRecord>(_connectionStringBuilder.ObjectPoolSize, p => new PooledDataRecord(p, DataModel), LoadingMode.Lazy, AccessMode.LIFO);
							}
						}

						// Connection, SQL composer and table adapter pools are prepared only for
						// RDBMS data.
						if (_dataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
						{
							if (_connectionPool == null)
							{
								_connectionPool = new Pool<PooledConnection>(_connectionStringBuilder.ObjectPoolSize, p => new PooledConnection(p, DataInterface), LoadingMode.Lazy, AccessMode.LIFO);
							}
							
							if (_sqlComposerPool == null)
							{
								_sqlComposerPool = new Pool<PooledSQLComposer>(_connectionStringBuilder.ObjectPoolSize, p => new PooledSQLComposer(p, this), LoadingMode.Lazy, AccessMode.LIFO);
							}

							if (_tableAdaptersPool == null)
							{
								_tableAdaptersPool = new Pool<PooledTableAdapters>(_connectionStringBuilder.ObjectPoolSize, p => new PooledTableAdapters(p, this), LoadingMode.Lazy, AccessMode.LIFO);
							}
						}
					}
					// The state is set only after all checks pass, so an exception leaves it
					// Closed or Broken.
					_connectionState = ConnectionState.Open;
				}
				else
				{
					throw new BlaiseDataProviderException("Connection could not be opened.");
				}
			} 
		}




		public override void Close()
		{
			// Only the state and the accessor's own Close are affected. Pools, the data interface
			// and the accessor instance stay, so a later Open reuses them.
			_connectionState = ConnectionState.Closed;

			if (_dataAccessor != null)
			{
				_dataAccessor.Close();
			}
		}

		#endregion Open / close connection

		public DataInterface DataInterface
		{
			get
			{
				// Loads the interface lazily from the builder's data source and copies the search
				// paths onto it. Once set, the interface is kept until the connection string
				// changes.
				if (_dataInterface == null && !string.IsNullOrWhiteSpace(_connectionString) && !string.IsNullOrWhiteSpace(_connectionStringBuilder.DataSource))
				{
					try
					{
						_dataInterface = DataInterfaceFactory.LoadFromFile(_connectionStringBuilder.DataSource, null, false);
                        _dataInterface.DataModelSearchPath = _dataModelSearchPath;
                        _dataInterface.LibrarySearchPath = _librarySearchPath;
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
				return _dataInterface;
			}
		}

		
		/// <summary>
		/// For file-based sources, a relative name is combined with the folder of the current data
		/// interface file; for example, data.db with interface file C:\s\survey.bdix gives
		/// C:\s\data.db. SQL and Bdbx sources, and rooted paths, are returned unchanged.
		/// </summary>
		private string GetRootedFileName(DataInterface dataInterface, string fileName)
		{
			string result = fileName;
			switch (_dataInterface.ConnectionInfo.DataSource)
			{
				case DataSourceTypeEnum.Bdix:
				case DataSourceTypeEnum.Blaise:
				case DataSourceTypeEnum.Access:
				case DataSourceTypeEnum.SQLite:
					if (!Path.IsPathRooted(result))
					{
						result = Path.Combine(Path.GetDirectoryName(_dataInterface.FileName), fileName);
					}
					break;

				case DataSourceTypeEnum.SQL:
					break;

				case DataSourceTypeEnum.Bdbx:
					break;
			}
			return result;
		}

		/// <summary>
		/// Applies the same rule to a whole connection string. For file-based sources, a relative
		/// data source is rooted at the interface file's folder and the string is rebuilt;
		/// otherwise the string from ConnectionInfo is returned as is.
		/// </summary>
		internal static string GetRootedConnectionString(DataInterface dataInterface, string dataSourcePropertyName = null)
		{
			string result = dataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD());
			switch (dataInterface.ConnectionInfo.DataSource)
			{
				case DataSourceTypeEnum.Bdix:
				case DataSourceTypeEnum.Blaise:
				case DataSourceTypeEnum.Access:
				case DataSourceTypeEnum.SQLite:

					var connectionStringBuilder = new BlaiseConnectionStringBuilder(result);
					if (!string.IsNullOrWhiteSpace(connectionStringBuilder.DataSource) && !Path.IsPathRooted(connectionStringBuilder.DataSource))
					{
						connectionStringBuilder.DataSource = Path.Combine(Path.GetDirectoryName(dataInterface.FileName), connectionStringBuilder.DataSource);
						result = connectionStringBuilder.ConnectionString;
					}
					break;

				case DataSourceTypeEnum.SQL:
					break;

				case DataSourceTypeEnum.Bdbx:
					break;
			}
			return result;
		}

		internal PooledConnection GetPooledConnection()
		{
			if (_dataInterface == null)
			{
				throw new ArgumentNullException("DataInterface has not been set for this BlaiseConnection. Check whether the Connection has been opened.");
			}

			var format = _dataInterface.ConnectionInfo.DataFormatType;
			if (format == DataFormatTypeEnum.RDBMS)
			{
				// Open creates the pool for RDBMS data. If the connection is already open, Open
				// does nothing, and the pool is built directly below instead.
				if (_connectionPool == null)
				{
					// Open connection to create _connectionPool
					Open();
				}

				if (_connectionPool == null)
				{
					_connectionPool = new Pool<PooledConnection>(_connectionStringBuilder.ObjectPoolSize, p => new PooledConnection(p, DataInterface), LoadingMode.Lazy, AccessMode.LIFO);

				}

				if (_connectionPool != null)
				{
					var con = _connectionPool.Acquire();
					// CreateConnectionBase is called on every acquisition, including reused
					// instances, before the connection is handed out.
					con.CreateConnectionBase();
					return con;
				}
				else
				{
					throw new ArgumentNullException("PooledConnection could not be initialized");
				}

				
			}
			// Non-RDBMS formats get null, which the schema methods turn into
			// NotSupportedException.
			return null;
		}

		/// <summary>
		/// Collects the Options, Restrictions and Schema tables into one DataSet and leaves out any
		/// that come back null. The pooled connection is disposed in finally, even when a schema
		/// call throws.
		/// </summary>
		public DataSet GetSchemaDataSet()
		{
			DataSet ds = null;
			PooledConnection con = null;
			try
			{
				con = GetPooledConnection();
				if (con != null)
				{
					ds = new DataSet();

					var table = con.ConnectionBase.GetSchema(ConnectionBase.SchemaTypeEnum.Options, null);
					if (table != null)
					{
						ds.Tables.Add(table);
					}
					table = con.ConnectionBase.GetSchema(ConnectionBase.SchemaTypeEnum.Restrictions, null);
					if (table != null)
					{
						ds.Tables.Add(table);
					}
					table = con.ConnectionBase.GetSchema(ConnectionBase.SchemaTypeEnum.Schema, null);
					if (table != null)
					{
						ds.Tables.Add(table);
					}
				}
				else
				{
					throw new NotSupportedException("GetSchema is not supported for this connection");

				}
			}
			finally
			{
				if (con != null)
				{
					con.Dispose();
				}
			}
			return ds;
		}

		/// <summary>
		/// Each GetSchema overload follows the same pattern: borrow a pooled connection, delegate
		/// to its ConnectionBase, and dispose the connection in finally.
		/// </summary>
		public override DataTable GetSchema()
		{
			PooledConnection con = null;
			try
			{
				con = GetPooledConnection();
				if (con != null && con.ConnectionBase != null)
				{
					return con.ConnectionBase.GetSchema();
				}
				else
				{
					throw new NotSupportedException("GetSchema is not supported for this connection");
				}
			}
			finally
			{
				if (con != null)
				{
					con.Dispose();
				}
			}
		}

		public override DataTable GetSchema(string collectionName)
		{
			DataTable result;
			PooledConnection con = null;
			try
			{
				con = GetPooledConnection();
				if (con != null && con.ConnectionBase != null)
				{
					result = con.ConnectionBase.GetSchema(collectionName);
				}
				else
				{
					throw new NotSupportedException("GetSchema is not supported for this connection");
				}
			}
			finally
			{
				if (con != null)
				{
					con.Dispose();
				}
			}
			return result;
		}

		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			DataTable result;
			PooledConnection con = null;
			try
			{
				con = GetPooledConnection();
				if (con != null && con.ConnectionBase != null)
				{
					result = con.ConnectionBase.GetSchema(collectionName, restrictionValues);
				}
				else
				{
					throw new NotSupportedException("GetSchema is not supported for this connection");
				}
			}
			finally
			{
				if (con != null)
				{
					con.Dispose();
				}
			}
			return result;
		}

		#endregion Methods

		#region Abstract DBConnection implementation

		public override string Database
		{
			get { throw new NotSupportedException("Database is not supported by this Provider"); }
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new NotSupportedException("Transactions are not supported by this Provider");
		}

		protected override DbCommand CreateDbCommand()
		{
			return new BlaiseCommand();
		}

		/// <summary>
		/// For Bdix it contains the full path of the file where the data must be saved to, for Sql Server it is the name of the server.
		/// </summary>
		public override string DataSource
		{
			get 
			{
				// Builds the parser on demand, the same way ConnectionStringBuilder does.
				if (_connectionStringBuilder == null)
				{
					_connectionStringBuilder = new BlaiseConnectionStringBuilder(_connectionString);
				}
				if (_connectionStringBuilder != null)
				{
					return _connectionStringBuilder.DataSource;
				}
				return null;
			}
		}

		public override string ServerVersion
		{
			get { throw new NotSupportedException("ServerVersion is not supported by this Provider"); }
		}

		public bool DoSqlLog
		{
			get
			{
				// SQL logging is switched on by a marker file beside the data source; for
				// C:\d\s.bdix, the check is for C:\d\s.bdix.sup.
				return File.Exists(DataSource + ".sup");
			}
		}

		public string SqlLogFileName
		{
			get
			{
				// The log file is the data source path plus .sqllog, for example
				// C:\d\s.bdix.sqllog.
				return DataSource + ".sqllog";
			}
		}

		public void AddToSqlLog(string msg)
		{
			// Null or empty messages are ignored. DoSqlLog is not consulted here, so callers
			// decide whether to log.
			if (!string.IsNullOrEmpty(msg))
			{
				Common.Util.Log(msg, SqlLogFileName);
			}
		}
		#endregion Abstract DBConnection implementation

		/// <summary>
		/// Clearing the accessor makes the next read of DataAccessor rebuild it for the current
		/// data interface.
		/// </summary>
		internal void InvalidateDataAccessor()
		{
			_dataAccessor = null;
			_inMemoryDataSet = null;
		}

		public Action<Exception, ErrorFieldInfo> ImportExceptionHandler
		{
		  get { return _importExceptionHandler;}
		  set { _importExceptionHandler = value; }
		}

        private bool _allRecordsInMemory;

        public bool AllRecordsInMemory
        {
            get { return _allRecordsInMemory; }
            set { _allRecordsInMemory = value;  }
        }
	}
}
