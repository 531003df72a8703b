/*
 * Management action tagged by an ActionResponseActionKind, read through the get-only Kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface IActionResponseAction : ICatiManagementAction
    {
        ActionResponseActionKind Kind { get; }
    }
}
