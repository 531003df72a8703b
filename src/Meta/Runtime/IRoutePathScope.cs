/*
 * Object scope that can also return its collection of route paths.
 */
namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;

    public interface IRoutePathScope: IObjectScope
    {
        IRoutePathCollection GetRoutePaths();
    }
}
