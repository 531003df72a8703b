using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
	/// <summary>
	/// Read-only view of included files; IndexOf gives -1 when the name is absent.
	/// </summary>
	public interface IIncludeFileInfoCollection : IEnumerable<IIncludeFileInfo>
	{
		/// <summary>
		/// Gets a reference to the specified IIncludeFileInfo.
		/// </summary>
		IIncludeFileInfo this[int index]
		{
			get;
		}
		/// <summary>
		/// Gets the count of items in the collection.
		/// </summary>
		int Count
		{
			get;
		}
		/// <summary>
		/// Gets the position of the specified filename in the collection.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		int IndexOf(string filename);
	}
}
