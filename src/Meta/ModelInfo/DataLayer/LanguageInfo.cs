using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'Language' table.
    /// </summary>
    public class LanguageInfo
    {
        private string _name;
        private string _content;

        /// <summary>
        /// Initializes a new instance of the LanguageInfo class.
        /// </summary>
        public LanguageInfo()
        {
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }
    
    /// <summary>
    /// A plain list that accepts duplicate and null entries.
    /// </summary>
    internal class LanguageInfoCollection : List<LanguageInfo>
    { }
}
