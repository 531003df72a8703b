/*
 * Reads a layout set by name from the data-layer manager and converts layout sets between this
 * layer and the data layer, copying name, content and condition each time.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class LayoutSetInfoManager
	{
		private DataLayer.LayoutSetInfoManager _dataManager;

		internal LayoutSetInfoManager(DataLayer.LayoutSetInfoManager dataManager)
		{
			_dataManager = dataManager;
		}

		public LayoutSetInfo ReadByName(string name)
		{
			DataLayer.LayoutSetInfo dataLayoutSet=_dataManager.ReadByName(name);
			// A name the data layer cannot find gives null.
			if (dataLayoutSet != null)
				return new LayoutSetInfo()
					{
						Name=dataLayoutSet.Name,Content=dataLayoutSet.Content,Condition=dataLayoutSet.Condition
					};
			return null;
		}

		/// <summary>
		/// Appends one new record per layout set, and destination keeps the entries it already has.
		/// </summary>
		public void Copy(ILayoutSetInfoCollection source,IList<DataLayer.LayoutSetInfo> destination)
		{
			foreach (LayoutSetInfo layoutSet in source)
			{
				destination.Add(new DataLayer.LayoutSetInfo()
				{
					Name = layoutSet.Name,
					Content = layoutSet.Content,
					Condition = layoutSet.Condition
				});
			}
		}

		/// <summary>
		/// Performs the reverse copy in source order, appending to the collection.
		/// </summary>
		public void Copy(IEnumerable<DataLayer.LayoutSetInfo> source, LayoutSetInfoCollection destination)
		{
			foreach (DataLayer.LayoutSetInfo layoutSet in source)
			{
				destination.Add(new LayoutSetInfo()
				{
					Name = layoutSet.Name,
					Content = layoutSet.Content,
					Condition = layoutSet.Condition
				});
			}
		}

	}
}
