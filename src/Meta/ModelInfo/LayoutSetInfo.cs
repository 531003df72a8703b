/*
 * Describes a layout set by name, text content and a condition string, and offers a list of them
 * that only this assembly can create.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class LayoutSetInfo
	{
		public LayoutSetInfo()
		{
		}
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

		public string Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

	private string _name;
	private string _content;
	private string _condition;
}
public class LayoutSetInfoCollection : List<LayoutSetInfo>, ILayoutSetInfoCollection
	{
		internal LayoutSetInfoCollection()
		{
		}
	}
}
