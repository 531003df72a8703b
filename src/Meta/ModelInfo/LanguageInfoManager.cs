/*
 * Converts languages between this layer's objects and data-layer records in both directions, and
 * reads one language by name, returning null when the data layer finds none.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class LanguageInfoManager
	{
		private DataLayer.LanguageInfoManager _dataManager;

		internal LanguageInfoManager(DataLayer.LanguageInfoManager dataManager)
		{
			_dataManager = dataManager;
		}

		public LanguageInfo ReadByName(string name)
		{
			DataLayer.LanguageInfo dataLanguage=_dataManager.ReadByName(name);
			if (dataLanguage != null)
				return new LanguageInfo()
					{
						Name=dataLanguage.Name,
						Content=dataLanguage.Content
					};
			return null;
		}

		/// <summary>
		/// New records are appended, and the entries already in destination are kept.
		/// </summary>
		public void Copy(ILanguageInfoCollection source, IList<DataLayer.LanguageInfo> destination)
		{
			foreach (LanguageInfo language in source)
			{
				destination.Add(new DataLayer.LanguageInfo()
				{
					Name = language.Name,
					Content = language.Content
				});
			}
		}

		/// <summary>
		/// Does the same field-by-field copy in reverse, appending to the collection.
		/// </summary>
		public void Copy(IEnumerable<DataLayer.LanguageInfo> source, LanguageInfoCollection destination)
		{
			foreach (DataLayer.LanguageInfo language in source)
			{
				destination.Add(new LanguageInfo()
				{
					Name = language.Name,
					Content = language.Content
				});
			}
		}

	}
}
