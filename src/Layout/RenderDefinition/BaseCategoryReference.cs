namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Shared base for category references; the field name and integer code are both copied on
    /// clone and written as XML attributes.
    /// </summary>
    public abstract class BaseCategoryReference : ObjectReference, IHasFieldName
    {
        #region IHasFieldName Members

        private string _fieldName;

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                this._fieldName = value;
            }
        }

        #endregion

        private int _code;

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [System.Xml.Serialization.XmlAttribute]
        public int Code
        {
            get
            {
                return _code;
            }
            set
            {
                this._code = value;
            }
        }

        /// <summary>
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public override void CopyTo(ObjectReference target)
        {
            // Base copy runs first so each level adds only its own properties on top.
            base.CopyTo(target);

            // A target of another type is left untouched rather than rejected, so copying across
            // unrelated kinds silently does nothing.
            var reference = target as BaseCategoryReference;
            if (reference != null)
            {
                reference.FieldName = this.FieldName;
                reference.Code = this.Code;
            }
        }
    }
}
