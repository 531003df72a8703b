using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'LayoutSet' table.
    /// </summary>
    public class LayoutSetInfo
    {
        private string _name;
        private string _content;
        /// <summary>
        /// Stored as text, exactly as assigned.
        /// </summary>
        private string _condition;

        /// <summary>
        /// Initializes a new instance of the LayoutSetInfo class.
        /// </summary>
        public LayoutSetInfo()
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
        /// <summary>
        /// Gets or sets the condition.
        /// </summary>
        /// <value>The condition.</value>
        public string Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }
    }
    
    internal class LayoutSetInfoCollection : List<LayoutSetInfo>
    { }
}
