namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface of a number range.
    /// </summary>
    public interface INumberRange : IRange<decimal>
    {
        /// <summary>
        /// Whether the range can serve as an array index range.
        /// </summary>
        bool IsIndexRange { get; }
    }
}
