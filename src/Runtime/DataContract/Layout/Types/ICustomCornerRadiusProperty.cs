/*
 * Custom property with a read-write CornerRadius Value, matching the CornerRadius type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomCornerRadiusProperty :
                     ICustomProperty
    {
        CornerRadius Value { get; set; }
    }
}
