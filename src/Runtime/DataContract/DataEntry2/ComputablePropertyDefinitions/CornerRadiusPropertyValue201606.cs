/*
 * Wraps one fixed CornerRadius as a constant property value. Kind comes from the constant base
 * chain.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class CornerRadiusPropertyValue201606 : StylableConstantPropertyValue201606, ICornerRadiusPropertyValue
	{
		#region DataContract properties

		/// <summary>
		/// Serialized under the name Value. If the element is missing from the data, the property
		/// keeps its default.
		/// </summary>
		[DataMember]
		public CornerRadius Value { get; set; }

		#endregion

	}
}

#pragma warning restore 1591
