/*
 * An indexed, enumerable set of route paths, where GetPathOf finds the path for a field from its
 * local field name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
    public interface IRoutePathCollection : IEnumerable<IRoutePath>
    {
        int         Count           { get; }
        IRoutePath  this[int index] { get; }
        IRoutePath  GetPathOf(string localFieldName);
    }
}
