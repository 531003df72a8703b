/*
 * Holds one enumeration category: an integer code and its text content, with no checks on either
 * value.
 */
namespace PritaNor.Blaise.Meta.ModelInfo
{
  public class CategoryInfo
	{
		private int _code;
		private string _content;

		public CategoryInfo()
		{
		}

		public int Code
		{
			get { return _code; }
			set { _code = value; }
		}

		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}
	}
}
