/*
 * Custom property holding a serialized Unit on CustomProperty2. It reports Unit as its type, so
 * callers can cast through ICustomUnitProperty.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomUnitProperty :
                 CustomProperty2,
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
