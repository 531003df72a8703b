/*
 * Pairs a layout set group name with its text content, and offers a list of groups that only this
 * assembly can create.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class LayoutSetGroupInfo
	{
		public LayoutSetGroupInfo()
		{
		}
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

    public string Content { get; set; }

	private string _name;

	}
	public class LayoutSetGroupInfoCollection : List<LayoutSetGroupInfo>, ILayoutSetGroupInfoCollection
	{
		internal LayoutSetGroupInfoCollection()
		{
		}
	}
}
