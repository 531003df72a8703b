namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface for a Minimum number range.
    /// </summary>
    public interface IMinValueNumberRange : INumberRange
    {
        /// <summary>
        /// The lowest value of the range; a range of this kind gives only a lower bound.
        /// </summary>
        decimal MinValue    { get; }
    }
}
