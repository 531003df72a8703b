using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a custom page (automatic answering via user's .Net code).
    /// </summary>
    /// <remarks>
    /// This class is the counterpart of the CustomPageInfo class:
    /// the CustomPageInfo includes the page for a specific language and
    /// the CustomMultiPageInfo includes all pages of a CustomPage element independent of the language.
    /// </remarks>
    public class CustomMultiPageInfo
    {
        /// <summary>
        /// Keyed by language name, ignoring case, so "English" and "ENGLISH" address the same page
        /// source.
        /// </summary>
        private Dictionary<string,byte[]> _contents;
        private string _layoutSetName;
        private string _pageName;

        #region Construction
        /// <summary>
        /// Initializes a new instance of the CustomMultiPageInfo class.
        /// </summary>
        public CustomMultiPageInfo()
        {
            _contents = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the name of the layout set to which this custom page belongs.
        /// </summary>
        /// <value>The name of the layout set.</value>
        public string LayoutSetName
        {
            get { return _layoutSetName; }
            set { _layoutSetName = value; }
        }
        /// <summary>
        /// Gets or sets the name of this custom page.
        /// </summary>
        /// <value>The name.</value>
        public string PageName
        {
            get { return _pageName; }
            set { _pageName = value; }
        }
        /// <summary>
        /// Gets the page contents (language name + page source).
        /// </summary>
        /// <value>The contents.</value>
        public Dictionary<string,byte[]> Contents
        {
            // There is no setter. Callers fill the dictionary in place, and that instance is
            // shared with anyone holding this object.
            get { return _contents; }
        }
        #endregion
    } // End of CustomMultiPageInfo class.
} // End of PritaNor.Blaise.Meta.ModelInfo.DataLayer namespace.
