namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Is this a route member: route, classify, lookup or show.
    /// Is this a field reference.  
    /// </summary>
    public enum FieldOrigin
    {
        /// <summary>
        /// This records whether the field is a route member or a field reference.
        /// </summary>
        Route, Reference,
    }
}
