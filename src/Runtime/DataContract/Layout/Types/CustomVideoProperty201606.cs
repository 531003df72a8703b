/*
 * CustomProperty201606 string property of kind Video, known to CustomStringProperty201606 through
 * its KnownType list.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomVideoProperty201606 : CustomStringProperty201606
    {
    	public override CustomPropertyKind2 GetCustomPropertyKind()
		{
			return CustomPropertyKind2.Video;
		}
    }
}
