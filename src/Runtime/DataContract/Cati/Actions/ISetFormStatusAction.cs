/*
 * Void-response action that carries a primary key value and a new status code string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ISetFormStatusAction : IVoidResponseAction, IHasGetPrimaryKeyValue
    {
        string GetNewStatusCode();
    }
}
