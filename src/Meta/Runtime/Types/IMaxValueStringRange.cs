using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface for a Maximum String range.
    /// </summary>
    public interface IMaxValueStringRange : IStringRange
    {
        /// <summary>
        /// The highest value of the range; strings are compared, not numbers.
        /// </summary>
        string MaxValue { get; }
    }
}
