/*
 * Holds one element's page content in a single language, identified by an integer Id and a
 * language name, as a plain mutable record.
 */
using System;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents the complete content of an element (field).
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// 0 until set. LanguageName and Content start as null.
        /// </summary>
        private Int32 _id;
        /// <summary>
        /// The setter stores the given array reference without copying it.
        /// </summary>
        private Byte[] _content;
        private String _languageName;

        #region Construction
        public PageInfo()
        {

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

        public String LanguageName
        {
            get
            {
                return _languageName;
            }

            set
            {
                _languageName = value;
            }
        }

        public Byte[] Content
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
    }
}
