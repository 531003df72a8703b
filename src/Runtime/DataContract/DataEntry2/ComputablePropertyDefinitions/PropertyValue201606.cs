/*
 * Abstract root of the PropertyValue201606 contract set. It groups constant values, conditional
 * values and expression-based values under one serializable base. Consumers read Kind to decide
 * between using a stored constant and evaluating an expression or condition.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

	/// <summary>
	/// These are the subclasses the serializer accepts where PropertyValue201606 is declared.
	/// ConstantPropertyValue201606 carries its own further list for members declared as that type.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	[KnownType(typeof(UnitPropertyValue201606))]
	[KnownType(typeof(VerticalAlignmentPropertyValue201606))]
	[KnownType(typeof(VisibilityPropertyValue201606))]
	[KnownType(typeof(ExpressionPropertyValue2016))]
	[KnownType(typeof(ThicknessPropertyValue201606))]
	[KnownType(typeof(BooleanPropertyValue201606))]
	[KnownType(typeof(DoublePropertyValue201606))]
	[KnownType(typeof(FontPropertyValue201606))]
	[KnownType(typeof(ScrollBarsPropertyValue201606))]
	[KnownType(typeof(ConstantPropertyValue201606))]
	[KnownType(typeof(HorizontalAlignmentPropertyValue201606))]
	[KnownType(typeof(ColorPropertyValue201606))]
	[KnownType(typeof(RichTextPropertyValue201606))]
	[KnownType(typeof(BrushPropertyValue201606))]
	[KnownType(typeof(ConditionalPropertyValue201606))]
	[KnownType(typeof(LineStylePropertyValue201606))]
	[KnownType(typeof(IntegerPropertyValue201606))]
	public abstract class PropertyValue201606 : IPropertyValue
	{
		#region IPropertyValue Members

		/// <summary>
		/// Implemented per subclass, for example Constant or Expression; it is derived from the
		/// class and not stored.
		/// </summary>
		public abstract PropertyValueKind Kind { get; }

		#endregion
	}
}

#pragma warning restore 1591
