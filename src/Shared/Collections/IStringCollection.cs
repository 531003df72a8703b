using System.Collections.Generic;

using System.Collections;
namespace PritaNor.Blaise.Shared.Collections
{
	/// <summary>
	/// Read-only collection of strings.
	/// </summary>
	public interface IStringCollection : IEnumerable<string>
	{
		/// <summary>
		/// Read-only by position; the interface offers no setter.
		/// </summary>
		string this[int index] { get; }
		int Count { get; }
		int IndexOf(string value);
	}
}
