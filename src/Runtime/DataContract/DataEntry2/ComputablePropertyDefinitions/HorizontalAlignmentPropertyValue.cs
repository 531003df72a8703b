/*
 * Wraps a fixed HorizontalAlignment as a constant property value for the contract set rooted at
 * PropertyValue, which lists it as a known type.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public class HorizontalAlignmentPropertyValue : ConstantPropertyValue, IHorizontalAlignmentPropertyValue
	{
		#region DataContract properties

		/// <summary>
		/// Serialized as Value; a missing element leaves the default alignment.
		/// </summary>
		[DataMember]
		public HorizontalAlignment Value { get; set; }

		#endregion
	}
}

#pragma warning restore 1591
