/*
 * Action contract, derived from IAction, that carries the name of a check as a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISuppressSignalAction : IAction
    {
        string CheckName { get; set; }
    }
}
