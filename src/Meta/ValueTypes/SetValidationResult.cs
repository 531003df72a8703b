namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    ///     Represents the result of validating a group of values
    ///     for a blaise set type.
    /// </summary>
    public enum SetValidationResult
    {
        /// <summary>
        ///     Indicates that the provided values were correct.
        /// </summary>
        Correct = 0x0001,

        /// <summary>
        ///     Indicates that a provided value was invalid for the set type.
        /// </summary>
        InvalidValue = 0x0002,

        /// <summary>
        ///     Indicates that a value was provided more than once.
        /// </summary>
        DuplicateValue = 0x0004,

        /// <summary>
        ///     Indicates that too many values were provided.
        /// </summary>
        TooManyValues = 0x0008
    }
}
