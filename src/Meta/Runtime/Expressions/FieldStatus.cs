namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Status of a field
    /// </summary>
    public enum FieldStatus
    {
        /// <summary>
        /// Indicates that the field does not have an answerereer.
        /// </summary>
        Empty,

        /// <summary>
        /// Indicates that the field has a special answererf.
        /// </summary>
        SpecialAnswer,

        /// <summary>
        /// Indicates that the field has a response answerer.
        /// </summary>
        Response
    }
}
