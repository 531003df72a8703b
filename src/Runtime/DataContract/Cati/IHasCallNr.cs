/*
 * Mixin contract that exposes a read-write CallNr integer.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasCallNr
    {
        int CallNr { get; set; }
    }
}
