/*
 * Abstract root of the contract set whose classes end in 201511. Fields typed as this base may
 * hold any listed subclass, from fixed fonts and alignments to conditional values. Consumers
 * select handling through Kind.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

    /// <summary>
    /// Without an entry here, the serializer fails when it meets that subclass in a member declared
    /// as PropertyValue201511. New subclasses of this set therefore need a line in this list.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    [KnownType(typeof(ColorPropertyValue201511))]
    [KnownType(typeof(ConditionalPropertyValue201511))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue201511))]
    [KnownType(typeof(RichTextPropertyValue201511))]
    [KnownType(typeof(FontPropertyValue201511))]
    [KnownType(typeof(ConstantPropertyValue201511))]
    [KnownType(typeof(VerticalAlignmentPropertyValue201511))]
    [KnownType(typeof(LineStylePropertyValue201511))]
    [KnownType(typeof(ScrollBarsPropertyValue201511))]
    [KnownType(typeof(UnitPropertyValue201511))]
    [KnownType(typeof(ThicknessPropertyValue201511))]
    [KnownType(typeof(BrushPropertyValue201511))]
    [KnownType(typeof(VisibilityPropertyValue201511))]
	public abstract class PropertyValue201511 : IPropertyValue
    {
        #region IPropertyValue Members

        /// <summary>
        /// Each concrete subclass returns its own kind; nothing about it is stored in the
        /// serialized form.
        /// </summary>
        public abstract PropertyValueKind Kind { get; }

        #endregion
    }
}

#pragma warning restore 1591
