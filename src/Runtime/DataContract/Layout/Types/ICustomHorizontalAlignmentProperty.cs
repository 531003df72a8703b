/*
 * Custom property with a read-write HorizontalAlignment Value, matching the HorizontalAlignment
 * tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomHorizontalAlignmentProperty :
                     ICustomProperty
    {
        HorizontalAlignment Value { get; set; }
    }
}
