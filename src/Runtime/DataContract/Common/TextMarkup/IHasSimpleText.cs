using System;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface to support simple strings of text, in contrast to a String that has rich text constructs.
    /// </summary>
    /// <remarks>
    /// Required when simple text should be offered as rich text.
    /// </remarks>
    public interface IHasSimpleText
    {
        /// <summary>
        /// Gets or sets the text of the element. 
        /// </summary>
        /// <remarks>
        /// The setter will only set simple text.
        /// </remarks>
        string SimpleText { get; set; }
    }
}
