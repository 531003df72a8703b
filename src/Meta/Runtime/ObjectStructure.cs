namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Enumeration of object structures
    /// </summary>
    public enum ObjectStructure
    {
        /// <summary>
        /// Numbered from 0 in declaration order, so inserting a member shifts the values of all
        /// members after it.
        /// </summary>
        Field = 0,

        Check,

        Local,

        Parameter,

        External,

        Group,

        File,

        DataModel,

        FieldProperty,

        FunctionResult,

        /// <summary>
        /// The last member. New members should be appended after it so existing values stay the
        /// same.
        /// </summary>
        Constant,

        // The data record (Data.DataStructure) evaluates a quantifier name as it does a field
        Quantifier
    }
}
