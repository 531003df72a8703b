namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Indicates that a kind of field has the <c>GetSpecialAnswerSettings</c> operation.
    /// </summary>
    public interface IHasGetSpecialAnswerSettings
    {
        /// <summary>
        /// Returns the list of special answers for the field in the specified mode.
        /// </summary>
        /// <param name="mode">Not null and not empty.</param>
        /// <returns>The list of special answers for the field in the specified mode. Not null.</returns>
        ISpecialAnswerCollection GetSpecialAnswerSettings(string mode);
    }
}
