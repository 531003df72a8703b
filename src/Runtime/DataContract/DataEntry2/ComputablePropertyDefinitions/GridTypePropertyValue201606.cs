/*
 * Wraps a fixed GridType as a constant property value. It derives from the stylable constant base
 * rather than directly from ConstantPropertyValue201606.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class GridTypePropertyValue201606 : StylableConstantPropertyValue201606, IGridTypePropertyValue
    {
        #region DataContract properties

        /// <summary>
        /// Serialized as Value; if the element is missing, the default GridType remains.
        /// </summary>
        [DataMember]
        public GridType Value { get; set; }

        #endregion
    }
}

#pragma warning restore 1591
