/*
 * Custom property with a read-write int Value, matching the Int type tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomIntProperty : 
                     ICustomProperty
    {
        int Value { get; set; }
    }
}
