/*
 * Management action tagged by QueryResponseActionKind, one of six select query kinds.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface IQueryResponseAction : ICatiManagementAction
    {
        QueryResponseActionKind Kind { get; }
    }
}
