/*
 * Management action tagged by CatiSpecificationActionKind, whose only member is
 * GetCatiSpecification.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface ICatiSpecificationResponseAction : ICatiManagementAction
    {
        CatiSpecificationActionKind Kind { get; }
    }
}
