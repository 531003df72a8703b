/*
 * Holds one category record as a mutable object made of an integer code and two text values, with
 * no validation or derived state, so every value is returned exactly as it was assigned.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'Category' table.
    /// </summary>
    public class CategoryInfo
    {
        /// <summary>
        /// Stays 0 until assigned, because the constructor sets nothing, so a zero code looks the
        /// same as an unset one.
        /// </summary>
        private Int32 _code;
        /// <summary>
        /// Both text fields start as null, not as empty strings.
        /// </summary>
        private String _typeName;
        private String _content;

        #region Construction
        public CategoryInfo()
        {
        }
        #endregion
        #region Properties
        public Int32 Code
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
    } // End of CategoryInfo class.
} // End of PritaNor.Blaise.Meta.ModelInfo.DataLayer namespace.
