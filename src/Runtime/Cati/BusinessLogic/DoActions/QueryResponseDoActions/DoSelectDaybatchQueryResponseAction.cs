/*
 * Handles the select-daybatch query action by returning the QuerySettings stored on the wrapped
 * SelectDaybatchQueryResponseAction201606. The inherited DoQueryResponseAction uses them through
 * GetQuerySettings.
 */
using System;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
    internal class DoSelectDaybatchQueryResponseAction : DoQueryResponseAction<SelectDaybatchQueryResponseAction201606>
    {
        #region Constructors

        internal DoSelectDaybatchQueryResponseAction(SelectDaybatchQueryResponseAction201606 action) :
            base(action)
        { }

        /// <summary>
        /// This constructor does not hand an action to the base. Action must be available before
        /// GetQuerySettings dereferences it.
        /// </summary>
        internal DoSelectDaybatchQueryResponseAction()
        { }

        #endregion

        #region Public Methods

        protected override QuerySettings GetQuerySettings()
        {
            // The settings are returned exactly as supplied by the caller. A null value is not
            // replaced.
            return Action.Settings;
        }

        #endregion
    }
}
