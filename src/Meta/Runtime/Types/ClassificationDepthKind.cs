namespace PritaNor.Blaise.Meta.Runtime.Types
{
    #region enum ClassificationDepthType
    /// <summary>
    /// Represents all the kinds of types of depth.
    /// </summary>
    public enum ClassificationDepthKind
    {
        /// <summary>
        /// Represents the 'any' way of depth nessesarity.
        /// </summary>
        Any = 1,
        /// <summary>
        /// Represents the 'minimum' way of depth nessesarity.
        /// </summary>
        Minimum = 2,
        /// <summary>
        /// Represents the 'complete' way of depth nessesarity.
        /// </summary>
        Complete = 4
    }
    #endregion
}
