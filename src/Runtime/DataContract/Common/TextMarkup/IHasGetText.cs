namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface to get the text of blocks.
    /// </summary>
    public interface IHasGetText
    {
        /// <summary>
        /// Returns a IRichText.
        /// </summary>
        /// <returns>A IRichText.</returns>
        IRichText GetText();
    }
}
