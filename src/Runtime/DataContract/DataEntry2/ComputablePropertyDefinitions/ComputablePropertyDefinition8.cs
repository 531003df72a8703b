/*
 * Carries a control reference, a property name and a ConditionalPropertyValue8 as one serialized
 * contract that is readable through IComputablePropertyDefinition.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public class ComputablePropertyDefinition8 : IComputablePropertyDefinition
	{
		[DataMember]
		public string ControlID { get; set; }

		[DataMember]
		public string PropertyName { get; set; }

		[DataMember]
		public ConditionalPropertyValue8 PropertyValue { get; set; }

		/// <summary>
		/// Returns ConditionalPropertyValue8 through the common IPropertyValue interface; an unset
		/// member gives null.
		/// </summary>
		public IPropertyValue GetPropertyValue()
		{
			return this.PropertyValue;
		}
	}
}
