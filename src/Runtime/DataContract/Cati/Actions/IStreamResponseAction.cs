/*
 * Management action tagged by StreamResponseActionKind, which selects the daybatch table or the
 * events table.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface IStreamResponseAction : ICatiManagementAction
    {
        StreamResponseActionKind Kind { get; }
    }
}
