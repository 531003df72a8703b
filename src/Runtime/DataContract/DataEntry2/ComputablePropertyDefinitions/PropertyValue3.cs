/*
 * Abstract root of the contract set whose classes end in 3. Members of this type hold a listed
 * constant or conditional subclass, and callers switch on Kind.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;
	
	/// <summary>
	/// Only the listed subclasses can be read or written through a member declared as
	/// PropertyValue3. Extending the set means adding the new class here.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
	[KnownType(typeof(VisibilityPropertyValue3))]
	[KnownType(typeof(ConditionalPropertyValue3))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue3))]
	[KnownType(typeof(LineStylePropertyValue3))]
	[KnownType(typeof(BrushPropertyValue3))]
	[KnownType(typeof(ScrollBarsPropertyValue3))]
	[KnownType(typeof(ThicknessPropertyValue3))]
	[KnownType(typeof(UnitPropertyValue3))]
	[KnownType(typeof(VerticalAlignmentPropertyValue3))]
	[KnownType(typeof(ConstantPropertyValue3))]
	[KnownType(typeof(ColorPropertyValue3))]
	[KnownType(typeof(RichTextPropertyValue3))]
	public abstract class PropertyValue3 : IPropertyValue
	{
		#region IPropertyValue Members

		/// <summary>
		/// Each concrete subclass returns its own kind; it is computed from the class, not stored.
		/// </summary>
		public abstract PropertyValueKind Kind { get; }

		#endregion
	}
}

#pragma warning restore 1591
