namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a field property category.
    /// </summary>
    public class FieldPropertyCategoryReference : BaseCategoryReference, IHasFieldPropertyName
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Clone creates a FieldPropertyCategoryReference through Create for this kind, so the
            // property copy below is reached.
            get
            {
                return ObjectKind.FieldPropertyCategory;
            }
        }

        #region IHasFieldPropertyName Members

        /// <summary>
        /// Gets or sets the name of the field property.
        /// </summary>
        /// <value>The name of the field property.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string FieldPropertyName
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public override void CopyTo(ObjectReference target)
        {
            // The base copy brings over FieldName and Code before the property name is added.
            base.CopyTo(target);

            // Only a target of this exact type receives the property name; other category
            // references keep just the base values.
            var reference = target as FieldPropertyCategoryReference;
            if (reference != null)
            {
                reference.FieldPropertyName = this.FieldPropertyName;
            }
        }
    }
}
