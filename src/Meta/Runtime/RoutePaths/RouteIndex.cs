/*
 * Declares a class with no state and no members beyond an empty parameterless constructor.
 */
namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  internal class RouteIndex
  {
    public RouteIndex()
    {
    }
  }
}
