using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;
namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Event args sent to processes of the ControlFactory
    /// </summary>
    public class ControlCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the definition the control was built from, passed in unchanged.
        /// </summary>
        private IBaseControl _definition;
        private Object _control;

        /// <summary>
        /// Only code inside this assembly raises the event, so handlers receive this object and
        /// cannot construct one.
        /// </summary>
        internal ControlCreatedEventArgs(IBaseControl definition, Object control)
        {
            _definition = definition;
            _control = control;
        }

        /// <summary>
        /// The control definition.
        /// </summary>
        public IBaseControl ControlDefinition
        {
            get { return _definition; }
        }

        /// <summary>
        /// The specific platform control that was created.
        /// </summary>
        public Object Control
        {
            // Typed as Object so the shared layer needs no reference to platform widget types;
            // callers cast it.
            get { return _control; }
        }
    }
}
