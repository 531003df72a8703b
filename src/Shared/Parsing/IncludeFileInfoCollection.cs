/*
 * A list of include file entries with a lookup by file name.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class IncludeFileInfoCollection : List<IIncludeFileInfo>, IIncludeFileInfoCollection
    {
        public IncludeFileInfoCollection() : base() { }

        #region IIncludeFileInfoCollection Members

        /// <summary>
        /// Matches against FileName, not OriginalName, with an ordinal case-insensitive comparison.
        /// Returns the first matching position, or -1.
        /// </summary>
        public int IndexOf(string filename)
        {
            for (int i = 0; i < this.Count; i++)
                if (StringComparer.OrdinalIgnoreCase.Equals(filename, this[i].FileName))
                    return i;
            return -1;
        }

        #endregion
    }
}
