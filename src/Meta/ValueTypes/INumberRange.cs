namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    ///     Provides access to the range values.
    /// </summary>
    public interface INumberRange
    {
        /// <summary>
        ///     Gets the upper bound value of the range.
        /// </summary>
        IRangeLimit MaxValue { get; }

        /// <summary>
        ///     Gets the lower bound value of the range.
        /// </summary>
        IRangeLimit MinValue { get; }
    }
}
