namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface class of RouteItemFilterCollection.
    /// Collection class. Holds RouteItemFilters.
    /// </summary>
    public interface IRouteItemFilterCollection : ICollection<IRouteItemFilter>
    {
        /// <summary>
        /// Method for adding a new RouteItemFilter to this collection.
        /// </summary>
        /// <param name="name">The name of the item to add to the collection.</param>
        /// <returns>The newly created RouteItemFilter.</returns>
        IRouteItemFilter Add(string name);
    }
}
