/*
 * Shared primary key getter, reused by the add-daybatch-record and set-form-status actions.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface IHasGetPrimaryKeyValue
    {
        string GetPrimaryKeyValue();
    }
}
