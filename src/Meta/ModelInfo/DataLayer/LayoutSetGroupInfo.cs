using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'LayoutSetGroup' table.
    /// </summary>
    public class LayoutSetGroupInfo
    {
        private string _name;

        /// <summary>
        /// Initializes a new instance of the LayoutSetGroupInfo class.
        /// </summary>
        public LayoutSetGroupInfo()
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
        public string Content { get; set; }
    }
    
    internal class LayoutSetGroupInfoCollection : List<LayoutSetGroupInfo>
    { }
}
