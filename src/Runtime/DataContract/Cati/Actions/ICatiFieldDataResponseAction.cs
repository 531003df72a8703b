/*
 * Management action tagged by CatiFieldDataResponseActionKind, whose one value has two names.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface ICatiFieldDataResponseAction : ICatiManagementAction
    {
        CatiFieldDataResponseActionKind Kind { get; }
    }
}
