/*
 * Void-response action for one dial: the instrument and key strings, call, dial and busy-dial
 * integers, and the dialed number; its InstrumentId is a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ISetDialedNumberAction : IVoidResponseAction
    {
        string InstrumentId { get; set; }

        string PrimaryKeyValue { get; set; }

        int CallNumber { get; set; }

        int DialNumber { get; set; }

        int BusyDials { get; set; }

        string DialedNumber { get; set; }
    }
}
