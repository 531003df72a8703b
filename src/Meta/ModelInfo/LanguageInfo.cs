/*
 * Pairs a language name with its text content, and offers a list of them that only this assembly
 * can create.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class LanguageInfo
	{
		public LanguageInfo()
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

		private string _name;
		private string _content;
	}
	public class LanguageInfoCollection : List<LanguageInfo>, ILanguageInfoCollection
	{
		internal LanguageInfoCollection()
		{
		}
	}
}
