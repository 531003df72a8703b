namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a named section.
    /// </summary>
    public class SectionReference : ObjectReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Must match the Section case in Create so Clone builds a SectionReference.
            get
            {
                return ObjectKind.Section;
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the section.
        /// </summary>
        /// <value>The name of the section.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string SectionName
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
            // Base copy first, then the section name; other target types are skipped.
            base.CopyTo(target);

            SectionReference reference = target as SectionReference;
            if (reference != null)
            {
                reference.SectionName = this.SectionName;
            }
        }
    }
}
