/*
 * Void-response action that stores and returns an ICatiSpecification through a setter and getter
 * pair.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface ISetCatiSpecificationAction : IVoidResponseAction
    {
        void SetSpecification(ICatiSpecification catiSpecification);

        ICatiSpecification GetSpecification();
    }
}
