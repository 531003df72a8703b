using System;

namespace PritaNor.Blaise.Runtime
{
	/// <summary>
	/// An error whose text can be translated: TextKey names the resource text and Params fill its
	/// placeholders; Message holds the English text.
	/// </summary>
	[Serializable]
	public class BlaiseTranslatableException : Exception
	{
		public BlaiseTranslatableException(string message, string textKey, params object[] args)
			: base(message)
		{
			TextKey = textKey;
			Params = args;
		}

		public string TextKey { get; private set; }

		public object[] Params { get; private set; }
	}
}
