/*
 * Custom property holding a serialized LineStyle. It reports LineStyle as its type, and a Value
 * missing from the data reads as Solid, the zero member.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomLineStyleProperty201606 :
                 CustomProperty201606,
                 ICustomLineStyleProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.LineStyle;
		}

        [DataMember]
        public LineStyle Value { get; set; }
    }
}
