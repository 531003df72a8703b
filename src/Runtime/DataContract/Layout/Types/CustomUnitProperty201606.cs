/*
 * CustomProperty201606 form of the Unit custom property, reporting the same Unit type tag and
 * interface as the CustomProperty2 form.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomUnitProperty201606 :
                 CustomProperty201606,
                 ICustomUnitProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.Unit;
		}

        [DataMember]
        public Unit Value { get; set; }
    }
}
