/*
 * Turns a request to move forward into a next-field route action for the rules service and fills
 * the page response from its reply. ExecuteAction first checks the interview state. Otherwise
 * CreateNextFieldOnRouteAction builds the action from the state and the submitted form data, the
 * rules proxy executes it, and the reply is copied into the response with the Forward direction
 * and the index of the page being left. Building and executing are each timed and logged, and the
 * session lock check runs only after the response is filled.
 */
#region Using Directives
using System;
using System.Diagnostics;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Shared.Util;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
#endregion

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
  /// <summary>
  /// This class implements the execution of a go to Next page action for the Rules layer. It fills in a PageResponse with the required fields for 
  /// the Rules layer corresponding the <see cref="GoToNextPageAction"/>
  /// 
  /// </summary>
  class DoGoToNextPageAction : DoPageResponseAction<IGoToNextPageAction>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="action">The action to execute</param>
    /// <param name="useDirectAccess">bool to determine if this action should use the DirectAccess assembly</param>
    internal DoGoToNextPageAction(IGoToNextPageAction action, bool useDirectAccess)
      : base(action, useDirectAccess)
    {
    }

    public override void ExecuteAction(IPageResponse response)
    {
      string errorMessage;
      int resultCode = CheckInterviewState(Action.State, false, out errorMessage);
      // A nonzero code stops the action before any rules call; the response carries only that code
      // and its message.
      if (resultCode != 0)
      {
        response.GetResult().SetResult(resultCode);
        response.GetResult().ErrorMessage = errorMessage;
        return;
      }

      // One stopwatch times both steps; the Reset before each Start keeps the second logged time
      // from including the first.
      var sw = new Stopwatch();
      sw.Reset();
      
      Logger.Log("CreateNextFieldOnRouteAction start");
      sw.Start();
      int previousPageIndex;
      // previousPageIndex receives the index of the page being left and is handed on to the
      // response filling together with the Forward direction.
      var routeAction = CreateNextFieldOnRouteAction(Action.State, Action.InterviewData, out previousPageIndex);
      sw.Stop();
      Logger.Log(string.Format("CreateNextFieldOnRouteAction took [{0}]", sw.Elapsed));

      sw.Reset();
      Logger.Log("ExecuteRouteAction start");
      sw.Start();
      var rulesResponse = ((IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(routeAction);
      sw.Stop();
      Logger.Log(string.Format("ExecuteRouteAction took [{0}]", sw.Elapsed));

      FillPageResponseFromRulesResponse(rulesResponse, Action.State, new RulesResponseFieldNameEmptyAction2(GetEndOfParallelResponse), response, previousPageIndex, NavigationDirection.Forward);

      CheckLockSessionContinuation();
    }

    /// <summary>
    /// Create a NextFieldOnRouteAction from the action in <see cref="IBaseAction.State"/> and  <see cref="IPageResponseAction.InterviewData"/>
    /// </summary>
    /// <param name="interviewState">Interaction state</param>
    /// <param name="interviewData">Data from current form</param>
    /// <param name="pageIndex">To return the page index of the <see cref="InterviewState.CurrentFieldName"/> field.</param>
    /// <returns>The rules action created</returns>
    private static NextFieldOnRouteAction201603 CreateNextFieldOnRouteAction(InterviewState interviewState, InterviewData interviewData, out int pageIndex)
    {
      Logger.Log("DoGotoNextPageAction.CreateNextFieldOnRoute begin");

      // Unlike the first-page action, missing data is rejected here: the state, the data and its
      // field collection must all be present.
      if (interviewState == null)
        throw new ArgumentNullException("interviewState");
      if (interviewData == null)
        throw new ArgumentNullException("interviewData");
      if (interviewData.Fields == null)
        throw new ArgumentException("interviewData.Fields cannot be empty", "interviewData");

      var routeAction = new NextFieldOnRouteAction201603();
      Logger.Log("CreateRulesState");
      routeAction.State = CreateRulesState(interviewState);
      routeAction.ActiveMode = interviewState.LayoutSetGroupName;
      if (interviewData.SuppressedChecks != null)
        routeAction.SuppressedChecks = interviewData.SuppressedChecks;

      Logger.Log("GetPageDefinition begin");

      // The page of the current field is looked up even when no data was submitted, because its
      // index is always returned through pageIndex.
      var oldPage = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
      pageIndex = oldPage.PageObjects.PageIndex;
      Logger.Log("GetPageDefinition end");

      // The current field is the default starting point for the rules; it is replaced below only
      // when a submitted field name is found.
      routeAction.CurrentFieldName = interviewState.CurrentFieldName;

      if (interviewData.Fields.ContainsData)
      {
        Logger.Log("GetFieldDataList begin");
        var fields = GetFieldDataList(interviewState, interviewData, oldPage);
        Logger.Log("GetFieldDataList end");

        // GetFieldDataList can yield nothing even when the input held data; then Fields stays
        // unset and the current field is kept.
        if (fields != null && fields.ContainsData)
        {
          routeAction.Fields = fields;

          Logger.Log("GetLastRoutedSubmittedField begin");

          // The name found here among the submitted fields of the old page becomes the starting
          // point instead of the current field; a null or empty result leaves the current field in
          // place.
          var lastFieldName = GetLastRoutedSubmittedField(oldPage, fields.FieldData);
          Logger.Log("GetLastRoutedSubmittedField end");

          if (!string.IsNullOrEmpty(lastFieldName))
            routeAction.CurrentFieldName = lastFieldName;
        }
      }
      Logger.Log("DoGotoNextPageAction.CreateNextFieldOnRoute end");

      return routeAction;
    }
  }
}
