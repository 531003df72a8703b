using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface for a Minimum String range.
    /// </summary>
    public interface IMinValueStringRange : IStringRange
    {
        /// <summary>
        /// The lowest value of the range; strings are compared, not numbers.
        /// </summary>
        string MinValue { get; }
    }
}
