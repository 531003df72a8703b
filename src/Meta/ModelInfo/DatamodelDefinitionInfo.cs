/*
 * Holds a datamodel definition's raw bytes together with the name of the language they are written
 * in.
 */
namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class DatamodelDefinitionInfo
	{
		private byte[] _content;
		private string _languageName;

		

		public string LanguageName
		{
			get { return _languageName; }
			set { _languageName = value; }
		}

		public byte[] Content
		{
			get { return _content; }
			set { _content = value; }
		}

		public DatamodelDefinitionInfo()
		{
		}
	}
}
