/*
 * Wraps one fixed int as a constant property value. Kind comes from the constant base chain.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;
	
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class IntegerPropertyValue201606 : StylableConstantPropertyValue201606, IIntegerPropertyValue
	{
		#region DataContract properties

		/// <summary>
		/// If the element is missing when deserializing, the value stays 0.
		/// </summary>
		[DataMember]
		public int Value { get; set; }

		#endregion
	}
}

#pragma warning restore 1591
