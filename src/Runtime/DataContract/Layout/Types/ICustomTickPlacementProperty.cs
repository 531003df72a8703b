/*
 * Custom property with a read-write TickPlacement Value, matching the TickPlacement tag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomTickPlacementProperty :
                     ICustomProperty
    {
        TickPlacement Value { get; set; }
    }
}
