/*
 * Mixin contract that exposes a CatiFieldDataCollection of update field data.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasUpdateFieldData
    {
        CatiFieldDataCollection UpdateFieldData { get; set; }
    }
}
