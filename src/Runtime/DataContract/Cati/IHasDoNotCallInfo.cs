/*
 * Mixin contract holding two integers, DoNotCallBefore and DoNotCallAfter.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasDoNotCallInfo
    {
        int DoNotCallBefore { get; set; }

        int DoNotCallAfter { get; set; }
    }
}
