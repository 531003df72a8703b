namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    using System.Linq;
    using PritaNor.Blaise.Layout.Actions;
    using PritaNor.Blaise.Layout.Controls.Common;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
    using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
    using IActionsControl = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IActionsControl;

    /// <summary>
    /// Event data for an actions control that carries its definition, its parent grid and the
    /// executable ActionCollection. The constructors are protected internal, so only this assembly
    /// or derived types can create it.
    /// </summary>
    public class ActionsControlEventArgs : DataControlEventArgs<IActionsControl, ActionCollection>
    {
        /// <summary>Initializes a new instance of the <see cref="ActionsControlEventArgs"/> class.</summary>
        /// <param name="definition">The actions control's definition.</param>
        /// <param name="parentGrid">The control's parent grid.</param>
        /// <param name="actions">The managed, executable action object.</param>
        protected internal ActionsControlEventArgs(IActionsControl definition, IHasGridLinesDefined parentGrid, ActionCollection actions) : base(definition, parentGrid, actions) { }
        /// <summary>Initializes a new instance of the <see cref="ActionsControlEventArgs" /> class.</summary>
        /// <param name="definition">The definition.</param>
        /// <param name="parentGrid">The parent grid.</param>
        /// <param name="actions">The actions.</param>
        /// <param name="control">The UI-specific control that results from engine-processing the definition.</param>
        protected internal ActionsControlEventArgs(IActionsControl definition, IHasGridLinesDefined parentGrid, ActionCollection actions, object control) : base(definition, parentGrid, actions, control) { }
    }
}
