/*
 * An indexed, enumerable set of route paths per mode, where IndexOf maps a mode name to the
 * position used by the indexer.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
   public interface IModeRoutePathsCollection : IEnumerable<IModeRoutePaths>
   {
      int Count { get; }
      IModeRoutePaths this[int index] { get; }
      int IndexOf(string mode);
   }
}
