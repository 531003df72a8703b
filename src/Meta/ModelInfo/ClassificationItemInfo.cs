/*
 * Describes a node in a classification tree: a string code, text content and a list of child
 * nodes.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class ClassificationItemInfo
	{
		private string _code;
		private string _content;
		private IList<ClassificationItemInfo> _items;

		public ClassificationItemInfo()
		{
			_items=new List<ClassificationItemInfo>();
		}

		public string Code
		{
			get { return _code; }
			set { _code = value; }
		}

		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

		public IList<ClassificationItemInfo> Items
		{
			get { return _items; }
			// Null assignments are ignored, so Items is never null; only code in this assembly can
			// replace the list.
			internal set
			{
				if (value != null)
				{
					_items = value;
				}
			}
		}
	}
}
