/*
 * Wraps a fixed HorizontalAlignment as a constant property value for the contract set rooted at
 * PropertyValue201603, which lists it among its known types.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class HorizontalAlignmentPropertyValue201603 : ConstantPropertyValue201603, IHorizontalAlignmentPropertyValue
    {
        #region DataContract properties

        /// <summary>
        /// Serialized as Value; if the data omits it, the default alignment remains.
        /// </summary>
        [DataMember]
        public HorizontalAlignment Value { get; set; }

        #endregion
    }
}

#pragma warning restore 1591
