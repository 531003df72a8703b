/*
 * Custom property carrying a ScrollBarVisibility on CustomProperty2. Its type tag is
 * ScrollBarVisibility, which lets callers cast through ICustomScrollBarVisibilityProperty, and a
 * missing Value reads as None.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomScrollBarVisibilityProperty :
                 CustomProperty2,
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
