namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Indicates the use of a parameter in a datamodel (i.e. Import/Export/Transit)
    /// </summary>
    public enum ParameterUsage
    {
        /// <summary>
        /// The values are powers of two, so usages can be tested as bits.
        /// </summary>
        Import = 1,

        Export = 2,

        /// <summary>
        /// Transit is a separate bit of its own, not the combination of Import and Export.
        /// </summary>
        Transit = 4
    }
}
