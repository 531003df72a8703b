/*
 * String custom property with no particular kind. It reports Unspecified and inherits Value and
 * the String type from CustomStringProperty.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomUnspecifiedProperty : CustomStringProperty
    {
    	public override CustomPropertyKind2 GetCustomPropertyKind()
		{
			return CustomPropertyKind2.Unspecified;
		}     
    }
}
