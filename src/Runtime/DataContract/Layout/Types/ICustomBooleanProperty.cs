/*
 * Custom property with a read-write bool Value, matching the Boolean CustomPropertyType member.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomBooleanProperty :
                     ICustomProperty
    {
        bool Value { get; set; }
    }
}
