/*
 * Pairs a control, identified by ControlID, and a property name with a conditional value that the
 * serializer reads and writes as one contract.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public class ComputablePropertyDefinition : IComputablePropertyDefinition
	{
		[DataMember]
		public string ControlID { get; set; }

		[DataMember]
		public string PropertyName { get; set; }

		[DataMember]
		public ConditionalPropertyValue PropertyValue { get; set; }

		/// <summary>
		/// Returns the typed PropertyValue through IPropertyValue, so callers treat every
		/// definition type alike; when the member is unset, the result is null.
		/// </summary>
		public IPropertyValue GetPropertyValue()
		{
			return this.PropertyValue;
		}
	}
}
