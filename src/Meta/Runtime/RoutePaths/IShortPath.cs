
/*
 * Base for route path entries, where Kind tells an atomic path from a loop path.
 */
namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
   public interface IShortPath : IMetaEntityItem
   {
      ShortPathKind Kind { get; }
   }
}
