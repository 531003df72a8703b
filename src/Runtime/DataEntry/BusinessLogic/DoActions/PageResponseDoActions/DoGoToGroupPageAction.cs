#region Using Directives
using System;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;

#endregion

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
  /// <summary>
  /// This class implements the execution of a go to group page action for the Rules layer. It fills in a PageResponse with the required fields for 
  /// the Rules layer corresponding the GotoGroupPageAction
  /// 
  /// </summary>
  class DoGotoGroupPageAction : DoPageResponseAction<IGotoGroupPageAction>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="action">The action to execute</param>
    /// <param name="useDirectAccess">bool to determine if this action should use the DirectAccess assembly</param>
    internal DoGotoGroupPageAction(IGotoGroupPageAction action, bool useDirectAccess)
      : base(action, useDirectAccess)
    {
    }

    /// <summary>
    /// This step goes straight to the rules call without first checking the interview state.
    /// </summary>
    public override void ExecuteAction(IPageResponse response)
    {
      var routeAction = CreateRouteAction(Action.State, Action.InterviewData);
      var rulesResponse = ((IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(routeAction);
      FillPageResponseFromRulesResponse(rulesResponse, Action.State, new RulesResponseFieldNameEmptyAction2(GetEndOfParallelResponse), response);

      CheckLockSessionContinuation();
    }

    /// <summary>
    /// Create a GotoGroupChildAction from the action in <see cref="IBaseAction.State"/> and  <see cref="IPageResponseAction.InterviewData"/>
    /// </summary>
    /// <param name="interviewState">Interaction state</param>
    /// <param name="interviewData">Data from current form</param>
    /// <returns>The rules action created</returns>
    private RouteAction201603 CreateRouteAction(InterviewState interviewState, InterviewData interviewData)
    {
      if (interviewState == null)
        throw new ArgumentNullException("interviewState");
      if (interviewData == null)
        throw new ArgumentNullException("interviewData");
      // Fields must be present even when they hold no data, because ContainsData is read below.
      if (interviewData.Fields == null)
        throw new ArgumentException("interviewData.Fields cannot be empty", "interviewData");

      // The group to go to and the current field are set together; the routing engine moves into
      // the named group from that field.
      var routeAction = new GotoGroupChildAction201603 { GroupName = Action.GroupName, CurrentFieldName = Action.State.CurrentFieldName };
      routeAction.State = CreateRulesState(interviewState);
      routeAction.ActiveMode = interviewState.LayoutSetGroupName;
      if (interviewData.SuppressedChecks != null)
        routeAction.SuppressedChecks = interviewData.SuppressedChecks;
      // The current page definition is looked up only when answers are sent; with no data, no
      // Fields are set.
      if (interviewData.Fields.ContainsData)
      {
        var oldPage = GetPageDefinition(interviewState.CurrentFieldName, interviewState); 
        var fields = GetFieldDataList(interviewState, interviewData, oldPage);
        routeAction.Fields = fields;
      }

      return routeAction;
    }
  }
}
