/*
 * Exposes route item definitions as an enumerable with a count.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public interface IRouteItemDefinitionCollection : IEnumerable<RouteItemDefinition>
    {
        int Count { get; }
    }
}
