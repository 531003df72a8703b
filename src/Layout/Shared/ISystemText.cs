namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// A system text in a given language.
	/// </summary>
	public interface ISystemText
	{
		/// <summary>
		/// Gets the key.
		/// </summary>
		string Key { get; }

		/// <summary>
		/// Gets the language.
		/// </summary>
		string Language { get; }

		/// <summary>
		/// Gets the text.
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Sets the text.
		/// </summary>
		/// <param name="content">The content.</param>
		void SetText(string content);
	}
}
