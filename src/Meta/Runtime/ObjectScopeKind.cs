namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Kinds of scope in which objects are declared.
    /// </summary>
    public enum ObjectScopeKind
    {
        /// <summary>
        /// The scope of a whole datamodel.
        /// </summary>
        Datamodel,

        Block,
        // VALUE_DESCRIPTION: for blocks like groups, externals, etc
        
        Procedure,
        //Block scope that is defined explicitly for a Procedure statement

        Group,

        /// <summary>
        /// The scope of a check.
        /// </summary>
        Check,

        /// <summary>
        /// Setup file
        /// </summary>
        Setup
    }
}
