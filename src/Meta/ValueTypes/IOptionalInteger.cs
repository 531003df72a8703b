namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Represents an optional integer. This integer
    /// is either a number or a special value.
    /// </summary>
    public interface IOptionalInteger
    {
        /// <summary>
        /// Gets the kind of the optional integer.
        /// </summary>
        OptionalIntegerKind Kind { get; set; }

        /// <summary>
        /// Gets the integer value of the object. This property 
        /// is valid only on objects of kind <see cref="OptionalIntegerKind.Number"/>.
        /// </summary>
        int Value { get; set; }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="IOptionalInteger"/> object
        /// has been assigned a valid value.
        /// </summary>
        bool HasValue { get; }
    }
}
