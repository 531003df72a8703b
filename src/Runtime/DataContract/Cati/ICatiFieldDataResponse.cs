/*
 * Response whose payload is an ICatiFieldDataCollection, alongside the result from IHasGetResult.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

    public interface ICatiFieldDataResponse : ICatiResponse, IHasGetResult
    {
        ICatiFieldDataCollection GetFieldData();
    }
}
