/*
 * Wraps a fixed HorizontalAlignment as a constant property value for the contract set rooted at
 * PropertyValue4, which lists it as a known type.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
	public class HorizontalAlignmentPropertyValue4 : ConstantPropertyValue4, IHorizontalAlignmentPropertyValue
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
