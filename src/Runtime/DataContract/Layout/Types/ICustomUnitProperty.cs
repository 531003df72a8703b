/*
 * Custom property with a read-write Unit Value, matching the Unit type tag.
 */
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomUnitProperty :
                     ICustomProperty
    {
        Unit Value { get; set; }
    }
}
