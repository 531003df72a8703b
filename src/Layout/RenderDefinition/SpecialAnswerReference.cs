namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a special answer.
    /// </summary>
    public class SpecialAnswerReference : ObjectReference, IHasFieldName
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Create maps this kind back to SpecialAnswerReference, which Clone relies on.
            get
            {
                return ObjectKind.SpecialAnswer;
            }
        }

        #region IHasFieldName Members

        /// <summary>
        /// Field whose special answer is referenced; it lets this class be handled through
        /// IHasFieldName.
        /// </summary>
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

        private string _specialAnswer;

        /// <summary>
        /// Written as an XML attribute beside FieldName.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string SpecialAnswer
        {
            get
            {
                return _specialAnswer;
            }
            set
            {
                this._specialAnswer = value;
            }
        }

        /// <summary>
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public override void CopyTo(ObjectReference target)
        {
            // Both the field name and the special answer are copied, so a clone points at the same
            // answer of the same field.
            base.CopyTo(target);

            var reference = target as SpecialAnswerReference;
            if (reference != null)
            {
                reference.FieldName = this.FieldName;
                reference.SpecialAnswer = this.SpecialAnswer;
            }
        }
    }
}
