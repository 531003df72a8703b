namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>
    /// Interface class of RouteItemFilter
    /// A RouteItemFilter is used to allow or disallow a field, block field or group to be asked.
    /// </summary>
    public interface IRouteItemFilter
    {
        /// <summary>
        /// Gets or sets the name of the item (a field, block field or group) to allow or disallow.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether item is allowed.
        /// </summary>
        bool GetIsAllowed { get; set; }
    }
}
