/*
 * Runs an events query using the query settings carried by its action. It also extends the base
 * list of allowed instruments with one extra entry before the query uses it.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
  internal class DoSelectEventsQueryResponseAction : DoQueryResponseAction<SelectEventsQueryResponseAction201606>
  {
    #region Constructor

    internal DoSelectEventsQueryResponseAction(SelectEventsQueryResponseAction201606 action)
      : base(action)
    {
    }

    internal DoSelectEventsQueryResponseAction()
    {
    }

    #endregion Constructor

    #region DoResponseAction implementations

    /// <summary>
    /// Supplies the settings held on the action, not separate defaults, as the settings for this
    /// query.
    /// </summary>
    protected override QuerySettings GetQuerySettings()
    {
      return Action.Settings;
    }

    /// <summary>
    /// Starts from the base class's allowed list and appends the empty GUID in its default string
    /// form. No duplicate check is made, so the entry appears twice if the base list already holds
    /// it.
    /// </summary>
    protected override List<string> GetAllowedInstruments()
    {
      List<string> result = base.GetAllowedInstruments();

      // add guid.empty so the admin instruments are viewable event if the
      // admin instrument is not configured.
      result.Add(Guid.Empty.ToString());

      return result;
    }

    #endregion DoResponseAction implementations
  }
}
