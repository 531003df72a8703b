/*
 * Route path scope that also exposes a separate ModeRoutePaths collection.
 */
namespace PritaNor.Blaise.Meta.Runtime
{ 
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;

    public interface IMultiModeRoutePathScope: IRoutePathScope, IObjectScope
    {
        IModeRoutePathsCollection ModeRoutePaths { get; }
    }
}
