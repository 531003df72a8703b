/*
 * Holds a custom page for a layout set together with several named byte contents.
 */
using System;
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CustomMultiPageInfo
	{
		private string _layoutSetName;
		private string _pageName;
		private Dictionary<string, byte[]> _contents;

		public CustomMultiPageInfo()
		{
			// Keys ignore case, so adding two keys that differ only in case throws.
			_contents = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		}

		public Dictionary<string, byte[]> Contents
		{
			get { return _contents; }
		}

		public string LayoutSetName
		{
			get { return _layoutSetName; }
			set { _layoutSetName = value; }
		}

		public string PageName
		{
			get { return _pageName; }
			set { _pageName = value; }
		}
	}
}
