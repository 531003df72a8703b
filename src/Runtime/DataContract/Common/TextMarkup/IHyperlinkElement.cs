using System;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of the 'DataContract.Common.Actions'.'HyperlinkElement' element.
    /// </summary>
    public interface IHyperlinkElement : IHasGetBackground
    {
        /// <summary>
        /// Gets or sets the URI of the hyperlink.
        /// </summary>
        string Uri { get; set; }

        /// <summary>
        /// Gets or sets the text of the hyperlink.
        /// </summary>
        string Text { get; set; }
    }
}
