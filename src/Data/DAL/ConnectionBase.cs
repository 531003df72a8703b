/*
 * Wraps a provider DbConnection and runs generated statements or ready commands on it. The
 * connection is opened on demand and closed afterwards, unless a transaction is open or pooling is
 * switched off. The ExecuteDataTable, ExecuteDataSet, ExecuteDataReader, ExecuteNonQuery and
 * ExecuteScalar overloads follow the same path: build or take a command, attach the current
 * transaction, call OpenConnection, run, and pass any failure through Translate. Transactions are
 * counted, so nested BeginTransaction calls share one provider transaction that commits only at
 * the outermost commit, while a rollback at any depth ends it. Statements can also be queued with
 * AddToBatch and sent together by ExecuteBatch inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace PritaNor.Blaise.Data.DAL
{
	public abstract class ConnectionBase : IDisposable
	{
		/// <summary>
		/// Selects the layout requested from GetSchema(SchemaTypeEnum, ...);
		/// CreateDefaultSchemaDataTable defines columns only for Columns, Indexes and IndexColumns.
		/// </summary>
		public enum SchemaTypeEnum
		{
			Tables,
			Columns,
			Indexes,
			IndexColumns,

			// Kinds the data provider (Data.Provider) tells apart from the ones above
			Options,
			Restrictions,
			Schema
		}

		/// <summary>
		/// The provider connection every command runs on; after the parameterless constructor it
		/// stays null until the Connection property sets it.
		/// </summary>
		protected DbConnection _connection;
		/// <summary>
		/// Non-null exactly while a transaction is open: IsTransactionOpen tests this field, and
		/// CommitTransaction and RollbackTransaction set it back to null.
		/// </summary>
		private IDbTransaction _transaction;
		/// <summary>
		/// Depth of nested BeginTransaction calls: each begin adds one, each commit subtracts one,
		/// and a rollback resets it to zero.
		/// </summary>
		private int _nestedTransactionIndex;
		/// <summary>
		/// True only while ExecuteBatch runs; its outer finally resets it even when the batch
		/// fails, and subclasses can read it.
		/// </summary>
		protected bool runsInBatch;

		public abstract DataTable GetSchema(SchemaTypeEnum schemaType, string[] restrictionValues = null);
		public abstract CommandBuilderBase CommandBuilder { get; }
		public abstract IDbDataAdapter CreateDataAdapter(IDbCommand cmd);
		public abstract DataTable ExecuteDataTable(IDbCommand cmd);
		/// <summary>
		/// Raised through the On methods below: TransactionStarted once per outermost
		/// BeginTransaction, TransactionCommitted after the outermost commit, and
		/// TransactionRollbacked after a rollback, the last two after the connection close attempt.
		/// </summary>
		public event EventHandler TransactionStarted;
		public event EventHandler TransactionCommitted;
		public event EventHandler TransactionRollbacked;

		/// <summary>
		/// Builds an empty table named after the schema kind, e.g. Indexes gives a table named
		/// "Indexes" with the six columns Catalog to IsUnique; Tables, Options, Restrictions and
		/// Schema match no case and get a named table with no columns.
		/// </summary>
		internal static DataTable CreateDefaultSchemaDataTable(SchemaTypeEnum schemaType)
		{
			DataTable dt = new DataTable(schemaType.ToString());
			DataColumn dc = null;
			switch (schemaType)
			{
				case SchemaTypeEnum.Columns:
					dc = new DataColumn("Catalog", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Schema", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Table", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Ordinal", typeof(int));
					dt.Columns.Add(dc);
					dc = new DataColumn("Column", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("DbDataType", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("IsNullable", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Size", typeof(int));
					dt.Columns.Add(dc);
					dc = new DataColumn("Decimals", typeof(int));
					dt.Columns.Add(dc);
					dc = new DataColumn("AutoIncrement", typeof(bool));
					dt.Columns.Add(dc);
					dc = new DataColumn("BlaiseDataType", typeof(string));
					dt.Columns.Add(dc);
					break;
				case SchemaTypeEnum.Indexes:
					dc = new DataColumn("Catalog", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Schema", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Table", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Index", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("IndexType", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("IsUnique", typeof(string));
					dt.Columns.Add(dc);
					break;
				case SchemaTypeEnum.IndexColumns:
					dc = new DataColumn("Catalog", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Schema", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Table", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Index", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Column", typeof(string));
					dt.Columns.Add(dc);
					dc = new DataColumn("Ordinal", typeof(int));
					dt.Columns.Add(dc);
					dc = new DataColumn("IndexType", typeof(string));
					dt.Columns.Add(dc);
					break;
			}
			return dt;
		}

		/// <summary>
		/// Opens the connection only if it was not already open, and closes it again only in that
		/// case, so a connection the caller already had open is left as found.
		/// </summary>
		public virtual DataTable GetSchema()
		{
			ConnectionState connectionStateBefore = _connection.State;
			if (connectionStateBefore != ConnectionState.Open)
				_connection.Open();
			DataTable dt = _connection.GetSchema();
			if (connectionStateBefore != ConnectionState.Open)
				_connection.Close();
			return dt;
		}
		/// <summary>
		/// Same open and close handling as the parameterless overload, for one named provider
		/// schema collection.
		/// </summary>
		public virtual DataTable GetSchema(string collectionName)
		{
			ConnectionState connectionStateBefore = _connection.State;
			if (connectionStateBefore != ConnectionState.Open)
				_connection.Open();
			DataTable dt = _connection.GetSchema(collectionName);
			if (connectionStateBefore != ConnectionState.Open)
				_connection.Close();
			return dt;
		}
		/// <summary>
		/// The restriction values filter the named collection as the provider defines them; open
		/// and close handling as above.
		/// </summary>
		public virtual DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			ConnectionState connectionStateBefore = _connection.State;
			if (connectionStateBefore != ConnectionState.Open)
				_connection.Open();
			DataTable dt = _connection.GetSchema(collectionName, restrictionValues);
			if (connectionStateBefore != ConnectionState.Open)
				_connection.Close();
			return dt;
		}

		/// <summary>
		/// Paired with CreateDataFile, which throws NotSupportedException unless a subclass
		/// overrides it.
		/// </summary>
		public virtual bool CanCreateDataFile
		{
			get { return false; }
		}

		public virtual void CreateDataFile()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Read by CloseConnection: while this is false, CloseConnection leaves the connection open
		/// between commands.
		/// </summary>
		private bool _poolConnection = true;
		public bool TraceEnabled = true;
		/// <summary>
		/// Holds the statements queued by AddToBatch; ExecuteBatch reads the list but does not
		/// empty it, so ClearBatch is needed before a new batch is queued.
		/// </summary>
		private List<StatementBase> _statementList = new List<StatementBase>();

		internal ConnectionBase()
		{
		}

		/// <summary>
		/// Returns null when no connection has been set, as after the internal parameterless
		/// constructor.
		/// </summary>
		public IDbCommand CreateCommand()
		{
			if (_connection != null)
				return _connection.CreateCommand();
			return null;
		}

		public void ClearBatch()
		{
			_statementList.Clear();
		}

		public void AddToBatch(StatementBase statement)
		{
			_statementList.Add(statement);
		}

		public string ConnectionString
		{
			get { return _connection.ConnectionString; }
		}

		public string ConnectionName
		{
			// The runtime type's namespace-qualified name, so it names the concrete subclass
			// rather than ConnectionBase.
			get { return this.GetType().ToString(); }
		}

		/// <summary>
		/// Merges every queued statement into one command text joined by semicolons and copies each
		/// statement's parameters into one master command under batch-wide names. The whole text
		/// then runs with a single ExecuteNonQuery inside a transaction.
		/// </summary>
		public void ExecuteBatch()
		{
			try
			{
				runsInBatch = true;
				bool hasErrors = false;
				IDbCommand masterCmd = _connection.CreateCommand();
				StringBuilder batchCmdText = new StringBuilder();
				// Counts parameters across all statements, not per statement, so names stay unique
				// in the master command: two statements each using a parameter named @id end up
				// with @par0 and @par1 (text "x=@id" becomes "x=#par0" and then "x=@par0").
				int index = 0;
				foreach (StatementBase statement in _statementList)
				{
					IDbCommand stmtCmd = _connection.CreateCommand();
					stmtCmd.CommandText = statement.GetCommandText(stmtCmd);
					// Working copy of the statement text, rewritten parameter by parameter below.
					string cmdText = (string)stmtCmd.CommandText.Clone();
					foreach (IDataParameter parmInsert in stmtCmd.Parameters)
					{
						IDataParameter parm = masterCmd.CreateParameter();
						parm.DbType = parmInsert.DbType;
						parm.Direction = parmInsert.Direction;
						// The new name is written with # at first, so a later replacement in the
						// same statement cannot match a name that was already renamed. After the
						// loop, every # in the statement text is turned into @.
						string oldParmName = "#par" + index.ToString();
						parm.ParameterName = "@par" + index.ToString();
						// Only whole parameter names are replaced, so a name that is a prefix of
						// another name in the same text leaves the longer name untouched.
						cmdText = Regex.Replace(cmdText, Regex.Escape(parmInsert.ParameterName) + @"(?!\w)", oldParmName);
						parm.SourceColumn = parmInsert.SourceColumn;
						parm.SourceVersion = parmInsert.SourceVersion;
						parm.Value = parmInsert.Value;
						masterCmd.Parameters.Add(parm);
						index++;
					}
					cmdText = cmdText.Replace("#", "@");
					batchCmdText.Append(cmdText);
					batchCmdText.Append(";");
				}
				try
				{
					OpenConnection();
					// If a transaction is already open, BeginTransaction joins it, and the commit
					// in the finally block then only lowers the nesting depth.
					this.BeginTransaction();
					masterCmd.Transaction = this._transaction;
					masterCmd.CommandText = batchCmdText.ToString();
					masterCmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					// Marks the failure so the finally block does not commit after the rollback;
					// the exception is rethrown without going through Translate.
					hasErrors = true;
					this.RollbackTransaction();
					throw ex;
				}
				finally
				{
					if (!hasErrors)
						this.CommitTransaction();
					// This close still follows CloseConnection's rules, so the connection stays
					// open while an outer transaction is open or pooling is off.
					if (_connection.State != ConnectionState.Closed)
						this.CloseConnection();
				}
			}
			finally
			{
				runsInBatch = false;
			}
		}

		/// <summary>
		/// Keeps the given provider connection without opening it; the Execute methods open it on
		/// demand.
		/// </summary>
		public ConnectionBase(DbConnection connection)
		{
			_connection = connection;
		}

		public virtual void Dispose()
		{
		}

		protected IDbConnection DbConnection
		{
			get { return _connection; }
		}

		protected virtual void OnTransactionStarted()
		{
			if (TransactionStarted != null)
				TransactionStarted(this, new EventArgs());
		}

		protected virtual void OnTransactionCommitted()
		{
			if (TransactionCommitted != null)
				TransactionCommitted(this, new EventArgs());
		}

		protected virtual void OnTransactionRollbacked()
		{
			if (TransactionRollbacked != null)
				TransactionRollbacked(this, new EventArgs());
		}

		protected DbConnection Connection
		{
			get { return _connection; }
			set { _connection = value; }
		}

		protected IDbTransaction Transaction
		{
			get { return _transaction; }
		}

		/// <summary>
		/// By default passes the message and the original exception to DALException. Every Execute
		/// overload here throws what this returns, so an override changes the exception type
		/// callers see.
		/// </summary>
		protected virtual DALException Translate(Exception e, IDbCommand cmd)
		{
			return new DALException(e.Message, e);
		}

		/// <summary>
		/// Values are bound by position to the parameters the statement generated, so the list
		/// needs at least as many entries as the command has parameters. A null list leaves the
		/// values unset, and a null statement returns null without touching the connection.
		/// </summary>
		public virtual IDataReader ExecuteDataReader(StatementBase statement, List<object> parameters, bool closeConnection = true)
		{
			IDataReader idr = null;
			if (statement != null)
			{
				IDbCommand cmd = Connection.CreateCommand();
				cmd.CommandText = statement.GetCommandText(cmd);
				if (parameters != null)
				{
					for (int i = 0; i < cmd.Parameters.Count; i++)
					{
						(cmd.Parameters[i] as System.Data.Common.DbParameter).Value = parameters[i];
					}
				}
				idr = ExecuteDataReader(cmd, closeConnection);
			}
			return idr;
		}

		/// <summary>
		/// Values beyond the command's parameter count are ignored, and the list must not be null.
		/// Unlike the overload without values, closeConnection defaults to true here.
		/// </summary>
		public virtual DataTable ExecuteDataTable(StatementBase statement, List<object> parameters, bool closeConnection = true)
		{
			IDbCommand cmd = Connection.CreateCommand();
			cmd.CommandText = statement.GetCommandText(cmd);
			for (int i = 0; i < parameters.Count; i++)
			{
				if (i < cmd.Parameters.Count)
				{
					(cmd.Parameters[i] as System.Data.Common.DbParameter).Value = parameters[i];
				}
			}

			System.Data.Common.DbDataAdapter adapter = this.CreateDataAdapter(cmd) as System.Data.Common.DbDataAdapter;
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			DataTable dtDataTable = new DataTable();
			try
			{
				OpenConnection();
				adapter.Fill(dtDataTable);
				if (closeConnection)
					CloseConnection();
				return dtDataTable;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// closeConnection defaults to false, so the connection stays open after the fill unless
		/// the caller asks otherwise.
		/// </summary>
		public virtual DataTable ExecuteDataTable(StatementBase statement, bool closeConnection = false)
		{
			IDbCommand cmd = Connection.CreateCommand();
			cmd.CommandText = statement.GetCommandText(cmd);

			System.Data.Common.DbDataAdapter adapter = this.CreateDataAdapter(cmd) as System.Data.Common.DbDataAdapter;
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			DataTable dtDataTable = new DataTable();
			try
			{
				OpenConnection();
				adapter.Fill(dtDataTable);
				if (closeConnection)
					CloseConnection();
				return dtDataTable;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Always requests a close after the fill; CloseConnection still keeps the connection open
		/// inside a transaction or while pooling is off.
		/// </summary>
		public virtual DataSet ExecuteDataSet(StatementBase statement)
		{
			IDbCommand cmd = Connection.CreateCommand();
			cmd.CommandText = statement.GetCommandText(cmd);
			IDbDataAdapter adapter = this.CreateDataAdapter(cmd);
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			DataSet dsDataSet = new DataSet();
			try
			{
				OpenConnection();
				adapter.Fill(dsDataSet);
				CloseConnection();
				return dsDataSet;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Same flow as the statement overload, for a ready command that is first bound to this
		/// connection and transaction.
		/// </summary>
		public virtual DataSet ExecuteDataSet(IDbCommand cmd)
		{
			IDataAdapter adapter = this.CreateDataAdapter(cmd);
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			DataSet dsDataSet = new DataSet();
			try
			{
				OpenConnection();
				adapter.Fill(dsDataSet);
				CloseConnection();
				return dsDataSet;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// A statement that already carries a Command is run as is, without regenerating its text;
		/// otherwise a new command receives the generated text.
		/// </summary>
		public virtual IDataReader ExecuteDataReader(StatementBase statement, bool closeConnection = true)
		{
			IDbCommand cmd = null;
			if (statement.Command == null)
			{
				cmd = Connection.CreateCommand();
				cmd.CommandText = statement.GetCommandText(cmd);
			}
			else
				cmd = statement.Command;
			// Runs inside the current transaction if one is open; with closeConnection and no open
			// transaction the connection closes when the reader is closed, not here.
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				IDataReader idrDataReader;
				if (!closeConnection || IsTransactionOpen)
					idrDataReader = cmd.ExecuteReader();
				else
					idrDataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				return idrDataReader;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Rebinds the given command to this connection and transaction, then opens the reader
		/// under the same close rules as the statement overload.
		/// </summary>
		public virtual IDataReader ExecuteDataReader(IDbCommand cmd, bool closeConnection = true)
		{
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				IDataReader idrDataReader;
				if (!closeConnection || IsTransactionOpen)
					idrDataReader = cmd.ExecuteReader();
				else
					idrDataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				return idrDataReader;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// closeConnection defaults to true here, while the statement overloads of ExecuteNonQuery
		/// default to false.
		/// </summary>
		public virtual int ExecuteNonQuery(IDbCommand cmd, bool closeConnection = true)
		{
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				int i = cmd.ExecuteNonQuery();
				if (closeConnection)
					CloseConnection();
				return i;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Binds a value by position for every list entry, so the list must not be null or longer
		/// than the command's parameter list.
		/// </summary>
		public virtual int ExecuteNonQuery(StatementBase statement, List<object> parameters, bool closeConnection = false)
		{
			IDbCommand cmd = Connection.CreateCommand();
			cmd.CommandText = statement.GetCommandText(cmd);
			for (int i = 0; i < parameters.Count; i++)
			{
				(cmd.Parameters[i] as System.Data.Common.DbParameter).Value = parameters[i];
			}
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				int rows = cmd.ExecuteNonQuery();
				if (closeConnection)
					CloseConnection();
				return rows;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Uses the statement's own Command when it has one but always regenerates the text into
		/// it; unlike the IDbCommand overloads, the command's Connection is not reassigned.
		/// </summary>
		public virtual int ExecuteNonQuery(StatementBase statement, bool closeConnection = false)
		{
			IDbCommand cmd = null;
			if (statement.Command != null)
				cmd = statement.Command;
			else
				cmd = Connection.CreateCommand();
			cmd.CommandText = statement.GetCommandText(cmd);
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				int rows = cmd.ExecuteNonQuery();
				if (closeConnection)
					CloseConnection();
				return rows;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// On failure the close is attempted before translation, so with pooling on and no open
		/// transaction a failed scalar query does not leave the connection open.
		/// </summary>
		public virtual object ExecuteScalar(StatementBase statement, bool closeConnection = false)
		{
			IDbCommand cmd = null;
			if (statement.Command != null)
				cmd = statement.Command;
			else
				cmd = Connection.CreateCommand();
			cmd.CommandText = statement.GetCommandText(cmd);
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				object o = cmd.ExecuteScalar();
				if (closeConnection)
					CloseConnection();
				return o;
			}
			catch (Exception e)
			{
				CloseConnection();
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Same flow as the statement overload, for a ready command that is first bound to this
		/// connection and transaction.
		/// </summary>
		public virtual object ExecuteScalar(IDbCommand cmd, bool closeConnection = false)
		{
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			try
			{
				OpenConnection();
				object o = cmd.ExecuteScalar();
				if (closeConnection)
					CloseConnection();
				return o;
			}
			catch (Exception e)
			{
				CloseConnection();
				throw Translate(e, cmd);
			}
		}

		public bool ConnectionPoolingEnabled
		{
			get { return _poolConnection; }
			set { _poolConnection = value; }
		}

		protected int NestedTransactionIndex
		{
			get { return _nestedTransactionIndex; }
			set { _nestedTransactionIndex = value; }
		}

		/// <summary>
		/// Opens a provider transaction only for the outermost call; nested calls just raise the
		/// depth. For example, Begin, Begin, Commit, Commit commits once, at the second Commit.
		/// </summary>
		public virtual void BeginTransaction()
		{
			if (!IsTransactionOpen)
			{
				OpenConnection();
				_transaction = _connection.BeginTransaction();
				OnTransactionStarted();
			}
			NestedTransactionIndex++;
		}
		/// <summary>
		/// Same as BeginTransaction(), but the isolation level takes effect only when this call is
		/// the outermost; nested calls ignore it.
		/// </summary>
		public virtual void BeginTransaction(IsolationLevel il)
		{
			if (!IsTransactionOpen)
			{
				OpenConnection();
				_transaction = _connection.BeginTransaction(il);
				OnTransactionStarted();
			}
			NestedTransactionIndex++;
		}

		/// <summary>
		/// Commits only when the depth is 1, while deeper commits just decrement. The transaction
		/// field is cleared before CloseConnection, which would otherwise refuse to close while a
		/// transaction counts as open. Without an open transaction the call does nothing and the
		/// depth is unchanged.
		/// </summary>
		public virtual void CommitTransaction()
		{
			if (IsTransactionOpen)
			{
				if (NestedTransactionIndex == 1)
				{
					_transaction.Commit();
					_transaction.Dispose();
					_transaction = null;
					CloseConnection();
					OnTransactionCommitted();
				}
				NestedTransactionIndex--;
			}
		}

		/// <summary>
		/// Rolls back the whole provider transaction at any nesting depth and resets the depth to
		/// zero, so later CommitTransaction calls from outer levels find no transaction and do
		/// nothing.
		/// </summary>
		public virtual void RollbackTransaction()
		{
			if (IsTransactionOpen)
			{
				_transaction.Rollback();
				_transaction.Dispose();
				_transaction = null;
				CloseConnection();
				NestedTransactionIndex = 0;
				OnTransactionRollbacked();
			}
		}

		public virtual bool IsTransactionOpen
		{
			get { return this.Transaction != null; }
		}

		/// <summary>
		/// Opens only from the Closed state and leaves any other state alone. An open failure is
		/// rethrown as ApplicationException, with the provider's message and the connection string
		/// in its text.
		/// </summary>
		public virtual void OpenConnection()
		{
			if (Connection.State == ConnectionState.Closed)
			{
				try
				{
					Connection.Open();
				}
				catch (Exception ex)
				{
					throw new ApplicationException(string.Format("Error while opening SQLite connection\nThe following error occured: {0}\nConnectionString: {1}", ex.Message, Connection.ConnectionString));
				}
			}
		}

		/// <summary>
		/// Closes only when pooling is enabled, no transaction is open and the connection is Open;
		/// in every other case the call has no effect.
		/// </summary>
		public virtual void CloseConnection()
		{
			if (ConnectionPoolingEnabled && !IsTransactionOpen && Connection.State == ConnectionState.Open)
			{
				Connection.Close();
			}
		}
	}
}
