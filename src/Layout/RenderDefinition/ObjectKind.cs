namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines the kind of an object reference in a render definition.
    /// </summary>
    public enum ObjectKind
    {
        /// <summary>
        /// Values follow declaration order; reordering changes the numbers of every member after
        /// the move.
        /// </summary>
        InterviewState,
        ActiveField,
        Field,
        Category,
        /// <summary>
        /// Error, InvolvedField, Languages and Parallels have no case in ObjectReference.Create,
        /// which returns null for them.
        /// </summary>
        Error,
        Group,
        InvolvedField,
        Languages,
        Parallels,
        SpecialAnswer,
        Language,
        Parallel,
        Section,
        FieldProperty,
        FieldPropertyCategory
    }
}
