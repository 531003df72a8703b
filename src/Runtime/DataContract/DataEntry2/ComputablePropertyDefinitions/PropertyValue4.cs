/*
 * Abstract root of the contract set whose classes end in 4, together with FontPropertyValue. A
 * member typed as this base holds one listed subclass, and Kind tells consumers how to treat it.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

	/// <summary>
	/// The serializer resolves only the listed subclasses for PropertyValue4 members.
	/// FontPropertyValue belongs here even though its name has no suffix.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
	[KnownType(typeof(ConditionalPropertyValue4))]
	[KnownType(typeof(FontPropertyValue))]
	[KnownType(typeof(VisibilityPropertyValue4))]
	[KnownType(typeof(VerticalAlignmentPropertyValue4))]
	[KnownType(typeof(UnitPropertyValue4))]
	[KnownType(typeof(ThicknessPropertyValue4))]
	[KnownType(typeof(ScrollBarsPropertyValue4))]
	[KnownType(typeof(LineStylePropertyValue4))]
	[KnownType(typeof(ColorPropertyValue4))]
	[KnownType(typeof(RichTextPropertyValue4))]
	[KnownType(typeof(BrushPropertyValue4))]
	[KnownType(typeof(ConstantPropertyValue4))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue4))]
	public abstract class PropertyValue4 : IPropertyValue
	{
		#region IPropertyValue Members

		/// <summary>
		/// Each concrete subclass returns its own kind; nothing about it is written to the data.
		/// </summary>
		public abstract PropertyValueKind Kind { get; }

		#endregion
	}
}

#pragma warning restore 1591
