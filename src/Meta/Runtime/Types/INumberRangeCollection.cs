namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface of a collection of number range
    /// </summary>
    public interface INumberRangeCollection : IRangeCollection<INumberRange, decimal>
    {
        /// <summary>
        /// Determines whether this instance is index range collection.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is index range collection; otherwise, <c>false</c>.
        /// </returns>
        bool IsIndexRangeCollection { get; }
    }
}
