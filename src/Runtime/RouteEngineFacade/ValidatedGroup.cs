/*
 * Validated wrapper for a route group; all its behavior comes from the ValidatedRouteItem base.
 */
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class ValidatedGroup : ValidatedRouteItem
  {
    internal ValidatedGroup(IRouteGroup group)
      : base(group)
    {
    }
  }
}
