using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    /// <summary>
    /// Any CATI response: each carries the result of its action.
    /// </summary>
    public interface ICatiResponse : IHasGetResult
    {
    }
}
