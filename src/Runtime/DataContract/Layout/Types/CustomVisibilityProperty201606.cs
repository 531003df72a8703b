/*
 * CustomProperty201606 visibility property. It shares ICustomVisibilityProperty and the Visibility
 * type tag with the CustomProperty2 form, and it defaults to Visible.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomVisibilityProperty201606 :
                 CustomProperty201606,
                 ICustomVisibilityProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.Visibility;
		}

        [DataMember]
        public Visibility Value { get; set; }
    }
}
