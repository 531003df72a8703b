/*
 * Orientation custom property for the CustomProperty201606 family. It reports Orientation as its
 * type, and an absent Value deserializes as Horizontal, the enum's zero member.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomOrientationProperty201606 :
                 CustomProperty201606,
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
