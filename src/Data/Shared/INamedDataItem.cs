/*
 * Minimal contract for anything that exposes a read-only Name.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public interface INamedDataItem
	{
		string Name { get; }
	}
}
