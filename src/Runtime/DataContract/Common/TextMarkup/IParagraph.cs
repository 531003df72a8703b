using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the 'DataContract.Common.TextMarkup'.'Paragraph2' element.
    /// </summary>
    /// <remarks>
    /// Required because inherits 'IRichTextElement' with getter for 'Kind'.
    /// </remarks>
    public interface IParagraph : IRichTextElement, IHasGetAlignment
    {
        /// <summary>
        /// Gets or sets the output indentation level for this paragraph.
        /// </summary>
        int IndentLevel { get; set; }

        /// <summary>
        /// Returns the number of tabs of tab elements children.
        /// </summary>
        int TabCount { get; }

        /// <summary>
        /// Gets an enumeration of text runs in this paragraph.
        /// </summary>
        /// <returns>Runs.</returns>
        IEnumerable<IRun> GetRuns();
    }
}
