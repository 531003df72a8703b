using System.Collections.Generic;

using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// This singleton has the responsability to cache a small record when the instrumentsettings indicate the session should be saved at close
	/// </summary>
	internal class ShortDataCache
	{
		/// <summary>
		/// Not thread safe: a plain Dictionary with no locking, shared by all callers.
		/// </summary>
		private static ShortDataCache _instance = new ShortDataCache();
		Dictionary<string, IRouteDataRecord> _recordCache;

		private ShortDataCache()
		{
			_recordCache = new Dictionary<string, IRouteDataRecord>();
		}

		public IRouteDataRecord GetRecord(string sessionID)
		{
			if (_recordCache.ContainsKey(sessionID))
				return _recordCache[sessionID];
			return null;
		}

		/// <summary>
		/// Adding an existing session id throws; remove the old entry first.
		/// </summary>
		public void SetRecord(string sessionID, IRouteDataRecord record)
		{
			_recordCache.Add(sessionID, record);
		}

		/// <summary>
		/// Removing an unknown id is a no-op.
		/// </summary>
		public void RemoveRecord(string sessionID)
		{
			_recordCache.Remove(sessionID);
		}

		internal static ShortDataCache Instance
		{
			get { return _instance; }
		}
	}
}
