/*
 * Custom property with a read-write Orientation Value, matching the Orientation type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomOrientationProperty :
                     ICustomProperty
    {
        Orientation Value { get; set; }
    }
}
