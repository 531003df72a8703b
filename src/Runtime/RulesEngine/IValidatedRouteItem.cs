namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using PritaNor.Blaise.Data.DataValues;

    /// <summary>
    /// Interface for ValidatedRouteItem.
    /// Container class of RouteItem (includes route status).
    /// </summary>
    public interface IValidatedRouteItem
    {
        /// <summary>
        /// Gets or sets item name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets route status.
        /// </summary>
        RouteStatus RouteStatus { get; }

        /// <summary>
        /// Access texts that are used in the modules, checks and info packets.
        /// </summary>
        IVariableTextCollection VariableTexts { get; }

        /// <summary>
        /// Gets whether or not a route item is allowed based on the item in the route item filter collection.
        /// </summary>
        bool? IsAllowed { get; }
    }
}
