/*
 * Custom property with a read-write Color Value, matching the Color type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomColorProperty :
                     ICustomProperty
    {
        Color Value { get; set; }
    }
}
