/*
 * Hands out one IDataProvider per data file name through a single shared instance. The first
 * request for an existing file builds a RecordAccessor bound to that file and stores it, and later
 * requests with the same name string get that same object back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	internal class DataProviderCache
	{
		private Dictionary<string, IDataProvider> _dataProviderCache;
		private static DataProviderCache _instance = new DataProviderCache();

		private DataProviderCache()
		{
			_dataProviderCache = new Dictionary<string, IDataProvider>();
		}

		public static DataProviderCache Instance
		{
			get { return _instance; }
		}

		public IDataProvider GetDataProvider(string filename)
		{
			// The file must exist on every call, even when a provider for it is already cached.
			if (!File.Exists(filename))
			{
				throw new ArgumentException(String.Format("File {0} not found", filename));
			}

			IDataProvider retValue = null;
			// Keys use the default ordinal comparer, so two spellings of one path get two
			// providers.
			if (_dataProviderCache.ContainsKey(filename))
			{
				retValue = _dataProviderCache[filename];
			}
			else
			{
				retValue = new RecordAccessor();
				retValue.DataFileName = filename;
				_dataProviderCache.Add(filename, retValue);
			}
			return retValue;
		}
	}
}
