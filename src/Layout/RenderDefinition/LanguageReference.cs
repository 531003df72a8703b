namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a named language.
    /// </summary>
    public class LanguageReference : ObjectReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Language, not Languages: only this singular kind has a case in Create.
            get
            {
                return ObjectKind.Language;
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the language.
        /// </summary>
        /// <value>The name of the language.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string LanguageName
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
            // The root copy carries nothing; the language name is copied only for a
            // LanguageReference target.
            base.CopyTo(target);

            LanguageReference reference = target as LanguageReference;
            if (reference != null)
            {
                reference.LanguageName = this.LanguageName;
            }
        }
    }
}
