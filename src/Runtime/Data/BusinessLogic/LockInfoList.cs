/*
 * Holds the locks of one set of data items, keyed by data id with case ignored, and each entry
 * names its holder. Lock first checks that no other live holder owns the item, dropping an expired
 * foreign lock. It then releases any other item held by the same holder, then adds or renews the
 * entry, so a holder keeps at most one item per list. The other members release locks by item, by
 * holder or by expiry, count them, and renew a holder's timers. The class does no locking of its
 * own; LockingProvider calls it under its lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.Provider;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	internal class LockInfoList
	{
		private Dictionary<string, LockInfo> _dict;

		internal LockInfoList()
		{
			_dict = new Dictionary<string, LockInfo>(StringComparer.OrdinalIgnoreCase);
		}

		internal bool IsLocked(string dataID)
		{
			// Ignores expiry: an expired entry still counts as locked until CheckLock, RemoveLocks
			// or an unlock drops it.
			return _dict.Keys.Contains(dataID);
		}

		private void AddItem(string dataID, string lockID, int timeOutSeconds)
		{
			if (!String.IsNullOrEmpty(dataID) && !String.IsNullOrEmpty(lockID))
			{
				LockInfo info;
				// An existing entry only has its timer restarted, and its LockID stays. Lock
				// reaches here only after CheckLock, so that entry belongs to the same holder.
				if (_dict.TryGetValue(dataID, out info))
				{
					info.Renew(timeOutSeconds);
					return;
				}

				_dict.Add(dataID, new LockInfo(dataID, lockID, timeOutSeconds));
			}
		}

		private void RemovePreviousLocks(string dataID, string lockID)
		{
			if (!String.IsNullOrEmpty(dataID) && !String.IsNullOrEmpty(lockID))
			{
				List<string> locksToRemove = new List<string>();

				foreach (KeyValuePair<string, LockInfo> pair in _dict)
				{
					// The entry for dataID itself is kept so that AddItem can renew it.
					if (String.Equals(pair.Value.LockID, lockID, StringComparison.OrdinalIgnoreCase) && !String.Equals(pair.Value.DataID, dataID, StringComparison.OrdinalIgnoreCase))
						locksToRemove.Add(pair.Key);
				}

				foreach (string item in locksToRemove)
				{
					_dict.Remove(item);
				}
			}
		}

		internal void Lock(string dataID, string lockID, int timeOutSeconds)
		{
			if (!String.IsNullOrEmpty(dataID))
			{
				CheckLock(dataID, lockID);

				// Checking before releasing means a refused lock throws while the holder's earlier
				// item is still held.
				RemovePreviousLocks(dataID, lockID);

				AddItem(dataID, lockID, timeOutSeconds);
			}
		}

		internal void UnLock(string dataID, string lockID)
		{
			LockInfo info;
			if (!String.IsNullOrEmpty(dataID) && _dict.TryGetValue(dataID, out info))
			{
				// A different holder throws even when the lock has expired; an id not in the list
				// is ignored.
				if (String.Equals(info.LockID, lockID, StringComparison.OrdinalIgnoreCase))
					_dict.Remove(dataID);
				else
					throw new BlaiseDataKeyLockedException(String.Format("Data item {0} already locked by {1}", dataID, info.LockID));
			}
		}

		/// <summary>
		/// Removes the item whoever holds it.
		/// </summary>
		internal void UnLock(string dataID)
		{
			if (!String.IsNullOrEmpty(dataID))
				_dict.Remove(dataID);
		}

		internal void CheckLock(string dataID, string lockID)
		{
			LockInfo info;
			if (!String.IsNullOrEmpty(dataID) && _dict.TryGetValue(dataID, out info))
			{
				// The same holder passes silently, and an empty lockID counts as a foreign holder.
				// Example: item held by 'A' is checked with 'B' after A's timeout has passed, so
				// A's entry is removed and the call returns.
				if (String.IsNullOrEmpty(lockID) || !String.Equals(info.LockID, lockID, StringComparison.OrdinalIgnoreCase))
				{
					if (info.IsExpired())
						_dict.Remove(dataID);
					else
						throw new BlaiseDataKeyLockedException(String.Format("Data item {0} already locked by {1}", dataID, info.LockID));
				}
			}
		}

		internal void RemoveLocks(bool expiredOnly)
		{
			if (expiredOnly)
			{
				// Keys are collected first because removing from a Dictionary during enumeration
				// invalidates the enumerator.
				List<string> RemovalList = new List<string>();

				foreach (KeyValuePair<string, LockInfo> pair in _dict)
				{
					if (pair.Value.IsExpired())
						RemovalList.Add(pair.Key);
				}

				foreach (string item in RemovalList)
				{
					_dict.Remove(item);
				}
			}
			else
				_dict.Clear();
		}

		internal void RemoveLocks(string lockID)
		{
			if (!String.IsNullOrEmpty(lockID))
			{
				List<string> RemovalList = new List<string>();

				foreach (KeyValuePair<string, LockInfo> pair in _dict)
				{
					if (String.Equals(pair.Value.LockID, lockID, StringComparison.OrdinalIgnoreCase))
						RemovalList.Add(pair.Key);
				}

				foreach (string item in RemovalList)
				{
					_dict.Remove(item);
				}
			}
		}

		internal int GetCount(string lockID)
		{
			int retValue = 0;

			if (!String.IsNullOrEmpty(lockID))
			{
				foreach (KeyValuePair<string, LockInfo> pair in _dict)
				{
					if (String.Equals(pair.Value.LockID, lockID, StringComparison.OrdinalIgnoreCase))
						retValue++;
				}
			}

			return retValue;
		}

		internal int Count
		{
			get
			{
				return _dict.Count;
			}
		}

		/// <summary>
		/// A null timeOutSeconds restarts each timer and keeps its current length.
		/// </summary>
		internal void RenewLocks(string lockID, int? timeOutSeconds)
		{
			if (!String.IsNullOrEmpty(lockID))
			{
				foreach (LockInfo info in _dict.Values)
				{
					if (String.Equals(info.LockID, lockID, StringComparison.OrdinalIgnoreCase))
						info.Renew(timeOutSeconds);
				}
			}
		}
	}
}
