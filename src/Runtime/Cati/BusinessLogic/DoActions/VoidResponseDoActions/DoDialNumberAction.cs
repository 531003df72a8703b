namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
    using System;

    using DataContract.Cati;

    using Enums;

    using PritaNor.Blaise.Shared.Util;

    /// <summary>
    ///     The <see cref="DoDialNumberAction"/> class.
    /// </summary>
    internal class DoDialNumberAction : DoVoidResponseAction<DataContract.Cati.Actions.DialNumberAction>
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoDialNumberAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoDialNumberAction(DataContract.Cati.Actions.DialNumberAction action)
            : base(action)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoDialNumberAction"/> class.
        /// </summary>
        internal DoDialNumberAction()
        {
        }

        #endregion
     
        #region Public Methods and Operators

        /// <summary>
        /// The execute action.
        /// </summary>
        /// <param name="response">
        /// The response.
        /// </param>
        public override void ExecuteAction(VoidResponse response)
        {

        }

        /// <summary>
        /// The get events primary key.
        /// </summary>
        /// <returns>
        /// The events primary key.
        /// </returns>
        public override string GetEventsPrimaryKey()
        {
            // Events for this action are keyed by the action's raw primary key value, not by the
            // formatted key the daybatch actions use.
            return Action.PrimaryKeyValue;
        }

        /// <summary>
        /// Fixed label under which this action appears in the event log.
        /// </summary>
        public override string GetEventsActionName()
        {
            return "Dial number";
        }
        #endregion
    }
}
