/*
 * Stores datamodel definitions through the data-layer manager and reads their bytes back, either
 * for one language or without naming a language.
 */
using System;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class DatamodelDefinitionInfoManager
	{
		private DataLayer.DatamodelDefinitionInfoManager _dataDatamodelDefinitionManager;

		internal DatamodelDefinitionInfoManager(DataLayer.DatamodelDefinitionInfoManager dataPageManager)
    {
			_dataDatamodelDefinitionManager = dataPageManager;
		}

		public void Add(DatamodelDefinitionInfo datamodel)
    {
			if (datamodel == null)
				throw new ArgumentNullException("datamodel");

			// Content and language name are copied into a new data-layer record before it is
			// added.
			DataLayer.DatamodelDefinitionInfo dataDatamodelDefinition = new DataLayer.DatamodelDefinitionInfo();
			dataDatamodelDefinition.Content = datamodel.Content;
			dataDatamodelDefinition.LanguageName = datamodel.LanguageName;

			_dataDatamodelDefinitionManager.Add(dataDatamodelDefinition);
		}

		public void Delete()
		{
			_dataDatamodelDefinitionManager.Delete();
		}

	  public byte[] ReadContent(string languageName)
    {
			return _dataDatamodelDefinitionManager.GetContentByLanguage(languageName);
		}

		/// <summary>
		/// Reads through the data layer's GetContent rather than its per-language lookup.
		/// </summary>
		public byte[] ReadContent()
		{
			return _dataDatamodelDefinitionManager.GetContent();
		}

	}
}
