/*
 * Mixin contract that exposes a read-write DesiredKeyValue string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface IHasDesiredKeyValue
    {
        string DesiredKeyValue { get; set; }
    }
}
