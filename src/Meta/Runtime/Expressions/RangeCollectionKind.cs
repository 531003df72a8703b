namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Represents the Kinds of RangeCollections.
    /// </summary>
    public enum RangeCollectionKind
    {
       /// <summary>
       /// A collection of values on an enumeration field
       /// </summary>
       Enumeration,

       /// <summary>
       /// A collection of int values of a number field
       /// </summary>
       Integer,

       /// <summary>
       /// A collection of real values of a number field
       /// </summary>
       Real,

       /// <summary>
       /// A collection of values of a string field
       /// </summary>
       String
    }
}
