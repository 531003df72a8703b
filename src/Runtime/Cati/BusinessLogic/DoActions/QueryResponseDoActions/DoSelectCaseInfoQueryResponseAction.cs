/*
 * Handles the select-case-info query action by giving the inherited DoQueryResponseAction
 * machinery the QuerySettings carried on the wrapped SelectCaseInfoQueryResponseAction201606. The
 * base class reads them through the GetQuerySettings override.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using System;
using System.Data.Common;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
    internal class DoSelectCaseInfoQueryResponseAction : DoQueryResponseAction<SelectCaseInfoQueryResponseAction201606>
    {
        #region Constructors

        internal DoSelectCaseInfoQueryResponseAction(SelectCaseInfoQueryResponseAction201606 action) :
            base(action)
        {}

        /// <summary>
        /// This constructor does not pass an action to the base. Action has to be supplied some
        /// other way before GetQuerySettings is called.
        /// </summary>
        internal DoSelectCaseInfoQueryResponseAction()
        {}

        #endregion

        #region Public Methods

        protected override QuerySettings GetQuerySettings()
        {
            // The settings are passed on exactly as they sit on the action, with no defaults
            // applied, so null settings reach the base as null.
            return Action.Settings;
        }

        #endregion
    }
}
