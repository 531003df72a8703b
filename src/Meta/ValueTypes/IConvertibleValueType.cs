namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Has validation and text to value and value to text
    /// conversion capabilities.
    /// </summary>
    public interface IConvertibleValueType
    {
        /// <summary>
        /// Checks whether the provided string is a valid value or not.
        /// </summary>
        /// <param name="value">
        /// The string value that needs to be validated.
        /// </param>
        /// <returns>
        /// Returns <see langword="true"/> when the provided value can be
        /// processed; otherwise, returns <see langword="false"/>.
        /// </returns>
        bool IsValid (string value);
    }

    /// <summary>
    /// Has validation, value validation, text conversion and conversion 
    /// string to value type methods.
    /// </summary>
    public interface IConvertibleValueType<T> : IValueType<T>, IConvertibleValueType
    {
        /// <summary>
        /// Converts the string value to a value of the type.
        /// </summary>
        /// <param name="value">
        /// The string value that needs to be converted.
        /// </param>
        /// <returns>
        /// Returns the value converted from the string value.
        /// </returns>
        T TextToValue (string value);

        /// <summary>
        /// Converts the type value to a string.
        /// </summary>
        /// <param name="value">
        /// The value that needs to be converted.
        /// </param>
        /// <returns>
        /// Returns the converted string that represents the value.
        /// </returns>
        string ValueToText (T value);
    }
}
