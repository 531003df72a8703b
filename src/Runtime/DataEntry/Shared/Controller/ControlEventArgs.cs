using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Event args sent to processes of the ControlFactory
    /// </summary>
    /// <typeparam name="C">
    /// A type definition for the control definition.
    /// </typeparam>
    public abstract class ControlEventArgs<C> : EventArgs
    {
        private IHasGridLinesDefined _parentGrid;
        private Object _control;
        private C _definition;
        private ControlAction _controlAction;

        /// <summary>
        /// Used when no control exists yet, so the action starts as Create and Control stays null.
        /// </summary>
        internal ControlEventArgs(C definition, IHasGridLinesDefined parentGrid)
        {
            _definition = definition;
            _parentGrid = parentGrid;
            _controlAction = ControlAction.Create;
        }

        /// <summary>
        /// Used when an existing platform control is passed in, so the action starts as Update.
        /// </summary>
        internal ControlEventArgs(C definition, IHasGridLinesDefined parentGrid, Object control)
        {
            _definition = definition;
            _parentGrid = parentGrid;
            _control = control;
            _controlAction = ControlAction.Update;
        }

        /// <summary>
        /// The definition of the specific type.
        /// </summary>
        public C Definition
        {
            get { return _definition; }
        }

        /// <summary>
        /// The parent grid, if the control is a child of a grid.
        /// </summary>
        public IHasGridLinesDefined ParentGrid
        {
            get { return _parentGrid; }
        }

        /// <summary>
        /// The specific platform control that will be rendered.
        /// </summary>
        /// <remarks>
        /// The property must be set to a non-null value. When null or not implemented it is assumed that
        /// the process has not handled the creation of control.
        /// </remarks>
        public Object Control
        {
            get { return _control; }
            set
            {
                // Setting null stores null but leaves IsHandled as it was, so a handled event
                // cannot be reset through this setter.
                _control = value;
                // A non-null control marks the event handled, so a handler only has to assign it.
                if (value != null)
                    this.IsHandled = true;
            }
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
            // Only this assembly can switch between Create and Update; handlers can read the
            // action but not change it.
            internal set { _controlAction = value; }
        }

        /// <summary>
        /// Indicates that a specific process handled the creation event.
        /// The flag will be set when the control has been set but may be set
        /// manually.
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
