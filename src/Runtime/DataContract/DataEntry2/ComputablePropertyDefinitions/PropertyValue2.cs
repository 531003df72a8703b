/*
 * Abstract root of the contract set whose classes end in 2. Members declared as this type hold a
 * constant or conditional subclass, and consumers read Kind to tell them apart.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

	/// <summary>
	/// The listed types are the ones the serializer accepts in place of PropertyValue2. Adding a
	/// new subclass to this set means adding it here.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
	[KnownType(typeof(ConditionalPropertyValue2))]
	[KnownType(typeof(ConstantPropertyValue2))]
	[KnownType(typeof(BrushPropertyValue2))]
	[KnownType(typeof(RichTextPropertyValue2))]
	[KnownType(typeof(ColorPropertyValue2))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue2))]
	[KnownType(typeof(LineStylePropertyValue2))]
	[KnownType(typeof(ScrollBarsPropertyValue2))]
	[KnownType(typeof(ThicknessPropertyValue2))]
	[KnownType(typeof(UnitPropertyValue2))]
	[KnownType(typeof(VerticalAlignmentPropertyValue2))]
	[KnownType(typeof(VisibilityPropertyValue2))]
	public abstract class PropertyValue2 : IPropertyValue
	{
		#region IPropertyValue Members

		/// <summary>
		/// Implemented by each concrete subclass; computed rather than serialized.
		/// </summary>
		public abstract PropertyValueKind Kind { get; }

		#endregion
	}
}

#pragma warning restore 1591
