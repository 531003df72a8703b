/*
 * Wraps a data interface so it can be reused from a pool. Construction adjusts the stored
 * connection string. CreateConnectionBase builds the live connection on demand, and Dispose hands
 * the wrapper back to its pool. ConnectionBase stays null until CreateConnectionBase has run for
 * an SQLite source. Only CreateConnectionBase closes and disposes a held connection; Dispose
 * merely drops the reference.
 */
using System;

using PritaNor.Blaise.Data.Common.Pooling;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Pooled connection
    /// </summary>
    internal class PooledConnection : IDisposable
    {
        private Pool<PooledConnection> _pool;
        private ConnectionBase _connectionBase;
        /// <summary>
        /// The constructor may rewrite this interface's connection string in place.
        /// </summary>
        private DataInterface _dataInterface;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pool"></param>
        /// <param name="dataInterface"></param>
        internal PooledConnection(Pool<PooledConnection> pool, DataInterface dataInterface)
        {
            if (pool == null) throw new ArgumentNullException("pool");
            if (dataInterface == null) throw new ArgumentNullException("DataInterface");

            _pool = pool;
            _dataInterface = dataInterface;

            string newConnectionString = _dataInterface.ConnectionInfo.GetRootedConnectionString(Factory.Util.GetInternalPWD());

            switch (_dataInterface.ConnectionInfo.DataSource)
            {
                // For these two source types, the rooted string from BlaiseConnection replaces the
                // value computed above. It is written back into the connection info with the
                // internal password, and CreateConnectionBase reads that connection info again.
                case DataSourceTypeEnum.GenericDBConnection:

                    newConnectionString = BlaiseConnection.GetRootedConnectionString(_dataInterface);
                    _dataInterface.ConnectionInfo.SetConnectionString(newConnectionString, Factory.Util.GetInternalPWD());
                    break;
                case DataSourceTypeEnum.EasyODBC:

                    newConnectionString = BlaiseConnection.GetRootedConnectionString(_dataInterface);
                    _dataInterface.ConnectionInfo.SetConnectionString(newConnectionString, Factory.Util.GetInternalPWD());
                    break;
		    }
        }

        /// <summary>
        /// Connection base
        /// </summary>
        internal void CreateConnectionBase()
        {
            // A previous connection is closed and disposed before it is replaced, so a reused
            // pooled instance can call this repeatedly.
            if (_connectionBase != null)
            {
                _connectionBase.CloseConnection();
                _connectionBase.Dispose();
            }

            _connectionBase = null;

            // This check runs after the old connection is released, so throwing here leaves
            // ConnectionBase null.
            if (string.IsNullOrWhiteSpace(_dataInterface.ConnectionInfo.DbProviderFactory.InvariantName))
            {
                throw new ArgumentNullException("Cannot determine connection, because the provider information is missing in the DataInterface.");
            }

            string correctConnString = _dataInterface.ConnectionInfo.GetRootedConnectionString(Factory.Util.GetInternalPWD());
            DataSourceTypeEnum dst = _dataInterface.ConnectionInfo.DataSource;

            // Only SQLite sources get a connection; any other source type leaves ConnectionBase
            // null.
            if (dst == DataSourceTypeEnum.SQLite || dst == DataSourceTypeEnum.SQLite_UNC)
            {
                _connectionBase = new SQLiteConnection(correctConnString);
            }
        }

        /// <summary>
        /// Gets the connection base
        /// </summary>
        internal ConnectionBase ConnectionBase
        {
            get
            {
                return _connectionBase;
            }
        }

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
        {
            // Both branches drop the connection reference without closing it. The wrapper returns
            // itself to the pool only while the pool is not disposed.
            if (_pool.IsDisposed)
            {
                if (_connectionBase != null)
                {
                    _connectionBase = null;
                }
            }
            else
            {
                if (_connectionBase != null)
                {
                    _connectionBase = null;
                }
                _pool.Release(this);
            }
        }
    }
}
