/*
 * Handles the select-daybatch-meta query action. It plugs the QuerySettings from the wrapped
 * SelectDaybatchMetaQueryResponseAction201606 into the inherited DoQueryResponseAction flow
 * through the single GetQuerySettings override.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
    internal class DoSelectDaybatchMetaQueryResponseAction : DoQueryResponseAction<SelectDaybatchMetaQueryResponseAction201606>
    {
        #region Constructors

        internal DoSelectDaybatchMetaQueryResponseAction(SelectDaybatchMetaQueryResponseAction201606 action) :
            base(action)
        { }

        /// <summary>
        /// Without an action argument, Action is left to the base class. It must be set before
        /// GetQuerySettings reads it.
        /// </summary>
        internal DoSelectDaybatchMetaQueryResponseAction()
        { }

        #endregion

        #region Public Methods

        protected override QuerySettings GetQuerySettings()
        {
            // No validation or defaults happen here, and whatever the action carries, including
            // null, is handed on.
            return Action.Settings;
        }

        #endregion
    }
}
