namespace PritaNor.Blaise.Meta.Runtime.Types
{
    #region enum ClassificationItemDataType
    /// <summary>
    /// Represents all the kinds of DataTypes for classificationitems.
    /// </summary>
    public enum ClassificationItemDataType
    {
        /// <summary>
        /// Represents the kind of digit ...
        /// </summary>
        Digit,
        /// <summary>
        /// Represents the kind of letter ...
        /// </summary>
        Letter,
        /// <summary>
        /// Represents the kind of digit or letter ...
        /// </summary>
        DigitOrLetter
    }
    #endregion
}
