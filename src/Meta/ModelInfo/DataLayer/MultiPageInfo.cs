using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    // The MultiPageInfo class is the counterpart of the PageInfo class:
    // the PageInfo includes the page for a specific language and
    // the MultiPageInfo includes all pages of an element independent of the language.

    /// <summary>
    /// Represents the complete content of an element (field).
    /// </summary>
    public class MultiPageInfo
    {
        private Int32 _id;
        private Dictionary<string, byte[]> _contents;

        #region Construction
        public MultiPageInfo()
        {
            // Keyed by language name, ignoring case. The dictionary has no setter and is filled in
            // place.
            _contents = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        }
        #endregion
        #region Properties
        public Int32 Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public Dictionary<string, byte[]> Contents
        {
            get
            {
                return _contents;
            }
        }
        #endregion
    }
}
