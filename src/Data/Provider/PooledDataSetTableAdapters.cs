namespace PritaNor.Blaise.Data.Provider
{
    using System;
    using PritaNor.Blaise.Data.Common.Pooling;
    using PritaNor.Blaise.Data.Interface;

    /// <summary>
    /// Pooled version of DataSetTableAdapters.
    /// </summary>
    internal class PooledDataSetTableAdapters : DataSetTableAdapters
    {
        /// <summary>
        /// Keeps track of the pool this objects has been created in.
        /// </summary>
        private Pool<PooledDataSetTableAdapters> _pool;

        /// <summary>
        /// Initializes a new instance of the <see cref="PooledDataSetTableAdapters"/> class.
        /// </summary>
        /// <param name="pool">
        /// The pool.
        /// </param>
        /// <param name="dataInterface">
        /// The data interface.
        /// </param>
        /// <param name="dataSet">
        /// The data set.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Pool is null.
        /// </exception>
        internal PooledDataSetTableAdapters(Pool<PooledDataSetTableAdapters> pool, DataInterface dataInterface, IDataSet dataSet)
            : base(dataInterface, dataSet)
        {
            // The pool is checked first, because Dispose calls Release on it with no null check.
            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            _pool = pool;
        }

        /// <summary>
        /// Puts the object back in the pool for reuse.
        /// </summary>
        public void Dispose()
        {
            // Once the pool is disposed, the object is not released and is simply dropped.
            if (!_pool.IsDisposed)
            {
                _pool.Release(this);
            }
        }
    }
}
