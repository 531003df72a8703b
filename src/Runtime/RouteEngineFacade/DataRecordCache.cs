/*
 * Keeps, for the whole process, the route data record of each open session by session ID, plus a
 * map per instrument from primary key value to session ID, so a session can be found again by its
 * key. SetRecord registers a record and SetKeyValue then indexes it; RemoveRecord and CloseSession
 * undo both, and CloseSession also closes or deletes the session on its server park through a
 * session service proxy. Lookups of an unknown session return null, or an empty string for the key
 * value. All callers share the one Instance, and the record dictionary is guarded by a single lock
 * object.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Security;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.ServiceContract;
using PritaNor.Blaise.Runtime.Session.ClientProxy;

using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	class DataRecordCache : IHasSessionState
	{
		/// <summary>
		/// Keys are session IDs compared with the default, case-sensitive comparer; a finished
		/// session can stay here with IsFinished set when it is kept in cache.
		/// </summary>
		private Dictionary<string, InstrumentIdRecord> _recordCache;
		/// <summary>
		/// Keyed by instrument ID ignoring case, so ABC and abc share one primary-key mapping.
		/// </summary>
		private Dictionary<string, KeyValueSessionMapping> _keyValueCollection;

		private object _lock;

		/// <summary>
		/// Filled on the first read of SessionTimeOut and reused afterwards, so a later change to
		/// the setting is not picked up.
		/// </summary>
		private static Nullable<int> _sessionTimeOut;

		#region Fields and Properties

		/// <summary>
		/// Runs on client
		/// </summary>
		public static bool RunsInClient
		{
			// RunsInClient is only set for MOBILE devices
			// == there should never be more then one session on mobile devices!
			get
			{
				return _runsInClient;
			}
			// The flag can only be switched on: assigning false, or assigning true when it is
			// already true, changes nothing.
			set
			{
				if (value && !_runsInClient)
				{
					_runsInClient = value;
				}
			}
		}
		#endregion


		#region constructor and destructor
		private DataRecordCache()
		{
			_recordCache = new Dictionary<string, InstrumentIdRecord>();
			_lock = new object();

			_keyValueCollection = new Dictionary<string, KeyValueSessionMapping>(
				StringComparer.OrdinalIgnoreCase);

		}
		#endregion

		#region Methods

		public IRouteDataRecord GetRecord(string sessionID)
		{
			InstrumentIdRecord idRecord = GetIdRecord(sessionID);
			if (idRecord != null)
			{
				return idRecord.DataRecord;
			}
			return null;
		}

		public IRouteDataRecord GetRecord(string sessionID, out bool isFinished)
		{
			// Stays false when the session is unknown, so callers must check the returned record
			// for null first.
			isFinished = false;

			InstrumentIdRecord idRecord = GetIdRecord(sessionID);
			if (idRecord != null)
			{
				isFinished = idRecord.IsFinished;
				return idRecord.DataRecord;
			}
			return null;
		}

		private InstrumentIdRecord GetIdRecord(string sessionID)
		{
			lock (_lock)
			{
				if (_recordCache.ContainsKey(sessionID))
				{
					return _recordCache[sessionID];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the integer setting only when it parses and lies in 1..maxValue; a missing,
		/// unparsable or out-of-range value, or any exception while reading, gives null.
		/// </summary>
		static private Nullable<int> ReadTimeOut(string settingName, int maxValue)
		{

			try
			{
				string hourTimeOutStr = ConfigurationManager.AppSettings[settingName];
				int timeOut;
				if (hourTimeOutStr != null)
				{ // not configured => use default time-out or date
					if (int.TryParse(hourTimeOutStr, out timeOut))
					{
						if (timeOut > 0 && timeOut <= maxValue)
						{
							return timeOut;
						}
					}
				}
			}
			catch
			{
			}
			return null;
		}

		public static int SessionTimeOut
		{
			get
			{
				// Example: a setting of 45 gives 45, while 600 exceeds 480 and 0 is not positive,
				// so both fall back to 20.
				if (!_sessionTimeOut.HasValue)
				{
					// not configured => use default 
					_sessionTimeOut = ReadTimeOut("SessionTimeOut", 480);
					if (!_sessionTimeOut.HasValue)
					{
						_sessionTimeOut = 20;
					}
				}
				return _sessionTimeOut.Value;

			}
		}

		public int GetSessionTimeOut()
		{
			return SessionTimeOut;
		}


		/// <summary>
		/// Returns the instrument's mapping, or null when none exists and createAllowed is false.
		/// On creation the new mapping is built outside the lock and discarded if another thread
		/// stored one first, so concurrent callers end up with the same stored instance.
		/// </summary>
		private KeyValueSessionMapping GetKeyValueCollection(string instrumentID, bool createAllowed, string serverPark)
		{
			if (_keyValueCollection.ContainsKey(instrumentID))
				return _keyValueCollection[instrumentID];
			else if (createAllowed)
			{
				KeyValueSessionMapping newKv = new KeyValueSessionMapping(serverPark);
				lock (_lock)
				{
					if (_keyValueCollection.ContainsKey(instrumentID))
					{
						newKv = _keyValueCollection[instrumentID];
					}
					else
					{
						_keyValueCollection[instrumentID] = newKv;
					}
				}
				return newKv;
			}
			return null;
		}

		public string GetSessionID(string instrumentID, string keyValue)
		{
			KeyValueSessionMapping kv = GetKeyValueCollection(instrumentID, false, null);
			if (kv != null && kv.KeyValueSessionIds.ContainsKey(keyValue))
				return kv.KeyValueSessionIds[keyValue];
			else
				return null;
		}

		/// <summary>
		/// Dictionary.Add throws if the session ID is already cached, so a session must be removed
		/// before it is set again; the key mapping is left to SetKeyValue.
		/// </summary>
		public void SetRecord(string sessionID, IRouteDataRecord record, string instrumentID,
			string serverpark, object userState = null)
		{
			lock (_lock)
			{
				_recordCache.Add(sessionID, new InstrumentIdRecord() { DataRecord = record, InstrumentId = instrumentID });
			}
		}

		public void SetKeyValue(string sessionID, string serverPark, string instrumentId)
		{
			IRouteDataRecord record = GetRecord(sessionID);
			if (record != null)
			{
				// Only a key named PRIMARY is indexed; a record without one is cached but cannot
				// be found through GetSessionID.
				int idxPrimaryKey = record.Keys.IndexOf("PRIMARY");
				if (idxPrimaryKey >= 0)
				{
					GetKeyValueCollection(instrumentId, true, serverPark).SetKeyValue(
						record.Keys[idxPrimaryKey].KeyValue, sessionID);
				}
			}
		}

		/// <summary>
		/// Drops the session's primary key mapping and marks the record finished, but leaves it in
		/// the record cache; RemoveRecord decides whether to evict it.
		/// </summary>
		private void RemoveKeyValue(string sessionID)
		{
			var idRecord = GetIdRecord(sessionID);
			if (idRecord != null)
			{
				int idxPrimaryKey = idRecord.DataRecord.Keys.IndexOf("PRIMARY");
				if (idxPrimaryKey >= 0)
				{
					RemoveKeyValue(idRecord.InstrumentId, idRecord.DataRecord.Keys[idxPrimaryKey].KeyValue);
				}
				idRecord.IsFinished = true;
			}
		}

		private void RemoveKeyValue(string instrumentID, string keyValue)
		{
			KeyValueSessionMapping kv = GetKeyValueCollection(instrumentID, false, null);
			if (kv != null)
			{
				kv.RemoveKeyValue(keyValue);
			}
		}

		/// <summary>
		/// Resolves the session ID and server park from the instrument's key mapping when they are
		/// not passed, removes that mapping, then tells the server park about the close. The remote
		/// call is made only when a session ID, a server park and a PRIMARY key are all known.
		/// </summary>
		private void CloseRecord(IRouteDataRecord record, string instrumentId, SessionStatus closeStatus, bool disallowLocalServices = false,
												string sessionID = null, string serverpark = null, string userName = null, string password = null, bool allowDelete = true)
		{
			if (record != null)
			{
				int idxPrimaryKey = record.Keys.IndexOf("PRIMARY");
				if (idxPrimaryKey >= 0)
				{
					string keyValue = record.Keys[idxPrimaryKey].KeyValue;
					KeyValueSessionMapping kvs = GetKeyValueCollection(instrumentId, false, null);
					if (kvs != null)
					{
						if (sessionID == null)
						{
							if (keyValue != null)
							{
								if (kvs.KeyValueSessionIds.ContainsKey(keyValue))
								{
									sessionID = kvs.KeyValueSessionIds[keyValue];
								}
							}
						}
						if (string.IsNullOrEmpty(serverpark))
						{
							serverpark = kvs.ServerPark;
						}
						RemoveKeyValue(instrumentId, keyValue);
					}
				}
				if (sessionID != null)
				{
					var guid = new Guid(sessionID);

					if (!string.IsNullOrEmpty(serverpark) && idxPrimaryKey >= 0)
					{

						SessionServerVersion serverVersion;
						var settings = record.CheckSettings.CurrentDataEntrySettings;
						// now client can decide to allow this deletion or not
						var doDelete = allowDelete && settings.DeleteSessionOnTimeout && settings.SessionTimeout >= 0; // only used in timeout
						ISessionService serviceClient = ProxyManager.CreateSessionServiceClientProxy(serverpark, out serverVersion
							, true, !disallowLocalServices, userName, password);
						// Otherwise the call depends on the server version the proxy reports: an
						// Unknown version gets only CloseSession, and only for a Completed status,
						// so any other status makes no remote call.
						if (doDelete)
						{

							if (serverVersion == SessionServerVersion.March2016)
							{
								serviceClient.Remove2(guid, instrumentId);
							}
							else
							{
								serviceClient.Remove(guid); // quick and dirty remove of session
							}
						}
						else if (serverVersion == SessionServerVersion.March2016 && !string.IsNullOrEmpty(instrumentId))
						{
							serviceClient.CloseSession3(guid, closeStatus, instrumentId);
						}
						else if (serverVersion != SessionServerVersion.Unknown)
						{
							serviceClient.CloseSession2(guid, closeStatus);
						}
						else if (closeStatus == SessionStatus.Completed)
						{
							serviceClient.CloseSession(guid);
						}
					}
				}
			}
		}


		/// <summary>
		/// With keepInCache the record stays retrievable with IsFinished set by RemoveKeyValue, so
		/// GetRecord with isFinished reports it as finished.
		/// </summary>
		public void RemoveRecord(string sessionID, bool keepInCache = false)
		{
			RemoveKeyValue(sessionID);
			if (!keepInCache)
			{
				lock (_lock)
				{
					_recordCache.Remove(sessionID);
				}
			}
		}


		public void CloseSession(string sessionID, string instrumentId, bool disallowLocalServices,
			string userName, string password, bool keepInCache = false, string serverpark = null)
		{
			InstrumentIdRecord idRecord = null;
			// Any exception from the remote close, including a session ID that is not a GUID, is
			// caught and dropped, so the cache cleanup in finally still runs.
			try
			{
				idRecord = GetIdRecord(sessionID);
				if (idRecord != null)
				{
					CloseRecord(idRecord.DataRecord, instrumentId, SessionStatus.Completed, disallowLocalServices,
						sessionID, serverpark, userName, password);
				}

			}
			catch (Exception e)
			{
				string msg = e.Message;
			}
			finally
			{
				if (!keepInCache)
				{
					lock (_lock)
					{
						_recordCache.Remove(sessionID);
					}
				}
				else
				{
					// Session has been closed from a controller
					// timeout on client-side controller (e.getTimeOut) are not captured
					// so this must be done on client-side as well
					if (idRecord != null)
					{
						idRecord.IsFinished = true;
					}
				}
			}
		}
		#endregion

		#region Singleton
		/// <summary>
		/// Created by the static initializer; the private constructor means every user shares this
		/// one cache.
		/// </summary>
		private static DataRecordCache _instance = new DataRecordCache();
		private static bool _runsInClient = false;
		internal static DataRecordCache Instance
		{
			get { return _instance; }
		}
		#endregion

		#region IHasSessionState Members

		public object GetUserState(string sessionID)
		{
			InstrumentIdRecord idRecord = GetIdRecord(sessionID);
			if (idRecord != null)
			{
				return idRecord.UserState;
			}
			return null;
		}

		public void SetUserState(string sessionID, object value)
		{
			InstrumentIdRecord idRecord = GetIdRecord(sessionID);
			if (idRecord != null)
			{
				idRecord.UserState = value;
			}
		}

		public event EventHandler<SessionExpiredEventArgs> OnSessionIsExpired;

		#endregion

		public string GetPrimaryKeyValue(string sessionID)
		{
			InstrumentIdRecord idRecord = GetIdRecord(sessionID);
			if (idRecord != null && (idRecord.DataRecord != null))
			{
				IKeyCollection keys =
						idRecord.DataRecord.Keys;
				int idxPrimaryKey = keys.IndexOf("PRIMARY");
				if (idxPrimaryKey >= 0)
				{
					return keys[idxPrimaryKey].KeyValue;
				}
			}
			// Returns an empty string rather than null when the session, its record or a PRIMARY
			// key is missing.
			return string.Empty;
		}
	}
}
