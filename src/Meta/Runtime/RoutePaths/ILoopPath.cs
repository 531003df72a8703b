/*
 * A loop route path whose body of route paths is tied to an index variable that has a minimum and
 * a maximum index.
 */
using System.Diagnostics.CodeAnalysis;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
   public interface ILoopPath : IShortPath
   {
      int IndexMinimum { get; }
      int IndexMaximum { get; }
      string IndexVariableName { get; }
      IRoutePathCollection Body { get; }
   }
}
