namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Collection of enumeration ranges
    /// </summary>
    public interface IEnumRangeCollection : IRangeCollection<IEnumRange, int>
    {
        /// <summary>
        /// Returns the ranges as an array of the enumeration values they contain.
        /// </summary>
        int[] ToSet();
    }
}
