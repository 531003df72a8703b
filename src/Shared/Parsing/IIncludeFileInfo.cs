namespace PritaNor.Blaise.Shared.Parsing
{
	/// <summary>
	/// Describes one file pulled in by an include while parsing.
	/// </summary>
	public interface IIncludeFileInfo
	{
		/// <summary>
		/// Gets the name of the original file.
		/// </summary>
		string OriginalName
		{
			get;
		}
		/// <summary>
		/// Gets the real/physical name of the file.
		/// </summary>
		string FileName
		{
			get;
		}
		/// <summary>
		/// Gets a boolean indicating that this file is a system file.
		/// </summary>
		bool IsSystemFile
		{
			get;
		}
	}
}
