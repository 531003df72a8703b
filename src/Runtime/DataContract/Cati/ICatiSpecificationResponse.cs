/*
 * Response that returns an ICatiSpecification together with the result from IHasGetResult.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

    public interface ICatiSpecificationResponse : ICatiResponse, IHasGetResult
    {
        ICatiSpecification GetSpecification();
    }
}
