/*
 * Converts layout set groups between this layer's objects and data-layer records, copying name and
 * content into new objects and appending them to the destination in both directions.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class LayoutSetGroupInfoManager
	{
		private DataLayer.LayoutSetGroupInfoManager _dataManager;
		private LayoutSetInfoManager _layoutSetInfoManager;

		internal LayoutSetGroupInfoManager(DataLayer.LayoutSetGroupInfoManager dataManager, LayoutSetInfoManager layoutSetInfoManager)
		{
			_dataManager = dataManager;
			_layoutSetInfoManager = layoutSetInfoManager;
		}

		/// <summary>
		/// Each group becomes a new data-layer record, and destination is appended to rather than
		/// cleared, so repeated calls add duplicates.
		/// </summary>
		public void Copy(ILayoutSetGroupInfoCollection source, IList<DataLayer.LayoutSetGroupInfo> destination)
		{
			foreach (LayoutSetGroupInfo layoutSetGroup in source)
			{
        DataLayer.LayoutSetGroupInfo transformedLayoutSetGroup = new DataLayer.LayoutSetGroupInfo();
        transformedLayoutSetGroup.Name = layoutSetGroup.Name;
        transformedLayoutSetGroup.Content = layoutSetGroup.Content;
        destination.Add(transformedLayoutSetGroup);
			}
		}

		/// <summary>
		/// Performs the reverse copy, creating one new LayoutSetGroupInfo per record in source
		/// order.
		/// </summary>
		public void Copy(IEnumerable<DataLayer.LayoutSetGroupInfo> source, LayoutSetGroupInfoCollection destination)
		{
			foreach (DataLayer.LayoutSetGroupInfo layoutSetGroup in source)
			{
				LayoutSetGroupInfo transformedLayoutSetGroup = new LayoutSetGroupInfo();
				transformedLayoutSetGroup.Name = layoutSetGroup.Name;
        transformedLayoutSetGroup.Content = layoutSetGroup.Content;
        destination.Add(transformedLayoutSetGroup);
			}
		}

	}
}
