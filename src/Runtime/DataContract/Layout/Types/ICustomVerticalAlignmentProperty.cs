/*
 * Custom property with a read-write VerticalAlignment Value, matching the VerticalAlignment tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomVerticalAlignmentProperty :
                     ICustomProperty
    {
        VerticalAlignment Value { get; set; }
    }
}
