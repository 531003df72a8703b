/*
 * Holds an expression instead of a fixed value. It reports Kind as Expression, so consumers
 * evaluate Expression rather than read a stored result.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class ExpressionPropertyValue2016 : PropertyValue201606, IExpressionPropertyValue
	{
		#region IExpressionPropertyValue Members

		/// <summary>
		/// The one serialized member here; it stays null when the data has no Expression element.
		/// </summary>
		[DataMember]
		public Expression201606 Expression { get; set; }

		/// <summary>
		/// Derived from the class rather than the data, so it can never disagree with the runtime
		/// type.
		/// </summary>
		public override PropertyValueKind Kind
		{
			get { return PropertyValueKind.Expression; }
		}

		#endregion
	}
}

#pragma warning restore 1591
