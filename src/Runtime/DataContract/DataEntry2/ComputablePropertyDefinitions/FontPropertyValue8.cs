/*
 * Wraps a fixed FontInfo as a constant property value for the contract set rooted at
 * PropertyValue8, whose known-type list includes this class.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class FontPropertyValue8 : ConstantPropertyValue8, IFontPropertyValue
    {
        #region DataContract properties

        /// <summary>
        /// Serialized as Value; it keeps its default when the element is missing.
        /// </summary>
        [DataMember]
        public FontInfo Value { get; set; }

        #endregion
    }
}

#pragma warning restore 1591
