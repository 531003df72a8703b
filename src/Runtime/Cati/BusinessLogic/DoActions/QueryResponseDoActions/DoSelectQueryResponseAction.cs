/*
 * Runs a plain select query whose settings come from its SelectQueryAction. It adds nothing to the
 * base query flow beyond supplying those settings.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
  internal class DoSelectQueryResponseAction : DoQueryResponseAction<SelectQueryAction>
  {

    #region Constructor

    internal DoSelectQueryResponseAction(SelectQueryAction action)
      : base(action)
    {
    }

    internal DoSelectQueryResponseAction()
    {
    }

    #endregion Constructor

    #region DoResponseAction implementations

    /// <summary>
    /// Hands back the action's own Settings as the query settings.
    /// </summary>
    protected override QuerySettings GetQuerySettings()
    {
      return Action.Settings;
    }

    #endregion DoResponseAction implementations
  }
}
