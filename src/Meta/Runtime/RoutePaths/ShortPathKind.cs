/*
 * Tells whether a short path is a single atomic path or a loop.
 */
namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
    public enum ShortPathKind
    {
        Atomic,
        Loop,
    }
}
