/*
 * Abstract root of one contract set of property values. A member declared as this type can hold
 * any listed subclass, and readers branch on Kind to decide whether to use a stored constant or
 * evaluate a condition.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

	/// <summary>
	/// The serializer can only build a listed subclass from a PropertyValue-typed member. An
	/// unlisted subclass is rejected on read or write.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	[KnownType(typeof(ScrollBarsPropertyValue))]
	[KnownType(typeof(ThicknessPropertyValue))]
	[KnownType(typeof(BrushPropertyValue))]
	[KnownType(typeof(LineStylePropertyValue))]
	[KnownType(typeof(VisibilityPropertyValue))]
	[KnownType(typeof(VerticalAlignmentPropertyValue))]
	[KnownType(typeof(ConstantPropertyValue))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue))]
	[KnownType(typeof(ConditionalPropertyValue))]
	[KnownType(typeof(ColorPropertyValue))]
	[KnownType(typeof(RichTextPropertyValue))]
	[KnownType(typeof(UnitPropertyValue))]
	public abstract class PropertyValue : IPropertyValue
	{
		#region IPropertyValue Members

		/// <summary>
		/// Each concrete subclass supplies this. It is not a data member, so it always reflects the
		/// runtime class.
		/// </summary>
		public abstract PropertyValueKind Kind { get; }

		#endregion
	}
}

#pragma warning restore 1591
