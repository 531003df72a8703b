/*
 * Mixin contract that exposes a read-write BusyDials integer.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasBusyDials
    {
        int BusyDials { get; set; }
    }
}
