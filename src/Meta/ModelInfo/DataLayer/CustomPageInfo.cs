/*
 * Holds one custom page in a single language: its raw bytes plus the layout set, page name and
 * language name that identify it. Nothing is validated.
 */
using System;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents the complete content of a page.
    /// </summary>
    public class CustomPageInfo
    {
        /// <summary>
        /// The getter and setter pass the same array reference, so changes to that array after
        /// assignment show through this object.
        /// </summary>
        private Byte[] _content;
        private String _layoutSetName;
        private String _pageName;
        /// <summary>
        /// Names the language version that Content belongs to, alongside LayoutSetName and
        /// PageName.
        /// </summary>
        private String _languageName;

        #region Construction
        public CustomPageInfo()
        {
        }
        #endregion
        #region Properties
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

        public String LayoutSetName
        {
            get
            {
                return _layoutSetName;
            }

            set
            {
                _layoutSetName = value;
            }
        }

        public String PageName
        {
            get
            {
                return _pageName;
            }

            set
            {
                _pageName = value;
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
        #endregion
    }
}
