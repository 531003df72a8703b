namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Provides access to the limit values of a <see cref="NumberRange"/>.<see cref="NumberRangeValue"/>.
    /// </summary>
    public interface IRangeLimit
    {
        /// <summary>
        ///     the value of the  limit.
        /// </summary>
        decimal Value { get; set; }
        /// <summary>
        /// Gets or sets whether the limit is a number or an infinity; Value gives the bound only
        /// for Number.
        /// </summary>
        RangeLimitKind Kind { get; set; }
    }
}
