using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using System;
using System.Linq;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Helper to derive text element ids from control ids.
    /// </summary>
    public class ControlCollectionHelper
    {
        internal static String RemoveNonAlphaNumericPart(string id)
        {
            if (!String.IsNullOrEmpty(id))
            {
                var chars = id.ToCharArray();
                int nPos;
                // Walks back from the end past digits and underscores; nPos ends as the length of
                // the kept prefix.
                for (nPos = chars.Length; nPos >= 1 && (Char.IsDigit(chars[nPos - 1]) || chars[nPos - 1] == '_'); nPos--) ;
                // An id made only of digits and underscores leaves nothing, so empty is returned.
                if (nPos > 0)
                    return id.Substring(0, nPos);
            }
            return String.Empty;
        }

        internal static String RemoveLetterPart(string id)
        {
            // A single-character id always yields empty.
            if (!String.IsNullOrEmpty(id) && id.Length > 1)
            {
                var chars = id.ToCharArray();
                int nPos;
                // Walks back past trailing letters only.
                for (nPos = chars.Length; nPos >= 1 && Char.IsLetter(chars[nPos - 1]); nPos--) ;
                if (nPos > 0)
                    return id.Substring(0, nPos);
            }
            return String.Empty;
        }

        /// <summary>
        /// Extracts the parent text element id from an id.
        /// </summary>
        /// <param name="id">
        /// The id to inspect.
        /// </param>
        /// <returns>
        /// the applicable parent textelement id.
        /// </returns>
        /// <remarks>
        /// Removes any trailing digits and underscores, then any trailing letters.
        /// </remarks>
        public static String GetParentTextElementId(string id)
        {
            // For example "Age2b_1" becomes "Age2b", then "Age2". "Q12_3" becomes "Q", then empty,
            // because "Q" is a single character.
            return RemoveLetterPart(RemoveNonAlphaNumericPart(id));
        }
    }
}
