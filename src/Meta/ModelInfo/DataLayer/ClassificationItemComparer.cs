/*
 * Orders classification items by the integer that follows the parent code inside each item's own
 * code. Siblings therefore sort by number and not as text, so "9" comes before "10".
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    internal class ClassificationItemComparer : IComparer<ClassificationItemInfo>
    {
        public static ClassificationItemComparer Instance = new ClassificationItemComparer();

        /// <summary>
        /// Cuts ParentCode plus one separator character off Code. For example, Code "12.3" with
        /// ParentCode "12" gives "3". A null item or a non-numeric remainder yields -1.
        /// </summary>
        private static int GetLocalCode(ClassificationItemInfo x)
        {
            if (x != null)
            {
                string localCodeText = x.Code;
                if (!string.IsNullOrEmpty(x.ParentCode))
                {
                    localCodeText = x.Code.Substring(x.ParentCode.Length + 1);
                }
                int localCode = -1;
                if (int.TryParse(localCodeText, out localCode))
                {
                    return localCode;
                }
            }
            return -1;
        }

        public int Compare(ClassificationItemInfo x, ClassificationItemInfo y)
        {
            // The sign of the difference gives the order. Two unparsable items compare equal and
            // sort before codes 0 and up.
            return GetLocalCode(x)-GetLocalCode(y);
        }
    }
}
