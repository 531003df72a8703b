namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines interface of an Integer type
    /// </summary>
    public interface IIntegerType : INumberType, IHasSpecialAnswerSettingDefinitions
    {
        /// <summary>
        /// Determines whether to this instance is-index-type.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is-index-type; otherwise, <c>false</c>.
        /// </returns>
        bool IsIndexType { get; }
    }
}
