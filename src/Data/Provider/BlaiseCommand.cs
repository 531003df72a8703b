/*
 * Parses SQL-like command text with an ANTLR-built lexer and parser, then runs the resulting
 * statement against the connection's storage as an ADO.NET DbCommand. The data interface's format
 * decides the path. For RDBMS data, a pooled SQL composer turns the parsed statement into provider
 * SQL that runs on a pooled connection. Otherwise the connection's DataAccessor runs it and the
 * result set is wrapped in a BlaiseDataReader. The execute entry points clear the schema table and
 * limit fields, require an open connection, and borrow a data record, composer, table adapters and
 * pooled connection from the connection, disposing them in finally blocks. Database and trigram
 * statements go to private handlers that report steps through OnProgress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Antlr.Runtime;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Shared.Parsing;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.DataContract.Common;
using Util = PritaNor.Blaise.Data.Common.Util;
using Convert = System.Convert;
using Identifier = PritaNor.Blaise.Data.DAL.Identifier;
using Table = PritaNor.Blaise.Data.Interface.Table;

namespace PritaNor.Blaise.Data.Provider
{
	public class BlaiseCommand : DbCommand
	{
		string _commandText;
		private CommandType _commandType = CommandType.Text;
		private int _commandTimeout;
		private BlaiseConnection _blaiseConnection;
		private UpdateRowSource _updatedRowSource;
		private BlaiseParameterCollection _parameterCollection;
		/// <summary>
		/// Filled by the SQL composer or the DataAccessor while a query is built, so callers can
		/// read column metadata through SchemaTable afterwards. Each execution sets it to null
		/// first, so a failed run never exposes the schema of an earlier one.
		/// </summary>
		SchemaTable _schemaTable;
		private IDbCommand _cleanUpCommand;
		/// <summary>
		/// Both limit fields are reset to null at the start of every execute call and get values
		/// only through the internal setters. Those setters are open to code that receives this
		/// command, such as the SQL composer, which is handed this.
		/// </summary>
		private int? _limitUsed;
		private int? _limitSpecified;

		public BlaiseCommand()
		{
			// The collection is created once per command and bound to it, so Parameters is never
			// null for a command built through this constructor.
			_parameterCollection = new BlaiseParameterCollection(this);
		}

		internal int? LimitUsed
		{
			get { return _limitUsed; }
			set { _limitUsed = value; }
		}

		internal int? LimitSpecified
		{
			get { return _limitSpecified; }
			set { _limitSpecified = value; }
		}

		public SchemaTable SchemaTable
		{
			get { return _schemaTable; }
		}

		public BlaiseConnection Connection
		{
			get { return _blaiseConnection; }
			set { _blaiseConnection = value; }
		}

		public override string CommandText
		{
			get { return _commandText; }
			set { _commandText = value; }
		}

		/// <summary>
		/// Only stored. The execute methods here do not copy it onto the provider commands they
		/// create; PopulateTrigramTable sets its own timeout.
		/// </summary>
		public override int CommandTimeout
		{
			get { return _commandTimeout; }
			set { _commandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return _commandType; }
			// Only StoredProcedure is rejected. Text and TableDirect are stored, but every execute
			// path parses CommandText the same way whatever this holds.
			set
			{
				if (value == CommandType.StoredProcedure)
					throw new NotSupportedException("BlaiseCommand does not support stored procedures");
				_commandType = value;
			}
		}

		protected override DbConnection DbConnection
		{
			get
			{
				return _blaiseConnection;
			}
			// The cast means a DbConnection of another provider, set through the base class,
			// throws InvalidCastException. A null value is stored as null.
			set
			{
				_blaiseConnection = (BlaiseConnection)value;
			}
		}

		/// <summary>
		/// Reading always gives null and setting always throws. Statements that need atomic work
		/// open transactions on the pooled connection themselves, as ExecuteNonQuery and
		/// PopulateTrigramTable do.
		/// </summary>
		protected override DbTransaction DbTransaction
		{
			get
			{
				return null;
			}
			set
			{
				throw new NotSupportedException("Transactions are not supported by this Command");
			}
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return _updatedRowSource; }
			set { _updatedRowSource = value; }
		}

		/// <summary>
		/// Every call throws, so a running command cannot be interrupted through this class.
		/// </summary>
		public override void Cancel()
		{
			throw new NotSupportedException("Cancel is not supported by this Command");
		}

		/// <summary>
		/// The returned parameter is not placed in Parameters here; callers add it themselves.
		/// </summary>
		public BlaiseParameter CreateParameter()
		{
			return new BlaiseParameter();
		}

		/// <summary>
		/// Routes the base-class factory to the typed CreateParameter, so both produce
		/// BlaiseParameter instances.
		/// </summary>
		protected override DbParameter CreateDbParameter()
		{
			return CreateParameter();
		}

		/// <summary>
		/// Rejects every call with NotSupportedException before reading the statement, the adapters
		/// or the connection.
		/// </summary>
		private void ExecuteCreateTrigramStatement(CreateTrigramIndexStatement createTrigramIndexStatement, PooledTableAdapters tableAdapters, PooledConnection connection)
		{
            throw new NotSupportedException("Creating trigram indexes must be done via datamodel");
		}
	
		/// <summary>
		/// Fills a trigram index table with one row per data row and trigram position. Each row
		/// holds the data row's primary key columns, the trigram number and a three-character
		/// upper-cased slice of the padded field. The work is a single INSERT ... SELECT run inside
		/// its own transaction, with progress steps 5 to 7 of 7.
		/// </summary>
		private void PopulateTrigramTable(String fieldName, String indexName, PooledTableAdapters tableAdapters, PooledConnection connection)
		{
			DataInterface auxDataInterface = _blaiseConnection.DataInterface;
			CommandBuilderBase builder = connection.ConnectionBase.CommandBuilder;
			Column trigramReferenceColumn = null;
			Table trigramNumberTable = auxDataInterface.GetFirstTableByType(Table.TableTypeEnum.TrigramNumber);
			if (trigramNumberTable == null)
				throw new BlaiseDataProviderException("No trigram number table has been defined in the data interface");
			if (OnProgress != null)
			{
				OnProgress(new ProgressEventArgs(5, 7, "Populating auxiliary trigram table"));
			}

			// The trigram number table is run through its adapter before the insert that reads
			// from it. With no adapter, the table is used as it stands.
			if (tableAdapters.TrigramNumberTableAdapter != null)
				tableAdapters.TrigramNumberTableAdapter.Update(-1, connection.ConnectionBase);

			if (OnProgress != null)
			{
				OnProgress(new ProgressEventArgs(6, 7, string.Format("Building trigram values for field {0}. This might take a while to complete ...",fieldName)));
			}
			Table indexTable = auxDataInterface.GetTableByBlaiseObject(indexName, Table.BlaiseObjectTypeEnum.Index);
			if (indexTable == null)
				throw new ArgumentNullException(string.Format("Could not find trigram table for index {0}", indexName));
			InsertStatementBase insertStatement = builder.CreateInsert();
			insertStatement.TableName = indexTable.FullyQualifiedName;
			SelectStatementBase selectStatement = builder.CreateSelect();
			selectStatement = builder.CreateSelect();
			// The number table (alias trn) and the data table (alias d) are both added to From
			// with no join condition. Every data row is paired with every trigram number, and the
			// Where condition added below trims those pairs.
			selectStatement.From.Add(trigramNumberTable.FullyQualifiedName, "trn");
			Index primaryKey = trigramReferenceColumn.Table.GetPrimaryKey();
			if (primaryKey != null)
			{
				// Primary key columns are copied first so each trigram row can be traced back to
				// its data row. A table without a primary key contributes no key columns.
				foreach (Column keyColumn in primaryKey.ColumnList)
					selectStatement.Select.Add("d." + keyColumn.Name);
			}
			selectStatement.Select.Add("trn." + trigramNumberTable.Columns.GetFirstColumnByType(ColumnTypeEnum.TrigramNumber).Name);
			String upperCaseField = builder.CreateUpperCaseExpression(builder.GetIdentifierString("d." + trigramReferenceColumn.Name));
			// The field is padded with a space on each side and upper-cased, then three characters
			// are taken starting at the trigram number. For a field holding "abc" the padded text
			// is " ABC ". Numbers 1, 2 and 3 give " AB", "ABC" and "BC ", and the length condition
			// below stops at 3.
			String trigramSelectField = builder.CreateSubstringExpression(String.Format("{0}+{1}+{2}", builder.GetDelimitedString(" "), upperCaseField, builder.GetDelimitedString(" ")), builder.GetIdentifierString("trn." + trigramNumberTable.Columns.GetFirstColumnByType(ColumnTypeEnum.TrigramNumber).Name), 3);
			selectStatement.Select.Add(new Literal(trigramSelectField));
			selectStatement.From.Add(trigramReferenceColumn.Table.FullyQualifiedName, "d");
			// Account for non-matching case when field is longer than available trigram values
			// for instance, "GEMEENTE Leusden" is longer then the max length for a trigram in 
			// the trigram table
			selectStatement.Where.And(new ConditionSmallerOrEqual(new Identifier("trn." + trigramNumberTable.Columns.GetFirstColumnByType(ColumnTypeEnum.TrigramNumber).Name), new Literal(builder.CreateLengthExpression((builder.GetIdentifierString("d." + trigramReferenceColumn.Name))))));
			insertStatement.SelectStatement = selectStatement;
			try
			{
				using (IDbCommand command = connection.ConnectionBase.CreateCommand())
				{
					command.CommandText = insertStatement.GetCommandText();
					// In ADO.NET a timeout of 0 means no limit. The insert can touch every data
					// row times every trigram number.
					command.CommandTimeout = 0;
					connection.ConnectionBase.BeginTransaction();
					connection.ConnectionBase.ExecuteNonQuery(command, true);
					connection.ConnectionBase.CommitTransaction();
					if (OnProgress != null)
					{
						OnProgress(new ProgressEventArgs(7, 7, string.Format("Trigram index {0} has been created", indexName)));
					}
				}
			}
			catch (Exception e)
			{
				// The wrapped exception carries only the original message, so the inner exception
				// and its stack trace are not kept.
				connection.ConnectionBase.RollbackTransaction();
				throw new BlaiseDataProviderException(String.Format("Error while updating the trigram information for field {0}\r\n\r\nThe following error occurred:\r\n{1}", fieldName, e.Message));
			}
		}

		/// <summary>
		/// Database objects are generated from the connection's data interface, not from the parsed
		/// statement. For non-RDBMS formats nothing is created, yet progress still reports
		/// completion.
		/// </summary>
		private void ExecuteCreateDatabaseStatement(CreateDatabaseStatement createDatabaseStatement, PooledConnection connection)
		{
			DataInterface dataInterface = _blaiseConnection.DataInterface;
			try
			{
				DataFormatTypeEnum dataFormatType = dataInterface.ConnectionInfo.DataFormatType;
				if (dataFormatType == DataFormatTypeEnum.RDBMS)
				{
					DataInterfaceFactory.CreateDatabaseObjects(dataInterface, false, DataInterfaceFactory.CreateOptionEnum.Execute, false, false, null);
				}
				if (OnProgress != null)
					OnProgress(new ProgressEventArgs(1, 1, "Create database completed"));
			}
			catch (Exception e)
			{
				throw new BlaiseDataProviderException(string.Format("Error while creating database. The following error ocurred:\n\r{0}", e.Message));
			}
		}

		/// <summary>
		/// Issues one delete, with only its table name set, for each table in every schema of every
		/// catalog of the data interface. The deletes run one by one without a transaction, so an
		/// error partway leaves earlier tables already emptied before the wrapped exception is
		/// thrown.
		/// </summary>
		private void ExecuteDeleteStatement(DeleteStatement deleteStatement, PooledConnection connection)
		{
			DataInterface dataInterface = _blaiseConnection.DataInterface;
			try
			{
				foreach (Catalog catalog in dataInterface.Catalogs.Values)
				{
					foreach (Schema schema in catalog.Schemas.Values)
					{
						foreach (Table table in schema.Tables.Values)
						{
							DeleteStatementBase statement = connection.ConnectionBase.CommandBuilder.CreateDelete();
							statement.TableName = table.FullyQualifiedName;
							connection.ConnectionBase.ExecuteNonQuery(statement, false);
						}
					}
				}
				if (OnProgress != null)
					OnProgress(new ProgressEventArgs(1, 1, "Delete statement completed"));
			}
			catch (Exception e)
			{
				throw new BlaiseDataProviderException(string.Format("Error while deleting records. The following error ocurred:\n\r{0}", e.Message));
			}
 		}

		/// <summary>
		/// File-based storage is dropped by deleting its data file; a missing file counts as
		/// success. For other storage, each schema's tables are dropped first and then its
		/// sequences, one statement at a time without a transaction.
		/// </summary>
		private void ExecuteDropDatabaseStatement(DropDatabaseStatement dropDatabaseStatement, PooledConnection connection)
		{
			DataInterface dataInterface = _blaiseConnection.DataInterface;
			try
			{
				if (_blaiseConnection.DataInterface.ConnectionInfo.IsFileBased)
					{
						// The data file path is rooted using the value returned by
						// Data.Factory.Util.GetInternalPWD().
						String filepath = dataInterface.ConnectionInfo.GetRootedDataFile(Data.Factory.Util.GetInternalPWD());
						if (System.IO.File.Exists(filepath))
							System.IO.File.Delete(filepath);
					}
					else // Assumes a relational table (i.e. database)
					{
						foreach (Catalog catalog in dataInterface.Catalogs.Values)
						{
							foreach (Schema schema in catalog.Schemas.Values)
							{
								foreach (Table table in schema.Tables.Values)
								{
									DropTableStatementBase statement = connection.ConnectionBase.CommandBuilder.CreateDropTable();
									statement.ObjectName = table.FullyQualifiedName;
									connection.ConnectionBase.ExecuteNonQuery(statement, false);
								}
								foreach (Sequence sequence in schema.Sequences.Values)
								{
									DropSequenceStatementBase statement = connection.ConnectionBase.CommandBuilder.CreateDropSequence();
									statement.ObjectName = sequence.Name;
									connection.ConnectionBase.ExecuteNonQuery(statement, false);
								}
							}
						}
					}
				if (OnProgress != null)
					OnProgress(new ProgressEventArgs(1, 1, "Drop database completed"));
			}
			catch (Exception e)
			{
				throw new BlaiseDataProviderException(string.Format("Error while dropping database. The following error ocurred:\n\r{0}", e.Message));
			}
		}

		/// <summary>
		/// Deletes the stored trigram values of one trigram key and leaves the index table itself
		/// in place. The key name from the statement is matched case-insensitively against the data
		/// model's trigram keys, and the model's spelling is used from then on. That spelling
		/// locates the index table and the matching trigram adapter. When no adapter matches,
		/// nothing is deleted, no error is raised and the final progress step is not reported.
		/// </summary>
		private void ExecuteDropTrigramStatement(DropTrigramIndexStatement dropTrigramIndexStatement, PooledTableAdapters tableAdapters, PooledConnection connection)
		{
			DataInterface auxDataInterface = _blaiseConnection.DataInterface;
			CommandBuilderBase builder = connection.ConnectionBase.CommandBuilder;
			// Clears any schema left by an earlier query, as the public execute methods do.
			_schemaTable = null;
			String keyName = Convert.ToString(dropTrigramIndexStatement.KeyName.Identifier);
			if (string.IsNullOrWhiteSpace(keyName))
				throw new BlaiseDataProviderException("Key name has not been specified in drop trigramindex statement");

			if (OnProgress != null)
			{
				OnProgress(new ProgressEventArgs(1, 3, "Getting data model"));
			}
			IPreparedDatamodel dataModel = null;
			try
			{
				dataModel = _blaiseConnection.DataModel;
			}
			catch (Exception e)
			{
				throw e;
			}
			// If no trigram key matches, objectName stays null and that null is passed to the
			// table lookup below.
			String objectName = null;
			foreach (IKeyDefinition key in dataModel.Keys)
			{
				if (key.Kind == KeyKind.Trigram && string.Compare(key.Name, keyName, true) == 0)
				{
					objectName = key.Name;
					break;
				}
			}
			Table auxDataInterfaceTable = auxDataInterface.GetTableByBlaiseObject(objectName, Table.BlaiseObjectTypeEnum.Index);
			if (auxDataInterfaceTable == null)
				throw new BlaiseDataProviderException(string.Format("No trigram table found for key {0} in the data interface", objectName));
			if (OnProgress != null)
			{
				OnProgress(new ProgressEventArgs(2, 3, String.Format("Deleting trigram values for key {0}. This might take a while to complete ...", objectName)));
			}
			TrigramTableAdapter targetTrigramAdapter = null;
			// Adapters are matched on the Blaise object name of their table, ignoring case. The
			// as-cast leaves targetTrigramAdapter null if the match is not a TrigramTableAdapter.
			foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
			{
				if (string.Compare(baseTableAdapter.Table.BlaiseObjectName, objectName, true) == 0)
				{
					targetTrigramAdapter = baseTableAdapter as TrigramTableAdapter;
					break;
				}
			}
			if (targetTrigramAdapter != null)
			{
				try
				{
					DeleteStatementBase statement = targetTrigramAdapter.DeleteIndexValuesStatement;
					List<Object> parameters = null;
                    // A Position column in the index table means the delete statement also takes
                    // the data model key. Parameters are passed positionally, as [datamodelKey,
                    // objectName] or [objectName], so their order has to match the adapter's
                    // delete statement.
                    if (auxDataInterfaceTable.Columns.GetFirstColumnByType(ColumnTypeEnum.Position) != null)
                    {
                      // Also compare against datamodel revision, because a dictionary design change without key name change
                      // will not cause the indexnull field to be 0
					  int datamodelKey=-1;
					  // The key stays -1 when no data model info adapter is available.
					  if (tableAdapters.DataModelInfoTableAdapter != null)
						  datamodelKey = tableAdapters.DataModelInfoTableAdapter.GetDataModelKey(connection.ConnectionBase);
			          parameters = new List<Object>(new Object[]{datamodelKey,objectName});
                    }
                    else
                    {
                      parameters = new List<Object>(new Object[]{objectName});
                    }
					connection.ConnectionBase.ExecuteNonQuery(statement, parameters, false);
					if (OnProgress != null)
					{
						OnProgress(new ProgressEventArgs(3, 3, "Delete complete"));
					}
				}
				catch (Exception e)
				{
					throw new BlaiseDataProviderException(String.Format("Error while deleting the trigram information for key {0}\r\n\r\nThe following error occurred:\r\n{1}", keyName, e.Message));
				}
			}
		}

		/// <summary>
		/// Dispatch is by statement type in a fixed order: create database, drop database, drop
		/// trigram index, then any other statement when the format is RDBMS. Other statements on a
		/// non-RDBMS connection do nothing. The return value is 0 in every case, not a count of
		/// affected rows.
		/// </summary>
		public override int ExecuteNonQuery()
		{
			_schemaTable = null;
			_limitUsed = null;
			_limitSpecified = null;
			if (_blaiseConnection == null || _blaiseConnection.State != ConnectionState.Open)
				throw new BlaiseDataProviderException("Connection must be valid and open in order to execute a command");
			
			// Unlike the reader and scalar paths, parse errors here reach the caller unwrapped,
			// without the command text added.
			IStatement statement = GetStatement(_commandText);
			PooledDataRecord dataRecord = (PooledDataRecord)_blaiseConnection.GetDataRecord();
			PooledSQLComposer sqlComposer = _blaiseConnection.GetSQLComposer();
			PooledTableAdapters trigramAdapters = _blaiseConnection.GetTableAdapters();
			PooledConnection pooledConnection = _blaiseConnection.GetPooledConnection();
			try
			{
				if (statement is CreateDatabaseStatement)
				{
					ExecuteCreateDatabaseStatement(statement as CreateDatabaseStatement, pooledConnection);
				}
				else if (statement is DropDatabaseStatement)
				{
					ExecuteDropDatabaseStatement(statement as DropDatabaseStatement, pooledConnection);
				}
				else if (statement is DropTrigramIndexStatement)
				{
					ExecuteDropTrigramStatement(statement as DropTrigramIndexStatement, trigramAdapters, pooledConnection);
				}
				else if (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
				{
					IDbCommand command = pooledConnection.ConnectionBase.CreateCommand();
					try
					{
                        // Each BlaiseParameter is copied by DbType and Value only. No name is
                        // carried over, so binding on the provider side depends on the order of
                        // the parameters.
                        if (Parameters != null)
                        {
                            foreach (BlaiseParameter parameter in Parameters)
                            {
                              IDbDataParameter dbParameter = command.CreateParameter();
                              dbParameter.DbType = parameter.DbType;
                              dbParameter.Value = parameter.Value;
						      command.Parameters.Add(dbParameter);
                            }
                        }
						// The composer can turn one parsed statement into several provider
						// statements. An empty list runs nothing and raises no progress.
						List<StatementBase> translatedStatements = sqlComposer.GetTranslatedStatements(statement, this, Parameters, dataRecord, trigramAdapters);
						if (translatedStatements.Count > 0)
						{
							try
							{
								if (OnProgress != null)
								{
									OnProgress(new ProgressEventArgs(1, 2, "Executing command"));
								}

								// All translated statements share one command and one transaction,
								// so a failure in any of them rolls back those that already ran.
								// Each statement is bound to the shared command before its text is
								// generated.
								pooledConnection.ConnectionBase.BeginTransaction();
								foreach (StatementBase smt in translatedStatements)
								{
									smt.Command = command;
									command.CommandText = smt.GetCommandText();
									pooledConnection.ConnectionBase.ExecuteNonQuery(command, false);
								}
								pooledConnection.ConnectionBase.CommitTransaction();
								if (OnProgress != null)
								{
										OnProgress(new ProgressEventArgs(1, 2, "Command has been executed"));
								}
							}
							catch (Exception e)
							{
								pooledConnection.ConnectionBase.RollbackTransaction();
								throw e;
							}
						}
					}
					finally
					{
						command.Dispose();
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if(dataRecord!=null)
					dataRecord.Dispose();
				if (sqlComposer != null)
					sqlComposer.Dispose();
				if (trigramAdapters != null)
					trigramAdapters.Dispose();
				if (pooledConnection != null)
					pooledConnection.Dispose();
			}
			return 0;
		}

		/// <summary>
		/// A typed ExecuteReader that hides the base method and does not route through
		/// ExecuteDbDataReader, so no post-processing or CommandBehavior handling happens here.
		/// Parse errors are rethrown with the command text added. With neither RDBMS format nor a
		/// DataAccessor, an already closed empty reader is returned.
		/// </summary>
		public IDataReader ExecuteReader()
		{
			_schemaTable = null;
			_limitUsed = null;
			_limitSpecified = null;
			if (_blaiseConnection == null || _blaiseConnection.State != ConnectionState.Open)
				throw new BlaiseDataProviderException("Connection must be valid and open");
			
			IDataReader reader = null;
			IStatement statement = null;
			try
			{
				statement = GetStatement(_commandText);
			}
			catch (Exception e)
			{
				throw new BlaiseDataProviderException(string.Format("Error while parsing command text. Check whether the command text has been specified correctly.\n\nParser message: {0}\n\nCommandText: {1}",e.Message,_commandText));
			}
			bool storeQueryData = false;
			// A fresh Guid is passed by ref to the composer or accessor, which may replace it. The
			// same value tags the "Executing" and "executed" log entries, so the two can be
			// paired.
			Guid basisGuid = Guid.NewGuid();
            PooledDataRecord dataRecord = (PooledDataRecord)_blaiseConnection.GetDataRecord();
			PooledSQLComposer sqlComposer = null;
			PooledTableAdapters trigramAdapters = null;
			PooledConnection pooledConnection = null;
			try
			{
				if (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
				{	
					pooledConnection = _blaiseConnection.GetPooledConnection();
					IDbCommand command = pooledConnection.ConnectionBase.CreateCommand();
					try
					{
						Boolean checkLength = false;
						Boolean containsMaskedInformation = false;
						_schemaTable = new SchemaTable();
						sqlComposer = _blaiseConnection.GetSQLComposer();
						trigramAdapters = _blaiseConnection.GetTableAdapters();
						StatementBase selectStatement = null;
						Boolean concatenatedRowLengthExceeded = false;
						PostQueryItems postQueryItems = new PostQueryItems();
						// If the parsed statement is not a SelectStatement, the as-cast hands null
						// to the composer.
						selectStatement = sqlComposer.GetSelectStatement(statement as SelectStatement, this, Parameters, null, ref checkLength, ref containsMaskedInformation, ref concatenatedRowLengthExceeded, ref basisGuid, _schemaTable, ref postQueryItems, dataRecord, trigramAdapters);
						
						command.CommandText = selectStatement.GetCommandText(command);
						if (_blaiseConnection.DoSqlLog)
						{
							System.Diagnostics.Stopwatch time = new System.Diagnostics.Stopwatch();
							_blaiseConnection.AddToSqlLog(String.Format("Executing Command: Guid {0}\r\n{1}", basisGuid.ToString(), command.CommandText));
							// Parameter values are written back to back with no separator, and a
							// null value appears as NULL.
							if(command.Parameters!=null)
							{
								StringBuilder sb = new StringBuilder();
								foreach (IDataParameter param in command.Parameters)
								{
								sb.Append(String.Format("{0}", param.Value == null ? "NULL" : param.Value));
								}
								_blaiseConnection.AddToSqlLog(String.Format("Command Parameters: {0}", sb.ToString()));
							 }
							time.Start();
							reader = pooledConnection.ConnectionBase.ExecuteDataReader(command, true);
							time.Stop();
							_blaiseConnection.AddToSqlLog(String.Format("Command executed: Guid {0}\r\nTime elapsed: {1}", basisGuid.ToString(), time.Elapsed.ToString()));
						}
						else
						{
							reader = pooledConnection.ConnectionBase.ExecuteDataReader(command, true);
						}
					}
					finally
					{
						command.Dispose();
					}
				}
				else if (_blaiseConnection.DataAccessor != null)
				{
					_schemaTable = new SchemaTable();
					reader = new BlaiseDataReader(_blaiseConnection.DataAccessor.ExecuteReader(statement, Parameters, ref storeQueryData, ref basisGuid, _schemaTable, dataRecord));
				}
				else
				{
					// The finally block below still runs after this early return, so the borrowed
					// data record is disposed.
					return GetEmptyDataReader();
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if(dataRecord!=null)
					dataRecord.Dispose();
				if (sqlComposer != null)
					sqlComposer.Dispose();
				if (trigramAdapters != null)
					trigramAdapters.Dispose();
				if (pooledConnection != null)
					pooledConnection.Dispose();
			}

			return reader;
		}

		/// <summary>
		/// Builds an INSERT whose rows come from the SELECT composed from this command's text,
		/// targeting the KeyInfo table. With an auxiliary data interface the table name is prefixed
		/// with "aux."; otherwise the connection's KeyInfo table name is used unqualified. Only the
		/// SQL composer is borrowed and disposed here; the data record, adapters and connection
		/// belong to the caller. Because guid arrives by value, any replacement the composer makes
		/// is not seen by the caller. A null parse result yields null.
		/// </summary>
		internal Data.DAL.InsertStatementBase GetInsertKeysStatement(Guid guid, IDbCommand command, DataStructure.IDataRecord dataRecord, PooledTableAdapters tableAdapters, ConnectionBase connection, DataInterface auxDataInterface)
		{
			bool needsLengthCheck = false;
			bool containsMaskedInformation = false;
			bool concatenatedRowLengthExceeded = false;
			IStatement statement = null;
			try
			{
				statement = GetStatement(_commandText);
			}
			catch (Exception e)
			{
				throw new BlaiseDataProviderException(string.Format("Error while parsing command text. Check whether the command text has been specified correctly.\n\nParser message: {0}\n\nCommandText: {1}", e.Message, _commandText));
			}
			InsertStatementBase insertStatement = null;
			if (statement != null)
			{
					SchemaTable schemaTable = new SchemaTable();
					PostQueryItems postQueryItems = new PostQueryItems();
					PooledSQLComposer sqlComposer = _blaiseConnection.GetSQLComposer();
					try	
					{
						SelectStatementBase sourceStatement = sqlComposer.GetSelectStatement(statement as SelectStatement, this, Parameters, command, ref needsLengthCheck, ref containsMaskedInformation, ref concatenatedRowLengthExceeded, ref guid, schemaTable, ref postQueryItems, dataRecord, tableAdapters);
						insertStatement = connection.CommandBuilder.CreateInsert();
						insertStatement.Command = command;
						if (auxDataInterface != null)
							insertStatement.TableName = string.Format("{0}.{1}", "aux", auxDataInterface.GetFirstTableByType(Table.TableTypeEnum.KeyInfo).Name);
						else
							insertStatement.TableName = _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.KeyInfo).Name;
						insertStatement.SelectStatement = sourceStatement;
					}
					finally
					{
						if(sqlComposer!=null)
							sqlComposer.Dispose();
					}
			}
			return insertStatement;
		}

		internal IDbCommand CleanUpCommand
		{
			get { return _cleanUpCommand; }
		}

		/// <summary>
		/// A select helper for ExecuteDbDataReader. The caller owns every pooled object passed in,
		/// and only the provider command is disposed here. Logging is switched on by the existence
		/// of a file named after DataSource with ".sup" appended. Command text and timing then go
		/// through Util.Log to DataSource plus ".sqllog", while parameter values go to the
		/// connection's SQL log.
		/// </summary>
		IDataReader ExecuteStatement(SelectStatement selectStatement, SchemaTable schemaTable, PostQueryItems postQueryItems, PooledDataRecord dataRecord, PooledSQLComposer sqlComposer, PooledTableAdapters tableAdapters, PooledConnection pooledConnection)
		{
			IDataReader reader = null;
			Boolean containsMaskedInformation = false;
			Boolean concatenatedRowLengthExceeded = false;
			Boolean needsLengthCheck = false;
			Guid basisGuid = Guid.NewGuid();

			IDbCommand command = pooledConnection.ConnectionBase.CreateCommand();
			try
			{
				StatementBase selectStatementBase = null;
                selectStatementBase = sqlComposer.GetSelectStatement(selectStatement, this, Parameters, command, ref containsMaskedInformation, ref concatenatedRowLengthExceeded, ref needsLengthCheck, ref basisGuid, schemaTable, ref postQueryItems, dataRecord, tableAdapters);
				command.CommandText = selectStatementBase.GetCommandText(command);
				// When the composer produces blank SQL, nothing is executed and the method returns
				// null.
				if (!string.IsNullOrWhiteSpace(command.CommandText))
				{
					string logPath = _blaiseConnection.DataSource + ".sqllog";
					if (System.IO.File.Exists(_blaiseConnection.DataSource+".sup"))
					  {
    					System.Diagnostics.Stopwatch time = new System.Diagnostics.Stopwatch();
					      Util.Log(String.Format("Executing Command: Guid {0}\r\n{1}", basisGuid.ToString(), command.CommandText), logPath);
                      if (command.Parameters != null)
						{
							StringBuilder sb = new StringBuilder();
							foreach (IDataParameter param in command.Parameters)
							{
							  sb.Append(String.Format("{0}", param.Value == null ? "NULL" : param.Value));
							}
							_blaiseConnection.AddToSqlLog(String.Format("Command Parameters: {0}", sb.ToString()));
						}
						time.Start();
						reader = pooledConnection.ConnectionBase.ExecuteDataReader(command, true);
						time.Stop();
						Util.Log(String.Format("Command executed: Guid {0}\r\nTime elapsed: {1}", basisGuid.ToString(), time.Elapsed.ToString()), logPath);
					}
                    else
					    reader = pooledConnection.ConnectionBase.ExecuteDataReader(command, true);
				}
			}
			finally
			{
				command.Dispose();
			}
	
			return reader;

		}

		/// <summary>
		/// The path behind the base DbCommand.ExecuteReader overloads. Blank command text and a
		/// null parse result raise InvalidOperationException. For RDBMS, the reader first passes
		/// through PostProcessor.Execute when select-clause items need post-query work, and then
		/// through PostProcessor.Sort when the sort order must be reversed. The order matters:
		/// sorting works on the already processed rows.
		/// </summary>
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			if (_blaiseConnection == null || _blaiseConnection.State != ConnectionState.Open)
				throw new BlaiseDataProviderException("Connection must be valid and open");
			
			DbDataReader reader = null;
			_schemaTable = null;
			Resultset resultSet = null;
			bool storeQueryData = false;
			_limitUsed = null;
			_limitSpecified = null;
			Guid basisGuid = Guid.NewGuid();
			if (!string.IsNullOrWhiteSpace(_commandText))
			{
				IStatement statement = null;
				try
				{
					statement = GetStatement(_commandText);
				}
				catch (Exception e)
				{
					throw new BlaiseDataProviderException(string.Format("Error while parsing command text. Check whether the command text has been specified correctly.\n\nParser message: {0}\n\nCommandText: {1}", e.Message, _commandText));
				}
				if (statement != null)
				{
                  PooledDataRecord dataRecord = (PooledDataRecord)_blaiseConnection.GetDataRecord();
                  PooledSQLComposer sqlComposer = _blaiseConnection.GetSQLComposer();
                  PooledTableAdapters trigramAdapters = _blaiseConnection.GetTableAdapters();
                  PooledConnection pooledConnection = _blaiseConnection.GetPooledConnection();
                  try
                  {

					if (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
					{
						_schemaTable = new SchemaTable();
						PostQueryItems postQueryItems = new PostQueryItems();
						reader = (DbDataReader)ExecuteStatement(statement as SelectStatement, _schemaTable, postQueryItems, dataRecord, sqlComposer, trigramAdapters, pooledConnection);
						if (postQueryItems.SelectClausePostQueryItems.Count > 0)
						{
							reader = (DbDataReader)PostProcessor.Execute(reader, _schemaTable, postQueryItems, dataRecord, 1);
						}
						if (postQueryItems.ReverseSortOrder)
						{
							reader = (DbDataReader)PostProcessor.Sort(reader, _schemaTable, postQueryItems.SortOrder, postQueryItems, dataRecord);
						}

						// With CloseConnection, this branch closes the connection right after the
						// reader is built and post-processed, not when the reader is closed. The
						// DataAccessor branch instead hands the connection to the reader.
						if (behavior == CommandBehavior.CloseConnection)
							_blaiseConnection.Close();
					}
					else if (_blaiseConnection.DataAccessor != null)
					{
						_schemaTable = new SchemaTable();
						resultSet = _blaiseConnection.DataAccessor.ExecuteReader(statement, Parameters, ref storeQueryData, ref basisGuid, _schemaTable, dataRecord);
						if (behavior == CommandBehavior.CloseConnection)
							return new BlaiseDataReader(resultSet, _blaiseConnection);
						else
							return new BlaiseDataReader(resultSet);
					}
					else
					{
						return GetEmptyDataReader();
					}
                  }
                  finally
                  {
                    if (dataRecord != null)
                      dataRecord.Dispose();
                    if (sqlComposer != null)
                      sqlComposer.Dispose();
                    if (trigramAdapters != null)
                      trigramAdapters.Dispose();
                    if (pooledConnection != null)
                      pooledConnection.Dispose();
                  }
                }
				else
				{
					throw new InvalidOperationException("Could not generate a valid statement");
				}
			}
			else
			{
				throw new InvalidOperationException("CommandText must be specified");
			}

			return reader;
		}

		/// <summary>
		/// The reader wraps no result set and is closed before it is returned, so callers get a
		/// closed reader with no rows instead of null.
		/// </summary>
		BlaiseDataReader GetEmptyDataReader()
		{
			BlaiseDataReader reader = new BlaiseDataReader((Resultset)null);
			reader.Close();
			return reader;
		}

		/// <summary>
		/// A new lexer, token stream and parser are built on every call, so no parse result is
		/// cached between executions. Whatever ParseStatement throws reaches the caller.
		/// </summary>
		IStatement GetStatement(string commandText)
		{
			BlaiseSQLLexer lexer = new BlaiseSQLLexer();
			lexer.CharStream = new CaseInsensitiveStringStream(commandText);
			CommonTokenStream tokens = new CommonTokenStream();
			tokens.TokenSource = lexer;
			BlaiseSQLParser parser = new BlaiseSQLParser(tokens);
			return parser.ParseStatement();
		}

		/// <summary>
		/// Composes and runs the query like ExecuteReader but keeps only a single value. The reader
		/// is closed before the pooled objects are disposed in the finally block. Null is returned
		/// when there is no row, or when the connection has neither RDBMS format nor a
		/// DataAccessor.
		/// </summary>
		public override object ExecuteScalar()
		{
			_schemaTable = null;
			_limitUsed = null;
			_limitSpecified = null;
			if (_blaiseConnection == null || _blaiseConnection.State != ConnectionState.Open)
				throw new BlaiseDataProviderException("Connection must be valid and open");
			
			object returnValue=null;
			IDataReader reader = null;
			IStatement statement = null;
			try
			{
				statement = GetStatement(_commandText);
			}
			catch (Exception e)
			{
				throw new BlaiseDataProviderException(string.Format("Error while parsing command text. Check whether the command text has been specified correctly.\n\nParser message: {0}\n\nCommandText: {1}",e.Message,_commandText));
			}
			bool storeQueryData = false;
			Guid basisGuid = Guid.NewGuid();
            PooledDataRecord dataRecord = (PooledDataRecord)_blaiseConnection.GetDataRecord();
			PooledSQLComposer sqlComposer = null;
			PooledTableAdapters trigramAdapters=null;
			PooledConnection pooledConnection=null;
			try
			{
				if (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
				{
					pooledConnection = _blaiseConnection.GetPooledConnection();
					IDbCommand command = pooledConnection.ConnectionBase.CreateCommand();
					try
					{
						Boolean checkLength = false;
						Boolean containsMaskedInformation = false;
						_schemaTable = new SchemaTable();
						sqlComposer = _blaiseConnection.GetSQLComposer();
						trigramAdapters = _blaiseConnection.GetTableAdapters();
						Boolean concatenatedRowLengthExceeded = false;
						PostQueryItems postQueryItems = new PostQueryItems();
						StatementBase selectStatement = sqlComposer.GetSelectStatement(statement as SelectStatement, this, Parameters, null, ref checkLength, ref containsMaskedInformation, ref concatenatedRowLengthExceeded, ref basisGuid, _schemaTable, ref postQueryItems, dataRecord, trigramAdapters);
						command.CommandText = selectStatement.GetCommandText(command);
						if (_blaiseConnection.DoSqlLog)
						{
						  System.Diagnostics.Stopwatch time = new System.Diagnostics.Stopwatch();
							_blaiseConnection.AddToSqlLog(String.Format("Executing Command: Guid {0}\r\n{1}", basisGuid.ToString(), command.CommandText));
							if(command.Parameters!=null)
							{
								StringBuilder sb = new StringBuilder();
								foreach (IDataParameter param in command.Parameters)
								{
								  sb.Append(String.Format("{0}", param.Value == null ? "NULL" : param.Value));
								}
								_blaiseConnection.AddToSqlLog(String.Format("Command Parameters: {0}", sb.ToString()));
							}
							time.Start();
							reader = pooledConnection.ConnectionBase.ExecuteDataReader(command, true);
							time.Stop();
							_blaiseConnection.AddToSqlLog(String.Format("Command executed: Guid {0}\r\nTime elapsed: {1}", basisGuid.ToString(), time.Elapsed.ToString()));
						}
						else
						    reader = pooledConnection.ConnectionBase.ExecuteDataReader(command, true);
	
					}
					finally
					{
						command.Dispose();
					}
				}
				else if (_blaiseConnection.DataAccessor != null)
				{
					_schemaTable = new SchemaTable();
					reader = new BlaiseDataReader(_blaiseConnection.DataAccessor.ExecuteReader(statement, Parameters, ref storeQueryData, ref basisGuid, _schemaTable, dataRecord));
				}
				else
				{
					return null;
				}
				if(reader!=null)
				{
						// Only the first column of the first row is read; with no rows the
						// result stays null.
						if (reader.Read())
							returnValue = reader[0];
						reader.Close();
						reader = null;
				}

		  }
		  catch (Exception e)
		  {
			throw e;
		  }
		  finally
		  {
		    if (dataRecord != null)
		      dataRecord.Dispose();
		    if (sqlComposer != null)
		      sqlComposer.Dispose();
		    if (trigramAdapters != null)
		      trigramAdapters.Dispose();
		    if (pooledConnection != null)
		      pooledConnection.Dispose();
		  }
		  return returnValue;
		}

		/// <summary>
		/// Every call throws; there is no prepared form of a command.
		/// </summary>
		public override void Prepare()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Parses through ParserInvoker instead of the private GetStatement(string), which builds
		/// its own lexer and parser.
		/// </summary>
		internal IStatement GetParsedStatement()
		{
			return ParserInvoker.GetStatement(_commandText);
		}

		internal StatementBase GetStatement()
		{
			IStatement statement = GetParsedStatement();

			return null;
		}

		/// <summary>
		/// Returns the same typed collection as Parameters, so base-class and typed access see the
		/// same parameters.
		/// </summary>
		protected override DbParameterCollection DbParameterCollection
		{
			get
			{
				return this.Parameters;
			}
		}

		public BlaiseParameterCollection Parameters
		{
			get
			{
				return _parameterCollection;
			}
		}

		public override Boolean DesignTimeVisible
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Raised with a step number, a step total and a message by the statement handlers and
		/// ExecuteNonQuery. Every raise checks for null first, so having no subscribers is allowed.
		/// Handlers run synchronously on the thread executing the command.
		/// </summary>
		public event ProgressEventHandler OnProgress;
	}
}
