/*
 * Holds a page's layout set name, parallel name and a map of named byte contents; the map has no
 * setter, so callers fill it in place.
 */
using System;
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class BasePageInfo
	{
		private string _layoutSetName;
		private string _parallelName;
		private Dictionary<string, byte[]> _contents;

		public BasePageInfo()
		{
			// Keys compare ordinally and ignore case, so "Nl" and "NL" are the same entry and
			// adding both throws.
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

		public string ParallelName
		{
			get { return _parallelName; }
			set { _parallelName = value; }
		}
	}
}
