/*
 * Contract for controls that carry a dialog id and request dialog start.
 */
namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public interface IDialog
    {
        int DialogId { get; }
        event System.EventHandler<DialogEventArgs> OnStartDialog;
    }
}
