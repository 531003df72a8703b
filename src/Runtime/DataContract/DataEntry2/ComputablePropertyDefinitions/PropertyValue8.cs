/*
 * Abstract root of the contract set whose classes end in 8. A member declared as this type may
 * carry any listed subclass, whether constant or conditional, and readers decide what to do from
 * Kind.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

	/// <summary>
	/// A subclass missing from this list cannot be read or written through a PropertyValue8 member.
	/// New classes in this set belong here.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	[KnownType(typeof(FontPropertyValue8))]
	[KnownType(typeof(ConstantPropertyValue8))]
	[KnownType(typeof(VerticalAlignmentPropertyValue8))]
	[KnownType(typeof(UnitPropertyValue8))]
	[KnownType(typeof(VisibilityPropertyValue8))]
	[KnownType(typeof(ThicknessPropertyValue8))]
	[KnownType(typeof(ScrollBarsPropertyValue8))]
	[KnownType(typeof(LineStylePropertyValue8))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue8))]
	[KnownType(typeof(ConditionalPropertyValue8))]
	[KnownType(typeof(RichTextPropertyValue8))]
	[KnownType(typeof(ColorPropertyValue8))]
	[KnownType(typeof(BrushPropertyValue8))]
	public abstract class PropertyValue8 : IPropertyValue
	{
		#region IPropertyValue Members

		/// <summary>
		/// Each concrete subclass returns its own kind; it is derived from the class, never
		/// serialized.
		/// </summary>
		public abstract PropertyValueKind Kind { get; }

		#endregion
	}
}

#pragma warning restore 1591
