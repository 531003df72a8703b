/*
 * CustomProperty201606 vertical alignment property that shares ICustomVerticalAlignmentProperty
 * with the CustomProperty2 form. An absent Value deserializes as Top (0), not as NotSet (4).
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomVerticalAlignmentProperty201606 :
                 CustomProperty201606,
                 ICustomVerticalAlignmentProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.VerticalAlignment;
		}

        [DataMember]
        public VerticalAlignment Value { get; set; }
    }
}
