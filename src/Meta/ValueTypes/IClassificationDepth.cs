namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Represents classification depth information.
    /// </summary>
    public interface IClassificationDepth
    {
        /// <summary>
        /// Gets the kind of depth restriction.
        /// </summary>
        ClassificationDepthKind Kind { get; set; }

        /// <summary>
        /// Gets the required classification depth.
        /// </summary>
        int Value { get; set; }
    }
}
