/*
 * Maps CheckDefinitionInfo objects onto data-layer records and forwards deletes and content reads
 * to the data-layer manager. Content within a block is looked up either by an index or by a name.
 */
using System;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CheckDefinitionInfoManager
	{
		private DataLayer.CheckDefinitionInfoManager _dataManager;

		internal CheckDefinitionInfoManager(DataLayer.CheckDefinitionInfoManager dataManager)
    {
			_dataManager = dataManager;
		}

		public void Delete()
		{
			_dataManager.Delete();
		}

		public void Add(CheckDefinitionInfo checkDefinition)
    {
			if (checkDefinition == null)
				throw new ArgumentNullException("checkDefinition");

			// Each of the five fields is copied into a fresh data-layer record before that record
			// is handed to the store.
			DataLayer.CheckDefinitionInfo dataItem = new DataLayer.CheckDefinitionInfo();
			dataItem.BlockName=checkDefinition.BlockName;
			dataItem.LocalName=checkDefinition.LocalName;
			dataItem.MinIndex=checkDefinition.MinIndex;
			dataItem.MaxIndex=checkDefinition.MaxIndex;
			dataItem.Content=checkDefinition.Content;
			_dataManager.Add(dataItem);
		}

    public string ReadContentByIndex(string blockName, int index)
    {
			return _dataManager.ReadContentByIndex(blockName,index);
		}

		public string ReadContentByName(string blockName, string name)
		{
			return _dataManager.ReadContentByName(blockName, name);
		}

  }
}
