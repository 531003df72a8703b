/*
 * An indexed, enumerable set of short paths, and GetRouteEnumerator walks them as route paths
 * instead.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
    public interface IShortPathCollection : IEnumerable<IShortPath>
    {
        int Count { get; }
        IShortPath this[int index] { get; }
        IEnumerator<IRoutePath> GetRouteEnumerator();
    }
}
