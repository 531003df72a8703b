using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// This interface describes the properties of a Number gathering type in the BKP metadatabase
    /// </summary>
    public interface INumberType : IValueType<decimal>, IHasSpecialAnswerSettingDefinitions
    {
        /// <summary>
        /// The ranges a value must fall in; they can set narrower limits than MinValue and
        /// MaxValue.
        /// </summary>
        INumberRangeCollection  Ranges      { get; }
        /// <summary>
        /// The greatest number of characters of a value; null means no length is set.
        /// </summary>
        int?                    MaxLength   { get; }
        /// <summary>
        /// The lowest allowed value, or null when no lower limit is set.
        /// </summary>
        decimal?                MinValue    { get; }
        /// <summary>
        /// The highest allowed value, or null when no upper limit is set.
        /// </summary>
        decimal?                MaxValue    { get; }

        /// <summary>
        /// Gets the maximum length of the number to keep in mind for determining the 
        /// keylength.
        /// </summary>
        /// <value>The length of the key.</value>
        int KeyLength { get; }

        /// <summary>
        /// Gets the maximum length.
        /// </summary>
        /// <returns>Maximum length of the number </returns>
        int GetMaxLength();
    }
}
