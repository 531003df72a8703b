/*
 * Mutable record for one node of a classification tree. ParentCode is normalised so that an empty
 * value becomes null, which marks a root. ClassificationItemComparer expects a child's Code to
 * start with its ParentCode and cuts it at that length.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'ClassificationItem' table.
    /// </summary>
    public class ClassificationItemInfo
    {
        private String _code;
        private String _parentCode;
        private String _typeName;
        private String _content;

        #region Construction

        public ClassificationItemInfo()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// For a child node, this must be at least ParentCode.Length + 1 characters long. The
        /// comparer calls Substring from that position, which throws ArgumentOutOfRangeException
        /// for a shorter code.
        /// </summary>
        public String Code
        {
            get
            {
                return _code;
            }

            set
            {
                _code = value;
            }
        }

        public String ParentCode
        {
            get
            {
                return _parentCode;
            }

            set
            {
                // Null and empty are both stored as null, so a single null check tells whether the
                // node is a root.
                if (string.IsNullOrEmpty(value))
                {
                    _parentCode = null; // Root node
                }
                else
                {
                    _parentCode = value;
                }
            }
        }

        public String TypeName
        {
            get
            {
                return _typeName;
            }

            set
            {
                _typeName = value;
            }
        }

        public String Content
        {
            get
            {
                return _content;
            }

            set
            {
                _content = value;
            }
        }

        #endregion
    } // End of ClassificationItemInfo class.
} // End of PritaNor.Blaise.Meta.ModelInfo.DataLayer namespace.
