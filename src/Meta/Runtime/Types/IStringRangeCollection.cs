/*
 * A range collection of string ranges that states whether it is an index range collection.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface IStringRangeCollection : IRangeCollection<IStringRange, string>
  {
    bool IsIndexRangeCollection { get; }
  }
}
