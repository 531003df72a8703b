namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    #region enum RouteMethod
    /// <summary>
    /// Represents the possible route methods of a field.
    /// </summary>
    /// <remarks>
    /// Note that the values are reflected on the FieldRoutable2.RouteMethod property,
    /// using the EnabledRouteMethod-enum-values (1,2,4,8)!
    /// </remarks>
    public enum RouteMethod
    {
        /// <summary>
        /// Ask the field
        /// </summary>
        Ask = 1,

        /// <summary>
        /// Show the field
        /// </summary>
        Show = 2,

        /// <summary>
        /// Keep the field
        /// </summary>
        Keep = 4,

        /// <summary>
        /// Classify the field
        /// </summary>
        Classify = 8,

        /// <summary>
        /// Perform a Lookup on the field
        /// </summary>
        Lookup = 16,

        // Methods the data record (Data.DataStructure) applies besides the statement ones above
        Must = 32,

        Mandatory = 64,

        Design = 128,

        Execute = 256,

        FillCalculatedField = 512,

        FillSomething = 1024
    }
    #endregion
}
