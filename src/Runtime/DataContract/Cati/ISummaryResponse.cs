/*
 * Response that offers either one summary collection or a set of named collections, along with the
 * result.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

    public interface ISummaryResponse : ICatiResponse, IHasGetResult
    {
        ISummaryInfoCollection GetSummary();

        ISummaryInfoCollectionDictionary GetSummaryDictionary();
    }
}
