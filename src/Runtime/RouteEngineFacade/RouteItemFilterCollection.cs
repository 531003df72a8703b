/*
 * Collection of route item filters, built by name.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class RouteItemFilterCollection : InterfaceCollection<RouteItemFilter, IRouteItemFilter>, IRouteItemFilterCollection
    {
        public RouteItemFilterCollection()
            : base(new List<RouteItemFilter>())
        {
        }

        public IRouteItemFilter Add(String name)
        {
            // A null or empty name adds nothing and returns null. Each call with a name adds a new
            // filter, even when that name is already present.
            if (!string.IsNullOrEmpty(name))
            {
                RouteItemFilter result = new RouteItemFilter() { Name = name };
                base.Add(result);
                return result;
            }
            return null;
        }
    }
}
