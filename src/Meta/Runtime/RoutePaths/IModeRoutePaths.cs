/*
 * Pairs a mode name with the route paths that belong to that mode.
 */
namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
   public interface IModeRoutePaths
   {
      string Mode { get; }
      IRoutePathCollection RoutePaths { get; }
   }
}
