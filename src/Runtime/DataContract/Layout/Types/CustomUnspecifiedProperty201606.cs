/*
 * CustomProperty201606 string property of kind Unspecified. It is listed as a known type of
 * CustomStringProperty201606, so it deserializes there.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomUnspecifiedProperty201606 : CustomStringProperty201606
    {
    	public override CustomPropertyKind2 GetCustomPropertyKind()
		{
			return CustomPropertyKind2.Unspecified;
		}
    }
}
