/*
 * Custom property with a read-write ScrollBarVisibility Value, matching the ScrollBarVisibility
 * tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomScrollBarVisibilityProperty :
                     ICustomProperty
    {
        ScrollBarVisibility Value { get; set; }
    }
}
