namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// All kinds of expression types
    /// </summary>
    public enum ExpressionStructure
    {
        /// <summary>
        /// Numbered from 0 in declaration order, so reordering the members changes their values.
        /// </summary>
        FieldStatus = 0,

        /// <summary>
        /// Used for both sets and single ranges.
        /// </summary>
        RangeCollection,

        SpecialAnswer,

        /// <summary>
        /// Reported by every typed constant expression.
        /// </summary>
        ValueConstant,

        AppliedFunction,

        /// <summary>
        /// Name expression
        /// </summary>
        Name
    }
}
