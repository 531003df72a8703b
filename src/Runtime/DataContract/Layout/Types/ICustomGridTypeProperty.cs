/*
 * Custom property with a read-write GridType Value, matching the GridType type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomGridTypeProperty :
                     ICustomProperty
    {
        GridType Value { get; set; }
    }
}
