/*
 * Pairs a route item name with a flag; GetIsAllowed defaults to false.
 */
using System;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class RouteItemFilter : IRouteItemFilter
    {
        public string Name { get; set; }

        public Boolean GetIsAllowed { get; set; }
    }
}
