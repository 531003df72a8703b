namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a named parallel.
    /// </summary>
    public class ParallelReference : ObjectReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Must match the Parallel case in Create; Parallels has no class and would clone to
            // null.
            get
            {
                return ObjectKind.Parallel;
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the parallel.
        /// </summary>
        /// <value>The name of the parallel.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string ParallelName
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
            // The base copy adds nothing; only the parallel name is carried across.
            base.CopyTo(target);

            ParallelReference reference = target as ParallelReference;
            if (reference != null)
            {
                reference.ParallelName = this.ParallelName;
            }
        }
    }
}
