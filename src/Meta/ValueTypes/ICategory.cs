namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Provides a code and a name.
    /// </summary>
    public interface ICategory
    {
        /// <summary>
        /// Gets or sets the Code.
        /// </summary>
        int Code { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        string Name { get; set; }
    }
}
