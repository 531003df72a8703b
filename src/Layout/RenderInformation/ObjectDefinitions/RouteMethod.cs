namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public enum RouteMethod
    {
        /// <summary>
        /// This is how a field appears in the route.
        /// </summary>
        Ask,
        Classify,
        Lookup,
        Show
    }
}
