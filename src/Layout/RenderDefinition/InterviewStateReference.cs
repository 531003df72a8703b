namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to an interview state.
    /// </summary>
    public class InterviewStateReference : ObjectReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public override ObjectKind ObjectKind
        {
            // Carries no properties, so a clone of it only needs the right type from Create.
            get
            {
                return ObjectKind.InterviewState;
            }
        }
    }
}
