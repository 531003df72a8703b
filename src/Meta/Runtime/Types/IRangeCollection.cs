/*
 * The non-generic base of range collections, and it exposes only the number of ranges.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IRangeCollection
    {
        int Count { get; }
    }
}
