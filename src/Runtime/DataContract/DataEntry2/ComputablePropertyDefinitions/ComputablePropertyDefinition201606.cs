/*
 * Binds a ControlID and PropertyName to a plain PropertyValue201606, not a conditional one, and
 * exposes it through IComputablePropertyDefinition for shared readers.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class ComputablePropertyDefinition201606 : IComputablePropertyDefinition
	{
		[DataMember]
		public string ControlID { get; set; }

		[DataMember]
		public string PropertyName { get; set; }

		[DataMember]
		public PropertyValue201606 PropertyValue { get; set; }

		/// <summary>
		/// Returns the PropertyValue201606 as IPropertyValue; when the member is unset, the caller
		/// gets null.
		/// </summary>
		public IPropertyValue GetPropertyValue()
		{
			return this.PropertyValue;
		}
	}
}
