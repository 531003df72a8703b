namespace PritaNor.Blaise.Meta.ModelInfo
{
	/// <summary>
	/// Information about a new library.
	/// </summary>
	public class LibraryInfo: EntityInfo, ILibraryInfo
	{
		/// <summary>
		/// Initializes a new instance of the LibraryInfo class.
		/// </summary>
		public LibraryInfo()
		{
		}
	}
}
