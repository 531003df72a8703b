/*
 * Custom property with a read-write LineStyle Value, matching the LineStyle type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomLineStyleProperty :
                     ICustomProperty
    {
        LineStyle Value { get; set; }
    }
}
