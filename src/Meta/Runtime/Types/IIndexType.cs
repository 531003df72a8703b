/*
 * An index range whose minimum is a plain integer, while the maximum is nullable and so may be
 * absent.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
   public interface IIndexType
   {
      int MinIndex { get; }
      int? MaxIndex { get; }
   }
}
