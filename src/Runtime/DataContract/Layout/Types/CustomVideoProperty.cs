/*
 * String custom property of kind Video, whose Value string and String type come from
 * CustomStringProperty.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomVideoProperty : CustomStringProperty
    {
    	public override CustomPropertyKind2 GetCustomPropertyKind()
		{
			return CustomPropertyKind2.Video;
		}     
    }
}
