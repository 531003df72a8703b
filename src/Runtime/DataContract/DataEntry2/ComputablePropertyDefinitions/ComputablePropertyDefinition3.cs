/*
 * Serializable definition naming a control and one of its properties, with the value held as a
 * ConditionalPropertyValue3 under this type's contract namespace.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
	public class ComputablePropertyDefinition3 : IComputablePropertyDefinition
	{
		[DataMember]
		public string ControlID { get; set; }

		[DataMember]
		public string PropertyName { get; set; }

		[DataMember]
		public ConditionalPropertyValue3 PropertyValue { get; set; }

		/// <summary>
		/// Exposes the ConditionalPropertyValue3 through IPropertyValue so interface-based callers
		/// need not know this type; an unset member yields null.
		/// </summary>
		public IPropertyValue GetPropertyValue()
		{
			return this.PropertyValue;
		}
	}
}
