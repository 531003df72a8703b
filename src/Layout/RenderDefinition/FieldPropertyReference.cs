namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a field property.
    /// </summary>
    public class FieldPropertyReference : ObjectReference, IHasFieldPropertyName, IHasFieldName
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Clone relies on Create mapping this kind back to FieldPropertyReference.
            get
            {
                return ObjectKind.FieldProperty;
            }
        }
        
        private string _fieldName;

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                _fieldName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the field property.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string FieldPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public override void CopyTo(ObjectReference target)
        {
            // Calls the empty root copy, kept so the chain stays in order if the root ever gains
            // state.
            base.CopyTo(target);

            // Field and property names are copied together; a target of another type receives
            // neither.
            var reference = target as FieldPropertyReference;
            if (reference != null)
            {
                reference.FieldName = FieldName;
                reference.FieldPropertyName = FieldPropertyName;
            }
        }
    }
}
