namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Provides access to the main properties of value types.
    /// </summary>
    public interface IValueType<T>
    {
        #region Methods

        /// <summary>
        /// Checks whether the provided value is valid for the type.
        /// </summary>
        /// <param name="value">
        /// The value that needs to be checked.
        /// </param>
        /// <returns>
        /// Returns <see langword="true"/> when the provided value is valid
        /// for the type; otherwise returns <see langword="false"/>.
        /// </returns>
        bool IsValid (T value);

        #endregion Methods
    }
}
