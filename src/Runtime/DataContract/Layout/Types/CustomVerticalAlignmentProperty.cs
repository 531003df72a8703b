/*
 * Custom property holding a serialized VerticalAlignment on CustomProperty2. It reports
 * VerticalAlignment, and a missing Value reads as Top rather than NotSet, since Top is zero.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomVerticalAlignmentProperty :
                 CustomProperty2,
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
