using System;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Names the dialog a control asks its activity to show.
    /// </summary>
    public class DialogEventArgs : EventArgs
    {
        public DialogEventArgs(int dialogId)
        {
            DialogId = dialogId;
        }

        public int DialogId { get; private set; }
    }
}
