namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Represents a data binding for the purpose of linking a Blaise data model to a user interface.
    /// </summary>
    public class DataBinding : Binding
    {
        /// <summary>
        /// Holds the bound object; any ObjectReference subtype listed in its XmlInclude attributes
        /// can be serialized here.
        /// </summary>
        private ObjectReference _objectReference;

        /// <summary>
        /// Gets an <see cref="ObjectReference"/> object for this instance.
        /// </summary>
        /// <value>The object reference.</value>
        public ObjectReference ObjectReference
        {
            get
            {
                return _objectReference;
            }
            set
            {
                _objectReference = value;
            }
        }
    }
}
