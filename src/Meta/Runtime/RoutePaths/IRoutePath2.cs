/*
 * A route path that also exposes the loop path it belongs to.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
   public interface IRoutePath2 : IRoutePath
   {
      ILoopPath                ParentLoop  { get; }
   }
}
