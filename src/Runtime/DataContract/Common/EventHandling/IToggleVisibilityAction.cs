/*
 * Action contract, derived from IAction, that identifies a control by a root ID and a control ID.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IToggleVisibilityAction : IAction
    {
        string RootID { get; set; }
        string ControlID { get; set; }
    }
}
