/*
 * Mixin contract that exposes a read-write DialNr integer.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasDialNr
    {
        int DialNr { get; set; }
    }
}
