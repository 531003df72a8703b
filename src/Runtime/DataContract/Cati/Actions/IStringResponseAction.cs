/*
 * Management action tagged by StringResponseActionKind, whose only member is GetTimeZones.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    public interface IStringResponseAction : ICatiManagementAction
    {
        StringResponseActionKind Kind { get; }
    }
}
