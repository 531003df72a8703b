/*
 * Extends a multi-content custom page with the error names it is to be shown for.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CustomErrorPageInfo : CustomMultiPageInfo
	{
		private List<string> _errorNames;

		public CustomErrorPageInfo()
		{
			_errorNames = new List<string>();
		}

		public IList<string> ErrorNames
		{
			get { return _errorNames; }
		}
	}
}
