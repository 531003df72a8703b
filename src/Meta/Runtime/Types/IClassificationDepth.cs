using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// How deep a classification code has to go before it is accepted.
    /// </summary>
    public interface IClassificationDepth
    {
        /// <summary>
        /// Gets the kind of depth.
        /// </summary>
        /// <value>The kind of depth.</value>
        ClassificationDepthKind Kind { get; }
        /// <summary>
        /// Gets the minimum level of the depth (if 'Kind' is 'Minimal').
        /// </summary>
        /// <value>The minimum level.</value>
        int MinimumLevel { get; }
    }
}
