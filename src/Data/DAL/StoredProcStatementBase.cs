/*
 * Wraps one command switched to stored-procedure type; its command text is the procedure name that
 * Name returns. Parameters come from the subclass's CreateParameter and are added through the
 * AddParameter overloads, which all end in one of four full forms that set direction and type
 * details; the indexers then read or write values by position or name. The Execute methods pass
 * this same command to the internal Connection field, which must be set before any of them runs,
 * so parameter values stay in place between calls.
 */
using System;
using System.Data;

namespace PritaNor.Blaise.Data.DAL
{
	public abstract class StoredProcStatementBase : IDisposable
	{
		#region Private Members
		private IDbCommand _command;
		#endregion Private Members
		/// <summary>
		/// Set from inside the assembly; every Execute method dereferences it.
		/// </summary>
		internal ConnectionBase Connection;

		#region Protected Methods
		protected abstract IDbDataParameter CreateParameter(string name, object value);
		#endregion Protected Methods

		#region Public Constructors
		public StoredProcStatementBase(IDbCommand command)
		{
			_command = command;
			_command.CommandType = CommandType.StoredProcedure;
		}
		#endregion Public Constructors

		public string Name
		{
			get { return _command.CommandText; }
		}

		/// <summary>
		/// Passes closeConnection as false, while ExecuteDataReader and ExecuteNonQuery below use
		/// the connection's default of true.
		/// </summary>
		public object ExecuteScalar()
		{
			return Connection.ExecuteScalar(_command, false);
		}

		/// <summary>
		/// Only a null result, such as when no rows are returned, is replaced; a DBNull column
		/// value is returned as is.
		/// </summary>
		public object ExecuteScalar(object valueForNull)
		{
			object rslt = Connection.ExecuteScalar(_command, false);
			if (rslt == null)
			{
				rslt = valueForNull;
			}
			return rslt;
		}

		public DataTable ExecuteDataTable()
		{
			return Connection.ExecuteDataTable(_command);
		}

		public IDataReader ExecuteDataReader()
		{
			return Connection.ExecuteDataReader(_command);
		}

		public virtual int ExecuteNonQuery()
		{
			return Connection.ExecuteNonQuery(_command);
		}

		public object this[int index]
		{
			get
			{
				// Parameters are indexed in the order they were added; after execution this also
				// returns values the provider wrote into output parameters.
				return ((IDbDataParameter)_command.Parameters[index]).Value;
			}
			set
			{
				((IDbDataParameter)_command.Parameters[index]).Value = value;
			}
		}

		public object this[string parameterName]
		{
			get
			{
				return ((IDbDataParameter)_command.Parameters[parameterName]).Value;
			}
			set
			{
				((IDbDataParameter)_command.Parameters[parameterName]).Value = value;
			}
		}

		public virtual IDbDataParameter AddParameter(string name, object value)
		{
			return AddParameter(name, ParameterDirection.Input, value);
		}

		/// <summary>
		/// Passing null as the value selects the overload that takes name, direction, dbType and an
		/// object value.
		/// </summary>
		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, DbType dbType)
		{
			return AddParameter(name, direction, dbType, null);
		}

		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, DbType dbType, int size)
		{
			return AddParameter(name, direction, dbType, size, null);
		}

		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, DbType dbType, byte precision, byte scale)
		{
			return AddParameter(name, direction, dbType, precision, scale, null);
		}

		/// <summary>
		/// The full forms create the parameter through the provider-specific CreateParameter, set
		/// the given details, and append it to the command's parameter list.
		/// </summary>
		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, object value)
		{
			IDbDataParameter param = CreateParameter(name, value);
			param.Direction = direction;
			_command.Parameters.Add(param);
			return param;
		}

		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, DbType dbType, object value)
		{
			IDbDataParameter param = CreateParameter(name, value);
			param.Direction = direction;
			param.DbType = dbType;
			_command.Parameters.Add(param);
			return param;
		}

		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, DbType dbType, int size, object value)
		{
			IDbDataParameter param = CreateParameter(name, value);
			param.Direction = direction;
			param.DbType = dbType;
			param.Size = size;
			_command.Parameters.Add(param);
			return param;
		}

		public virtual IDbDataParameter AddParameter(string name, ParameterDirection direction, DbType dbType, byte precision, byte scale, object value)
		{
			IDbDataParameter param = CreateParameter(name, value);
			param.Direction = direction;
			param.DbType = dbType;
			param.Precision = precision;
			param.Scale = scale;
			_command.Parameters.Add(param);
			return param;
		}

		public void Dispose()
		{
			_command.Dispose();
		}

		public void Prepare()
		{
			_command.Prepare();
		}
	}
}
