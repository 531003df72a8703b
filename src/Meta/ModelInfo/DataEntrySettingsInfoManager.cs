/*
 * Converts data entry settings between this layer's objects and data-layer records, and reads one
 * setting by name.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class DataEntrySettingsInfoManager
	{
		private DataLayer.DataEntrySettingsInfoManager _dataManager;

		internal DataEntrySettingsInfoManager(DataLayer.DataEntrySettingsInfoManager dataManager)
		{
     	_dataManager = dataManager;
    }

	public DataEntrySettingsInfo ReadByName(string name)
		{
			DataLayer.DataEntrySettingsInfo dataDataEntrySettings=_dataManager.ReadByName(name);
			// A name the data layer does not find yields null rather than an empty object.
			if (dataDataEntrySettings != null)
				return new DataEntrySettingsInfo()
					{
						Name=dataDataEntrySettings.Name,Content=dataDataEntrySettings.Content };
			return null;
		}

		/// <summary>
		/// The foreach casts each item to DataEntrySettingsInfo, and the copies are appended
		/// without clearing destination.
		/// </summary>
		public void Copy(IDataEntrySettingsInfoCollection source,IList<DataLayer.DataEntrySettingsInfo> destination)
		{
			foreach (DataEntrySettingsInfo entry in source)
			{
				destination.Add(new DataLayer.DataEntrySettingsInfo() 
					{ Name=entry.Name,Content=entry.Content});
			}
		}

		/// <summary>
		/// Builds new objects from the data-layer records and appends them after any entries
		/// already present.
		/// </summary>
		public void Copy(IEnumerable<DataLayer.DataEntrySettingsInfo> source, DataEntrySettingsInfoCollection destination)
		{
			foreach (DataLayer.DataEntrySettingsInfo entry in source)
			{
				destination.Add(new DataEntrySettingsInfo()
				{ Name = entry.Name, Content = entry.Content});
			}
		}
	}
}
