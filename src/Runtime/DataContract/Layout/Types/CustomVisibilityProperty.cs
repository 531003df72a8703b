/*
 * Custom property holding a serialized Visibility on CustomProperty2. It reports Visibility as its
 * type, and a missing Value reads as Visible.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomVisibilityProperty :
                 CustomProperty2,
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
