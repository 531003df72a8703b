/*
 * Abstract root of the contract set whose classes end in 201603. A member typed as this base may
 * carry any listed constant or conditional subclass, and consumers branch on Kind.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;
    
    /// <summary>
    /// The serializer resolves only these subclasses for members typed as PropertyValue201603. A
    /// class missing from this list cannot appear there on read or write.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    [KnownType(typeof(VerticalAlignmentPropertyValue201603))]
    [KnownType(typeof(FontPropertyValue201603))]
    [KnownType(typeof(VisibilityPropertyValue201603))]
    [KnownType(typeof(UnitPropertyValue201603))]
    [KnownType(typeof(ScrollBarsPropertyValue201603))]
    [KnownType(typeof(LineStylePropertyValue201603))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue201603))]
    [KnownType(typeof(ColorPropertyValue201603))]
    [KnownType(typeof(RichTextPropertyValue201603))]
    [KnownType(typeof(BrushPropertyValue201603))]
    [KnownType(typeof(ConstantPropertyValue201603))]
    [KnownType(typeof(ConditionalPropertyValue201603))]
    [KnownType(typeof(ThicknessPropertyValue201603))]
    public abstract class PropertyValue201603 : IPropertyValue
    {
        #region IPropertyValue Members

        /// <summary>
        /// Each concrete subclass returns its own kind; it is computed, not serialized.
        /// </summary>
        public abstract PropertyValueKind Kind { get; }

        #endregion
    }
}

#pragma warning restore 1591
