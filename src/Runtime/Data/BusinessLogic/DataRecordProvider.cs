/*
 * Keeps one route data record per instrument id, built by DataFactory on first request and reused
 * after that. The lookup and insert happen under one lock, so two threads asking for the same id
 * get the same record.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	internal class DataRecordProvider
	{
		private object _syncRoot;
		private static DataRecordProvider _instance = new DataRecordProvider();

		internal DataRecordProvider()
		{
			_syncRoot = new object();
			_dict = new Dictionary<string, IRouteDataRecord>();
		}

		public static DataRecordProvider Instance
		{
			get { return _instance; }
		}

		private Dictionary<string, IRouteDataRecord> _dict;
		internal IRouteDataRecord GetDataRecord(IPreparedDatamodel dm)
		{
			IRouteDataRecord retValue = null;

			// A null datamodel returns null without touching the cache.
			if (dm != null)
			{
				lock (_syncRoot)
				{
					if (!_dict.TryGetValue(dm.InstrumentId, out retValue))
					{
						retValue = DataFactory.CreateRecord(dm);
						_dict.Add(dm.InstrumentId, retValue);
					}
				}
			}

			return retValue;
		}
	}
}
