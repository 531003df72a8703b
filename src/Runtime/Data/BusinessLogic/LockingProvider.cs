/*
 * Process-wide lock registry: one LockInfoList per instrument Guid, created by the first Lock for
 * that instrument and removed once it is empty. All access is serialized on _syncRoot. A call
 * given Guid.Empty, or an empty key or holder where the method requires one, does nothing and
 * returns false where a result is expected. CheckLock needs no holder, and an empty one fails
 * against any live lock. BlaiseDataKeyLockedException thrown by the list passes out through the
 * lock statement.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Provider;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	internal class LockingProvider
	{
		private object _syncRoot;
		private static LockingProvider _instance = new LockingProvider();

		internal LockingProvider()
		{
			_syncRoot = new object();
			_dict = new Dictionary<Guid, LockInfoList>();
		}

		public static LockingProvider Instance
		{
			get { return _instance; }
		}

		private Dictionary<Guid, LockInfoList> _dict;

		internal void Lock(Guid instrumentID, string dataKey, string lockID)
		{
			Lock(instrumentID, dataKey, lockID, LockInfo.LOCK_TIME_OUT_SECONDS);
		}

		internal void Lock(Guid instrumentID, string dataKey, string lockID, int timeOutSeconds)
		{
			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(dataKey) && !String.IsNullOrEmpty(lockID))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (!_dict.TryGetValue(instrumentID, out list))
					{
						list = new LockInfoList();
						_dict.Add(instrumentID, list);
					}

					list.Lock(dataKey, lockID, timeOutSeconds);
				}
			}
		}

		internal void Unlock(Guid instrumentID, string dataKey, string lockID)
		{
			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(dataKey) && !String.IsNullOrEmpty(lockID))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						list.UnLock(dataKey, lockID);

						// Dropping an emptied list keeps the dictionary limited to instruments
						// that still hold locks.
						if (list.Count == 0)
							_dict.Remove(instrumentID);
					}
				}
			}
		}

		internal void Unlock(Guid instrumentID, string dataKey)
		{
			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(dataKey))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						list.UnLock(dataKey);

						if (list.Count == 0)
							_dict.Remove(instrumentID);
					}
				}
			}
		}

		/// <summary>
		/// Sweeps every instrument, then removes the lists the sweep emptied. They are removed
		/// after the loop because the dictionary cannot change while it is enumerated.
		/// </summary>
		internal void RemoveExpiredLocks()
		{
			lock (_syncRoot)
			{
				List<Guid> emptyLists = new List<Guid>();

				foreach (KeyValuePair<Guid, LockInfoList> pair in _dict)
				{
					pair.Value.RemoveLocks(true);

					if (pair.Value.Count == 0)
						emptyLists.Add(pair.Key);
				}

				foreach (Guid key in emptyLists)
				{
					_dict.Remove(key);
				}
			}
		}

		internal void RemoveLocks(Guid instrumentID, bool expiredOnly)
		{
			if (!instrumentID.Equals(Guid.Empty))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						list.RemoveLocks(expiredOnly);

						// With expiredOnly false the list was cleared, so it is always removed;
						// otherwise it is removed only if the sweep emptied it.
						if (!expiredOnly || (list.Count == 0))
							_dict.Remove(instrumentID);
					}
				}
			}
		}

		internal void RemoveLocks(Guid instrumentID, string lockID)
		{
			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(lockID))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						list.RemoveLocks(lockID);

						if (list.Count == 0)
							_dict.Remove(instrumentID);
					}
				}
			}
		}

		internal void CheckLock(Guid instrumentID, string dataKey, string lockID)
		{
			// With no list for the instrument nothing is locked, so the check passes silently.
			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(dataKey))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						list.CheckLock(dataKey, lockID);
					}
				}
			}
		}

		internal void ModifyLock(bool doUnlock, Guid instrumentID, string dataKey, string lockID)
		{
			ModifyLock(doUnlock, instrumentID, dataKey, lockID, LockInfo.LOCK_TIME_OUT_SECONDS);
		}

		/// <summary>
		/// Sends the call to the holder-checked Unlock or to Lock; timeOutSeconds is used only when
		/// locking.
		/// </summary>
		internal void ModifyLock(bool doUnlock, Guid instrumentID, string dataKey, string lockID, int timeOutSeconds)
		{
			if (doUnlock)
			{
				Unlock(instrumentID, dataKey, lockID);
			}
			else
			{
				Lock(instrumentID, dataKey, lockID, timeOutSeconds);
			}
		}

		/// <summary>
		/// A null timeout keeps each lock's length and only restarts its clock.
		/// </summary>
		internal void RenewLocks(Guid instrumentID, string lockID, int? timeOutSeconds)
		{
			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(lockID))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						list.RenewLocks(lockID, timeOutSeconds);
					}
				}
			}
		}

		/// <summary>
		/// Expired locks that have not yet been swept are still reported as locked.
		/// </summary>
		internal bool IsLocked(Guid instrumentID, string dataKey)
		{
			bool retValue = false;

			if (!instrumentID.Equals(Guid.Empty) && !String.IsNullOrEmpty(dataKey))
			{
				lock (_syncRoot)
				{
					LockInfoList list;
					if (_dict.TryGetValue(instrumentID, out list))
					{
						retValue = list.IsLocked(dataKey);
					}
				}
			}

			return retValue;
		}
	}
}
