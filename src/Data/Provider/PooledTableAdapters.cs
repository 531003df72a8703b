/*
 * Holds a set of table adapters that belongs to a pool. Dispose hands the set back to that pool
 * instead of freeing it, and does nothing once the pool itself is disposed.
 */
using System;
using PritaNor.Blaise.Data.Common.Pooling;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Data.Provider
{
	internal class PooledTableAdapters : TableAdapters, IDisposable
	{
		private Pool<PooledTableAdapters> _pool;
		internal PooledTableAdapters(Pool<PooledTableAdapters> pool, BlaiseConnection blaiseConnection)
			: base(blaiseConnection)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			this._pool = pool;
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (!this._pool.IsDisposed)
			{
				this._pool.Release(this);
			}
		}

		#endregion
	}
}
