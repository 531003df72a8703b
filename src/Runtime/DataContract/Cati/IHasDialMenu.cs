/*
 * Mixin contract that exposes a read-write DialMenu value.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasDialMenu
    {
        DialMenu DialMenu { get; set; }
    }
}
