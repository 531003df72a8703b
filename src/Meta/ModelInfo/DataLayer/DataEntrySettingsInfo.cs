using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'DataEntrySettings' table.
    /// </summary>
    public class DataEntrySettingsInfo
    {
        private string _name;
        private string _content;

        /// <summary>
        /// Initializes a new instance of the DataEntrySettingsInfo class.
        /// </summary>
        public DataEntrySettingsInfo()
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
    /// A plain list with no uniqueness check, so the same name can appear more than once.
    /// </summary>
    internal class DataEntrySettingsInfoCollection : List<DataEntrySettingsInfo>
    { }
}
