/*
 * Holds one custom page body as raw bytes, keyed by layout set, page name and language name; all
 * four are plain settable properties.
 */
namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CustomPageInfo
	{
		private byte[] _content;
		private string _layoutSetName;
		private string _pageName;
		private string _languageName;
		

		public byte[] Content
		{
			get { return _content; }
			set { _content = value; }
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

		public string LanguageName
		{
			get { return _languageName; }
			set { _languageName = value; }
		}

		public CustomPageInfo()
		{
		}
	}
}
