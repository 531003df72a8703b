/*
 * Wraps a fixed LineStyle as a constant property value for the contract set rooted at
 * PropertyValue201511, which lists it among its known types.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class LineStylePropertyValue201511 : ConstantPropertyValue201511, ILineStylePropertyValue
    {
        #region DataContract properties

        /// <summary>
        /// Serialized as Value; if the data omits it, the default style remains.
        /// </summary>
        [DataMember]
        public LineStyle Value { get; set; }

        #endregion
    }
}

#pragma warning restore 1591
