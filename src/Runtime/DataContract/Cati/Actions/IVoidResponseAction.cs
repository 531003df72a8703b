/*
 * Management action tagged by VoidResponseActionKind, extended by the daybatch, form status,
 * specification and dialed number actions.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface IVoidResponseAction : ICatiManagementAction
    {
        VoidResponseActionKind Kind { get; }
    }
}
