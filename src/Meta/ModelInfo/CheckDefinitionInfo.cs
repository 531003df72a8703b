/*
 * Carries one check definition for storage: the block and local name it belongs to, a minimum and
 * maximum index, and its text content; every field is a plain settable value with no validation.
 */
namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CheckDefinitionInfo
	{
		private string _blockName;
		private string _localName;
		private int _minIndex;
		private int _maxIndex;
		private string _content;

		public string BlockName
		{
			get { return _blockName; }
			set { _blockName = value; }
		}

		public string LocalName
		{
			get { return _localName; }
			set { _localName = value; }
		}

		public int MinIndex
		{
			get { return _minIndex; }
			set { _minIndex = value; }
		}

		public int MaxIndex
		{
			get { return _maxIndex; }
			set { _maxIndex = value; }
		}

		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

		public CheckDefinitionInfo()
		{
		}
	}
}
