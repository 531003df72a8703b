namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// A type interface for real based types.
    /// </summary>
    public interface IRealType : INumberType
    {
        /// <summary>
        /// Gets or sets the number of decimals behind the point in the real.
        /// </summary>
        int? Decimals { get; set; }
    }
}
