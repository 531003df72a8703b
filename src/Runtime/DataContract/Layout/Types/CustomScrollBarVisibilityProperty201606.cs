/*
 * CustomProperty201606 counterpart of the scroll bar visibility property, in its own contract
 * namespace. It reports ScrollBarVisibility, and an absent Value deserializes as None (0).
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomScrollBarVisibilityProperty201606 :
                 CustomProperty201606,
                 ICustomScrollBarVisibilityProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.ScrollBarVisibility;
		}

        [DataMember]
        public ScrollBarVisibility Value { get; set; }
    }
}
