namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a field.
    /// </summary>
    public class FieldReference : BaseFieldReference, IHasFieldName
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Create maps this kind back to FieldReference, so a clone keeps the field name.
            get
            {
                return ObjectKind.Field;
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
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public override void CopyTo(ObjectReference target)
        {
            // The root copy adds nothing; the field name is the only state of this class.
            base.CopyTo(target);

            // ActiveFieldReference shares the same base but has no FieldName, so it falls outside
            // this cast.
            var reference = target as FieldReference;
            if (reference != null)
            {
                reference.FieldName = FieldName;
            }
        }
    }
}
