namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Represents the base class of any binding in a <see cref="RenderDefinition"/>.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(DataBinding))]
    [System.Xml.Serialization.XmlInclude(typeof(EventBinding))]
    public abstract class Binding
    {
        /// <summary>
        /// Serves as the dictionary key when the binding is added to a BindingCollection, so it
        /// must be set before adding.
        /// </summary>
        private string _sourceObjectName;

        /// <summary>
        /// Gets or sets the name of the source object.
        /// </summary>
        /// <value>The name of the source object.</value>
        public string SourceObjectName
        {
            get
            {
                return _sourceObjectName;
            }
            set
            {
                this._sourceObjectName = value;
            }
        }
    }
}
