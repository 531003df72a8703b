/*
 * Abstract base for the constant property values in this contract family. It fixes Kind to
 * Constant, so a consumer can tell a stored value from an expression or conditional value without
 * testing the runtime type. Its known-type list lets the serializer build the concrete value
 * classes wherever a member is declared as this base.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	/// <summary>
	/// A concrete value class must be listed here before a member typed as
	/// ConstantPropertyValue201606 can deserialize into it. Without that, the serializer rejects
	/// the unexpected type.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	[KnownType(typeof(IntegerPropertyValue201606))]
	[KnownType(typeof(DoublePropertyValue201606))]
	[KnownType(typeof(BooleanPropertyValue201606))]
	[KnownType(typeof(VisibilityPropertyValue201606))]
	[KnownType(typeof(VerticalAlignmentPropertyValue201606))]
	[KnownType(typeof(CornerRadiusPropertyValue201606))]
	[KnownType(typeof(ThicknessPropertyValue201606))]
	[KnownType(typeof(UnitPropertyValue201606))]
	[KnownType(typeof(RichTextPropertyValue201606))]
	[KnownType(typeof(ColorPropertyValue201606))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue201606))]
	[KnownType(typeof(BrushPropertyValue201606))]
	[KnownType(typeof(LineStylePropertyValue201606))]
	[KnownType(typeof(ScrollBarsPropertyValue201606))]
	public abstract class ConstantPropertyValue201606 : PropertyValue201606, IConstantPropertyValue
	{
		#region IConstantPropertyValue Members

		/// <summary>
		/// Not a data member: the result comes from the class itself and is never written to or
		/// read from the serialized data.
		/// </summary>
		public override PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues.PropertyValueKind Kind
		{
			get { return PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues.PropertyValueKind.Constant; }
		}

		#endregion
	}
}

#pragma warning restore 1591
