namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Shared.Collections;

    /// <summary>
    /// Represents a collection of Special answer names
    /// </summary>
    public interface ISpecialAnswerCollection : IStringCollection
    {
        /// <summary>
        /// Whether the named special answer is allowed.
        /// </summary>
        bool IsAllowed(string specialAnswer);
    }
}
