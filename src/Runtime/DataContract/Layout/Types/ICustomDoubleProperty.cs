/*
 * Custom property with a read-write double Value, matching the Double type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomDoubleProperty :
                     ICustomProperty
    {
        double Value { get; set; }
    }
}
