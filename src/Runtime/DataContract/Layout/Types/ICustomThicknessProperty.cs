/*
 * Custom property with a read-write Thickness Value, matching the Thickness type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomThicknessProperty :
                     ICustomProperty
    {
        Thickness Value { get; set; }
    }
}
