/*
 * Internal choice of route path mode: default, search, node counting or mode-specific.
 */
namespace PritaNor.Blaise.Meta.Model
{
    internal enum RoutePathMode
    {
        Default = 0,
        SearchMode = 1,
        CountNodes = 2,
        ModeSpecific = 3
    }
}
