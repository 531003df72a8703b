namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface to support indication of whether a text blob is simple
    /// or has rich text constructs.
    /// </summary>
    public interface IHasIsSimpleText
    {
        /// <summary>
        /// Gets or sets a value indicating whether the text is simple.
        /// </summary>
        bool IsSimpleText { get; set; }
    }
}
