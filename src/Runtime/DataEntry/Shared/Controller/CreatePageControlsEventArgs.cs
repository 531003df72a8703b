using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;
namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Event args sent to processes of the ControlFactory
    /// </summary>
    public class CreatePageControlsEventArgs : EventArgs
    {
        private IBaseControl _pageControl;
        private ControlAction _controlAction;

        /// <summary>
        /// The action is given by the caller rather than fixed by which constructor is used, unlike
        /// ControlEventArgs.
        /// </summary>
        internal CreatePageControlsEventArgs(IBaseControl pageControl, ControlAction controlAction)
        {
            _pageControl = pageControl;
            _controlAction = controlAction;
        }

        /// <summary>
        /// The page control.
        /// </summary>
        public IBaseControl PageControl
        {
            get { return _pageControl; }
        }

        /// <summary>
        /// The ControlAction of the event.
        /// </summary>
        /// <remarks>
        /// Normally the ControlAction will initially be set to Create but the process may chose
        /// update an existing control when an existing control is available.
        /// </remarks>
        public ControlAction ControlAction
        {
            get { return _controlAction; }
            // Only this assembly may change the action; handlers read it to know whether to build
            // or reuse page controls.
            internal set { _controlAction = value; }
        }

        /// <summary>
        /// Indicates that a specific process handled the creation event.
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
