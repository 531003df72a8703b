/*
 * Mixin contract for a read-write Actor string, implemented by VoidResponseAction201606.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface IHasActor
    {
        string Actor { get; set; }
    }
}
