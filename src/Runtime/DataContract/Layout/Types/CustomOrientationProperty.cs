/*
 * Custom property holding a serialized Orientation on the CustomProperty2 base. Its twin on
 * CustomProperty201606 shares ICustomOrientationProperty, so callers can handle either one through
 * that interface.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomOrientationProperty :
                 CustomProperty2,
                 ICustomOrientationProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.Orientation;
		}

        [DataMember]
        public Orientation Value { get; set; }   
    }
}
