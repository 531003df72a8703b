using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Expressions 
{
    /// <summary>
    /// Expression for an enumeration range collection
    /// </summary>
    public interface IEnumRangeCollectionExpression : IRangeCollectionExpression
    {
        /// <summary>
        /// Specific method to get the ranges, so you don't have to cast the result of getEnumRanges().
        /// </summary>
        IEnumRangeCollection Ranges { get; }
    }
}
