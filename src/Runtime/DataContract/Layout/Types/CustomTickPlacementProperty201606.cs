/*
 * CustomProperty201606 tick placement property. It reports TickPlacement, shares
 * ICustomTickPlacementProperty with its CustomProperty2 twin, and an absent Value reads as
 * TopLeft.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomTickPlacementProperty201606 :
                 CustomProperty201606,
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
