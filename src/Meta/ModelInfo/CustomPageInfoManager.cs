/*
 * Writes custom pages to a data-layer page store and reads page bytes back. An error page is
 * stored as a multi-content page plus one mapping per error name in a second store. Reading an
 * error page tries the mapping store first and, if that yields nothing, falls back to the page
 * named after the Error template target.
 */
using System;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CustomPageInfoManager
	{
		private DataLayer.CustomPageInfoManager _dataPageManager;
		private DataLayer.ErrorPageMappingInfoManager _dataMappingManager;

		internal CustomPageInfoManager(DataLayer.CustomPageInfoManager dataPageManager, DataLayer.ErrorPageMappingInfoManager dataMappingManager)
		{
			_dataPageManager = dataPageManager;
			_dataMappingManager = dataMappingManager;
		}

		public void Add(CustomPageInfo page)
    {
			if (page == null)
				throw new ArgumentNullException("page");

			DataLayer.CustomPageInfo dataPage = new DataLayer.CustomPageInfo();
			dataPage.Content = page.Content;
			dataPage.LanguageName = page.LanguageName;
			dataPage.LayoutSetName = page.LayoutSetName;
			dataPage.PageName = page.PageName;

			_dataPageManager.Add(dataPage);
		}

		public void Add(CustomMultiPageInfo page)
		{
			if (page == null)
				throw new ArgumentNullException("page");

			DataLayer.CustomMultiPageInfo dataPage = new DataLayer.CustomMultiPageInfo();
			dataPage.LayoutSetName = page.LayoutSetName;
			dataPage.PageName = page.PageName;
			foreach (string key in page.Contents.Keys)
			{
				dataPage.Contents.Add(key, page.Contents[key]);
			}

			_dataPageManager.Add(dataPage);
		}

		public void Add(CustomErrorPageInfo page)
		{
			// An empty ErrorNames list is rejected before anything is written, so no page is
			// stored without a mapping.
			if (page.ErrorNames.Count == 0)
				throw new ArgumentException("no errors specified");

			// The cast selects the multi-page overload; without it, this call would resolve to
			// this same method.
			Add((CustomMultiPageInfo)page);

			foreach (string errorName in page.ErrorNames)
			{
				DataLayer.ErrorPageMappingInfo mapping = new DataLayer.ErrorPageMappingInfo();
				mapping.ErrorName = errorName;
				mapping.LayoutSetName = page.LayoutSetName;
				mapping.PageName = page.PageName;

				_dataMappingManager.Add(mapping);
			}
		}

		public void Delete()
		{
			_dataPageManager.Delete();
		}

		public byte[] ReadPageContent(string layoutSetName, string pageName, string languageName)
		{
			return _dataPageManager.ReadPageContent(layoutSetName, pageName, languageName);
		}

		public byte[] ReadErrorPageContent(string layoutSetName, string errorName, string languageName)
		{
			byte[] result = null;
			// The mapping store may be null, in which case only the fallback page is read.
			if (_dataMappingManager != null)
				result = _dataMappingManager.ReadPageContent(layoutSetName, errorName, languageName);

			if (result == null)
			{
				// The fallback page name is the enum member name of TemplateTarget.Error, which is
				// the string "Error".
				result = this.ReadPageContent(layoutSetName, 
						Enum.GetName(typeof(Blaise.Layout.Shared.TemplateTarget), Blaise.Layout.Shared.TemplateTarget.Error),
              languageName);
			}

			return result;
		}
	}
}
