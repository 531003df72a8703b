namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface for a Maximum number range.
    /// </summary>
    public interface IMaxValueNumberRange : INumberRange
    {
        /// <summary>
        /// The highest value of the range; a range of this kind gives only an upper bound.
        /// </summary>
        decimal MaxValue    { get; }
    }
}
