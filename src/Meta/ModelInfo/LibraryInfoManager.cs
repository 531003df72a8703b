using System;

namespace PritaNor.Blaise.Meta.ModelInfo
{
	/// <summary>
	/// Provides the ability to read and write library information in a Blaise database.
	/// </summary>
	public class LibraryInfoManager : EntityInfoManager, ILibraryInfoManager
	{
		private DataLayer.LibraryInfoManager _dataManager;
		private string _fileName;

		internal LibraryInfoManager(DataLayer.LibraryInfoManager dataManager, string fileName)
		{
			// A null data manager means the file is not a library, so construction fails with the
			// file name.
			if (dataManager == null)
				throw new ArgumentException(fileName + " is not a library");
			_dataManager = dataManager;
			_fileName = fileName;
		}

		/// <summary>
		/// Reads the LibraryInfo instance.
		/// </summary>
		/// <returns>A LibraryInfo instance.</returns>
		public LibraryInfo ReadInfo()
		{
			// Cache is keyed by file name; an entry of another type reads as null and is reloaded
			// from the database.
			LibraryInfo modelInfo = LoadMetaFromCache() as LibraryInfo;
			if (modelInfo == null)
			{
				// Cache miss: read from storage, convert and cache, so later reads skip the data
				// layer.
				DataLayer.LibraryInfo dataLibraryInfo = _dataManager.ReadLibraryInfo();
				modelInfo = new LibraryInfo();
				Copy(dataLibraryInfo, modelInfo);
				SaveMetaToCache(modelInfo);
			}
			return modelInfo;
		}

		private ILibraryInfo LoadMetaFromCache()
		{
			return ModelInfoCache.Instance.ReadMeta(_fileName) as ILibraryInfo;
		}

		private void SaveMetaToCache(ILibraryInfo modelInfo)
		{
			ModelInfoCache.Instance.WriteMeta(_fileName, modelInfo);
		}

		/// <summary>
		/// Write the library information (metadata) in a Blaise database.
		/// </summary>
		/// <param name="businessLogicLibraryInfo">A BusinessLogicLibraryInfo instance that contains the metadata.</param>
		public void WriteInfo(ILibraryInfo businessLogicLibraryInfo)
		{
			// The database is written before the cache, so a failed write leaves the old cache
			// entry.
			DataLayer.LibraryInfo dataBusinessLogicLibraryInfo = new DataLayer.LibraryInfo();
			Copy(businessLogicLibraryInfo, dataBusinessLogicLibraryInfo);

			_dataManager.WriteLibraryInfo(dataBusinessLogicLibraryInfo);

			// The caller's instance itself is cached, so later changes to it show in cached reads.
			SaveMetaToCache(businessLogicLibraryInfo);
		}

		private static void Copy(DataLayer.LibraryInfo source, LibraryInfo destination)
		{
			destination.MetaXml = source.MetaXml;
			destination.PreparedMetaXml = source.PreparedMetaXml;
			destination.SpecialBuild = source.SpecialBuild;
			destination.Version = source.Version;
			// Every stored field is copied over the constructor defaults, including Version.
			destination.Configuration = source.Configuration;
		}

		private static void Copy(ILibraryInfo source, DataLayer.LibraryInfo destination)
		{
			destination.MetaXml = source.MetaXml;
			destination.PreparedMetaXml = source.PreparedMetaXml;
			destination.SpecialBuild = source.SpecialBuild;
			destination.Version = source.Version;
			destination.Configuration = source.Configuration;
		}

		/// <summary>
		/// Reads the EntityInfo instance.
		/// </summary>
		/// <returns>An EntityInfo instance.</returns>
		public override IEntityInfo ReadEntityInfo()
		{
			return this.ReadInfo();
		}
	}
}
