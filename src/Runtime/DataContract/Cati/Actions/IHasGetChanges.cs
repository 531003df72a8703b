/*
 * Mixin contract with one method, GetChanges, which returns a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface IHasGetChanges
    {
        string GetChanges();
    }
}
