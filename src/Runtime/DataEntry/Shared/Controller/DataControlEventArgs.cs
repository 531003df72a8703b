using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Event args passed to processes of the ControlFactory dealing with controls with a data object ie. a ControlType Data.
    /// </summary>
    /// <typeparam name="C">
    /// A type definition for the control definition.
    /// </typeparam>
    /// <typeparam name="D">
    /// A type definition for the data object.
    /// </typeparam>
    public abstract class DataControlEventArgs<C, D> : ControlEventArgs<C>
    {
        /// <summary>
        /// Set only through the constructors and exposed read-only, so it stays the object the
        /// event was raised with.
        /// </summary>
        private D _dataObject;

        /// <summary>
        /// Protected, so only subclasses such as CategoryControlEventArgs build these; this
        /// overload starts the action as Create.
        /// </summary>
        protected DataControlEventArgs(C controlDefinition, IHasGridLinesDefined parentGrid, D dataObject) 
            :base(controlDefinition, parentGrid)
        {
            _dataObject = dataObject;
        }

        /// <summary>
        /// This overload passes the existing control down, so the action starts as Update.
        /// </summary>
        protected DataControlEventArgs(C definition, IHasGridLinesDefined parentGrid, D dataObject, Object control)
            : base(definition, parentGrid, control)
        {
            _dataObject = dataObject;
        }

        /// <summary>
        /// The underlying data object the control is bound to.
        /// </summary>
        public D DataObject
        {
            get { return _dataObject; }
        }
    }
}
