namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a group.
    /// </summary>
    public class GroupReference : ObjectReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Must match the Group case in Create so clones come back as GroupReference.
            get
            {
                return ObjectKind.Group;
            }
        }

        private string _groupName;

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string GroupName
        {
            // Serialized as an XML attribute; a null name is simply omitted from the output.
            get
            {
                return _groupName;
            }
            set
            {
                this._groupName = value;
            }
        }

        /// <summary>
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public override void CopyTo(ObjectReference target)
        {
            // Base copy first, then the group name; the cast fails for any other kind.
            base.CopyTo(target);

            var reference = target as GroupReference;
            if (reference != null)
            {
                // Strings are immutable, so sharing the reference leaves the clone independent.
                reference.GroupName = this.GroupName;
            }
        }
    }
}
