/*
 * Custom property with a read-write Brush2 Value, matching the Brush type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomBrushProperty :
                     ICustomProperty
    {
        Brush2 Value { get; set; }
    }
}
