namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

    /// <summary>
    /// The do abort action class.
    /// </summary>
    internal class DoAbortAction : DoVoidResponseAction<AbortAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoAbortAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoAbortAction(AbortAction action)
            : base(action)
        {
        }
    }
}
