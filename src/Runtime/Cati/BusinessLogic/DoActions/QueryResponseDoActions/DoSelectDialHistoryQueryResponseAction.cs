using System.Data;
using System.Linq;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
  /// <summary>
  /// Answers a dial history query; with ActiveUsersOnly it keeps only the newest row per present
  /// interviewer and then redoes sorting and paging on that reduced set.
  /// </summary>
  internal class DoSelectDialHistoryQueryResponseAction : DoQueryResponseAction<SelectDialHistoryQueryResponseAction201606>
  {
    #region Constructor

    internal DoSelectDialHistoryQueryResponseAction(SelectDialHistoryQueryResponseAction201606 action)
      : base(action)
    {
    }

    internal DoSelectDialHistoryQueryResponseAction()
    {
    }

    #endregion Constructor

    #region DoResponseAction implementations

    protected override QuerySettings GetQuerySettings()
    {
      return Action.Settings;
    }

    public override void ExecuteAction(IQueryResponse response)
    {
      // per interviewer we are only interested in the last query with the interviewer in it
      // so we will first discard the count and return all data one time so we have a correct view
      // of indexes
      // after that we will loop trough the results to find the relevant ones
      // and recalculate the paging.
      if (Action.ActiveUsersOnly)
      {
        int? pagesize = Action.Settings.PageSize;
        int? pagenumber = Action.Settings.PageNumber;

        // Paging is switched off for the base query so every row comes back and the latest row per
        // interviewer can be found before paging is applied.
        Action.Settings.PageSize = null;
        Action.Settings.PageNumber = null;
        base.ExecuteAction(response);
        // The caller's page size and number are put back so the later paging step can use them.
        Action.Settings.PageSize = pagesize;
        Action.Settings.PageNumber = pagenumber;
      }
      else
      {
        base.ExecuteAction(response);
      }

      if (!Action.ActiveUsersOnly || response.Table == null)
        return;

      QuerySettings querySettings = GetQuerySettings();

      // cloning response data for instantiating a result table,
      // because original can't be updated while looping trough it
      DataTable result = response.Table.Clone();

      if (response.Table != null)
      {
        var dv = new DataView(response.Table);

        foreach (ICatiIdentity identity in GetIdentityProvider(MainInstrumentConfiguration, true).Identities)
        {
          if (identity.IsPresent)
          {
            // Single quotes in the name are doubled so the name stays one string literal inside
            // the RowFilter expression.
            dv.RowFilter = $"{"Interviewer"}='{identity.Name?.Replace("'", "''")}'";
            dv.Sort = $"{"Modified"} DESC";

            if (dv.Count > 0)
            {
              dv.ToTable();
              // With Modified sorted descending, row 0 is the newest dial record for this
              // interviewer.
              result.Rows.Add(dv.ToTable().Rows[0].ItemArray);
            }
          }
        }

        if (!string.IsNullOrEmpty(querySettings.OrderBy))
        {
          // Rows were added in identity order, so the requested OrderBy is applied again on the
          // reduced table.
          result = new DataView(result)
          {
            Sort = querySettings.OrderBy + (querySettings.OrderByDescending ? " DESC" : string.Empty)
          }.ToTable();
        }

        response.Table = result;
        // The total is the count after reduction, so paging matches the filtered rows and not the
        // original query.
        response.TotalRecords = result.Rows.Count;
        CalculatePagedResponse(response, querySettings);
      }
    }

    #endregion DoResponseAction implementations
  }
}
