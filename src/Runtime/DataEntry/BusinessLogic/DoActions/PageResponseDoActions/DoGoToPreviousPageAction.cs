#region Using Directives
using System;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Shared;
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
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;

#endregion

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
  /// <summary>
  /// This class implements the execution of a go to Previous page action for the Rules layer. It fills in a PageResponse with the required fields for 
  /// the Rules layer corresponding the <see cref="GoToPreviousPageAction"/>
  /// 
  /// </summary>
  class DoGoToPreviousPageAction : DoPageResponseAction<IGoToPreviousPageAction>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="action">The action to execute</param>
    /// <param name="useDirectAccess">bool to determine if this action should use the DirectAccess assembly</param>
    internal DoGoToPreviousPageAction(IGoToPreviousPageAction action, bool useDirectAccess)
      : base(action, useDirectAccess)
    {
    }

    public override void ExecuteAction(IPageResponse response)
    {
      string errorMessage;
      int resultCode = CheckInterviewState(Action.State, false, out errorMessage);
      if (resultCode != 0)
      {
        response.GetResult().SetResult(resultCode);
        response.GetResult().ErrorMessage = errorMessage;
        return;
      }

      int previousPageIndex;
      var routeAction = CreatePreviousFieldOnRouteAction(Action.State, Action.InterviewData, out previousPageIndex);
      var rulesResponse = ((IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(routeAction);
      // No handler is passed for an empty field name in the rules response, unlike the other
      // navigation steps.
      FillPageResponseFromRulesResponse(rulesResponse, Action.State, null, response, previousPageIndex, NavigationDirection.Backward);

      CheckLockSessionContinuation();
    }

    /// <summary>
    /// Create a PreviousFieldOnRouteAction201603 from the action in <see cref="IGoToPreviousPageAction.State"/> and  <see cref="IPageResponseAction.InterviewData"/>
    /// </summary>
    /// <param name="interviewState">Interaction state</param>
    /// <param name="interviewData">Data from current form</param>
    /// <param name="previousPageIndex">The index of the page the interview came from</param>
    /// <returns>The rules action created</returns>
    private static PreviousFieldOnRouteAction201603 CreatePreviousFieldOnRouteAction(InterviewState interviewState, InterviewData interviewData, out int previousPageIndex)
    {
      if (interviewState == null)
        throw new ArgumentNullException("interviewState");
      if (interviewData == null)
        throw new ArgumentNullException("interviewData");
      // Fields must be present, though they may be empty; with no data no answers are sent.
      if (interviewData.Fields == null)
        throw new ArgumentException("interviewData.Fields cannot be empty", "interviewData");

      var routeAction = new PreviousFieldOnRouteAction201603();
      routeAction.State = CreateRulesState(interviewState);
      routeAction.ActiveMode = interviewState.LayoutSetGroupName;
      
      // The page is always looked up because its index and first field are both needed.
      var oldPage = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
      previousPageIndex = oldPage.PageObjects.PageIndex;
      if (interviewData.Fields.ContainsData)
        routeAction.Fields = GetFieldDataList(interviewState, interviewData, oldPage);

      // The routing engine goes back from the first field of the current page, so the result lands
      // on the page before it rather than on an earlier field of the same page.
      routeAction.CurrentFieldName = GetFirstFieldName(oldPage);
      if (interviewData.SuppressedChecks != null)
        routeAction.SuppressedChecks = interviewData.SuppressedChecks;

      return routeAction;
    }
  }
}
