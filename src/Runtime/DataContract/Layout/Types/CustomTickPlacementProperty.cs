/*
 * Custom property holding a serialized TickPlacement on CustomProperty2. Its type tag is
 * TickPlacement, and a missing Value reads as TopLeft, the enum's zero member.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomTickPlacementProperty :
                 CustomProperty2,
                 ICustomTickPlacementProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.TickPlacement;
		}

        [DataMember]
        public TickPlacement Value { get; set; }   
    }
}
