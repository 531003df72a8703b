namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to an active field.
    /// </summary>
    public class ActiveFieldReference : BaseFieldReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Clone relies on this value matching the case in ObjectReference.Create that builds
            // this type; the two must stay in step.
            get
            {
                return ObjectKind.ActiveField;
            }
        }
    }
}
