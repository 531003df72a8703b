#region Using Directives
using System;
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
  /// This class implements the execution of a go to page action for the Rules layer. It fills in a PageResponse with the required fields for 
  /// the Rules layer corresponding the GotoFieldPageAction
  /// 
  /// </summary>
  class DoGoToFieldPageAction : DoPageResponseAction<IGoToFieldPageAction>
  {
		/// <summary>
		/// Set once in the constructor; when true, the page response is filled without leaving a
		/// custom page (the last argument passed when filling is its negation).
		/// </summary>
		private bool _stayOnCustomPage;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="action">The action to execute</param>
    /// <param name="useDirectAccess">bool to determine if this action should use the DirectAccess assembly</param>
    /// <param name="stayOnCustomPage">bool to determine if this action should stay on a custom page</param>
    internal DoGoToFieldPageAction(IGoToFieldPageAction action, bool useDirectAccess, bool stayOnCustomPage = false) : base(action, useDirectAccess)
    {
      // All four checks run at construction, so a bad action fails before any call to the rules
      // service is made.
      if (action == null)
        throw new ArgumentNullException("action");

      if (action.State == null)
        throw new ArgumentException("The state for the action cannot be null");

      // A jump to a field needs a current field, because the page holding it is looked up to
      // collect the answers entered there.
      if (string.IsNullOrEmpty(action.State.CurrentFieldName))
        throw new ArgumentException("The CurrentFieldName of the state for the action cannot be null or empty");

      if (string.IsNullOrEmpty(action.FieldName))
        throw new ArgumentException("The FieldName for the action cannot be null or empty");

	    // Defaults to false, so callers that omit it get the page of the target field as usual.
	    _stayOnCustomPage = stayOnCustomPage;
    }

    /// <summary>
    /// Order matters: the interview state is checked first, then the route action is built and
    /// sent, the response is filled, and only then is the session lock checked.
    /// </summary>
    public override void ExecuteAction(IPageResponse response)
    {
      string errorMessage;
      // Any non-zero code stops the step; the code and its message go into the response, and
      // nothing is sent to the rules service.
      int resultCode = CheckInterviewState(Action.State, false, out errorMessage);
      if (resultCode != 0)
      {
        response.GetResult().SetResult(resultCode);
        response.GetResult().ErrorMessage = errorMessage;
        return;
      }


      int previousPageIndex;
      // The page index of the current field is captured here so the response can tell which page
      // the interview came from.
      var routeAction = CreateGoToFieldAction(Action.State, Action.InterviewData, Action.FieldName, out previousPageIndex);
      var rulesResponse = ((IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(routeAction);
      // Direction is Unknown because a jump may land before or after the current page.
      FillPageResponseFromRulesResponse(rulesResponse, Action.State, new RulesResponseFieldNameEmptyAction2(GetEndOfParallelResponse), response, previousPageIndex, NavigationDirection.Neutral, false, false, null, !_stayOnCustomPage);

      // Runs only after a successful route call; the early return above skips it.
      CheckLockSessionContinuation();
    }

    /// <summary>
    /// Create a GoToFieldAction from the action in <see cref="IBaseAction.State"/> and  <see cref="IPageResponseAction.InterviewData"/>
    /// </summary>
    /// <param name="interviewState">Interaction state</param>
    /// <param name="interviewData">Data from current form</param>
    /// <param name="targetFieldName">The field to jump to</param>
    /// <param name="pageIndex">To return the page index of the <see cref="InterviewState.CurrentFieldName"/> field.</param>
    /// <returns>The rules action created</returns>
    internal static GoToFieldAction201603 CreateGoToFieldAction(InterviewState interviewState, InterviewData interviewData, string targetFieldName, out int pageIndex)
    {
      if (interviewState == null)
        throw new ArgumentNullException("interviewState");
      if (interviewData == null)
        throw new ArgumentNullException("interviewData");

      var routeAction = new GoToFieldAction201603();

      routeAction.State = CreateRulesState(interviewState);

      routeAction.ActiveMode = interviewState.LayoutSetGroupName;

      // Stays 0 when no entered answers are sent, so the previous page is reported as index 0 in
      // that case.
      pageIndex = 0;

      if (interviewData.SuppressedChecks != null)
        routeAction.SuppressedChecks = interviewData.SuppressedChecks;

      // The current page is looked up only when there are answers to submit; an empty form sends
      // no Fields and does not touch the page definition.
      if (interviewData.Fields != null && interviewData.Fields.ContainsData)
      {
        var oldPage = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
        pageIndex = oldPage.PageObjects.PageIndex;
        // Only the fields that belong to the page being left are sent, not the whole form.
        routeAction.Fields = GetFieldDataList(interviewState, interviewData, oldPage);
      }

      routeAction.TargetFieldName = targetFieldName;
      // Both names are sent so the routing engine knows the field to go from and the field to go
      // to.
      routeAction.CurrentFieldName = interviewState.CurrentFieldName;

      return routeAction;
    }
  }
}
