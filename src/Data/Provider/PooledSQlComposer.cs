/*
 * Binds an SQLComposer built on a given BlaiseConnection to the pool that hands it out, so that
 * Dispose returns it for reuse.
 */
using System;

using PritaNor.Blaise.Data.Common.Pooling;
using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Pooled SQL composer
    /// </summary>
    internal class PooledSQLComposer : SQLComposer
    {
        private Pool<PooledSQLComposer> _pool;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pool"></param>
        internal PooledSQLComposer(Pool<PooledSQLComposer> pool, BlaiseConnection blaiseConnection)
            : base(blaiseConnection)
        {
            if (pool == null) throw new ArgumentNullException("pool");
            _pool = pool;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Once the pool is disposed, Dispose does nothing and the composer is not returned.
            if (!_pool.IsDisposed)
            {     
                _pool.Release(this);
            }
        }
    }
}
