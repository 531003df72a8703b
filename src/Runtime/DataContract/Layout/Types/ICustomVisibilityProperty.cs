/*
 * Custom property with a read-write Visibility Value, matching the Visibility tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomVisibilityProperty :
                     ICustomProperty
    {
        Visibility Value { get; set; }
    }
}
