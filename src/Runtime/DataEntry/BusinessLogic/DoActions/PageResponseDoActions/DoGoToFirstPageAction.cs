#region Using
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Shared.Util;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
#endregion

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
  /// <summary>
  /// This class implements the execution of a go to first page action for the Rules layer. It fills in a PageResponse with the required fields for 
  /// the Rules layer corresponding the <see cref="GoToFirstPageAction"/>
  /// 
  /// </summary>
  class DoGoToFirstPageAction : DoPageResponseAction<IGoToFirstPageAction>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="action">The action to execute</param>
    /// <param name="useDirectAccess">bool to determine if this action should use the DirectAccess assembly</param>
    internal DoGoToFirstPageAction(IGoToFirstPageAction action, bool useDirectAccess)
      : base(action, useDirectAccess)
    {
    }

    /// <summary>
    /// Executes the action.
    /// </summary>
    /// <param name="rawFields">The raw fields to send to the rules action</param>
    /// <param name="formStatus">The form status for the active form instance items</param>
    /// <param name="compressedData">The compressed data for the current form</param>
    /// <param name="pageResponse">The response to fill with the result</param>
    /// <param name="stateOnly">Does the current page response contain state only</param>
    internal void ExecuteAction(IEnumerable<UntypedFieldData> rawFields, FormStatus formStatus, byte[] compressedData, IPageResponse pageResponse, bool stateOnly = false)
    {
      string errorMessage;
      // A non-zero code ends the step with the code and message in the response; no rules call is
      // made.
      int resultCode = CheckInterviewState(Action.State, false, out errorMessage);
      if (resultCode != 0)
      {
        pageResponse.GetResult().SetResult(resultCode);
        pageResponse.GetResult().ErrorMessage = errorMessage;
        return;
      }

      int previousPageIndex;
	    NavigationDirection navigationDirection;
      // Direction comes back from the builder, since it depends on whether a current field exists.
      var routeAction = CreateFirstFieldOnRouteAction(Action.State, Action.InterviewData, out previousPageIndex, out navigationDirection);
      // These three values are set after the builder runs and are passed through unchanged to the
      // rules action.
      routeAction.RawFields = rawFields;
      routeAction.FormStatus = formStatus;
      routeAction.CompressedData = compressedData;
      var rulesResponse = ((IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(routeAction);

      // stateOnly is passed on so a response that carries state only can be filled without page
      // content.
      FillPageResponseFromRulesResponse(rulesResponse, Action.State, new RulesResponseFieldNameEmptyAction2(GetEndOfParallelResponse), pageResponse,
                                        previousPageIndex, navigationDirection, stateOnly);

      CheckLockSessionContinuation();
    }


    /// <summary>
    /// Executes the action 
    /// </summary>
    /// <param name="response">The response with the information to be used</param>
    public override void ExecuteAction(IPageResponse response)
    {
      // With no raw fields or compressed data, the form status is marked as not usable for this
      // action.
      ExecuteAction(null, FormStatus.InvalidForAction, null, response);
    }

    /// <summary>
    /// Create a FirstFieldOnRouteAction201603 from the action in <see cref="IGoToFirstPageAction.State"/> and  <see cref="IPageResponseAction.InterviewData"/>
    /// </summary>
    /// <param name="interviewState">Interaction state</param>
    /// <param name="interviewData">Data from current form</param>
    /// <param name="previousPageIndex">The index of the page the interview came from</param>
    /// <param name="direction">The direction the rules layer has taken </param>
    /// <returns>The rules action created</returns>
    private static FirstFieldOnRouteAction201603 CreateFirstFieldOnRouteAction(InterviewState interviewState, InterviewData interviewData, out int previousPageIndex, out NavigationDirection direction)
    {
      // Unlike the other builders, null interview data is allowed here, so a first page can be
      // asked for before any answers exist.
      if (interviewState == null)
        throw new ArgumentNullException("interviewState");

      previousPageIndex = 0;
      // With no current field the interview has not started, so the direction is Unknown;
      // otherwise going to the first page moves backward.
      direction = string.IsNullOrEmpty(interviewState.CurrentFieldName) ? NavigationDirection.Neutral : NavigationDirection.Backward;

      var routeAction = new FirstFieldOnRouteAction201603();
      routeAction.State = CreateRulesState(interviewState);
      routeAction.ActiveMode = interviewState.LayoutSetGroupName;

      // Without data the request carries only state and mode, and suppressed checks are not sent
      // either.
      if (interviewData == null || interviewData.Fields == null)
        return routeAction;

      // When a current field exists, only the answers on its page are sent and its page index is
      // reported as the previous page.
      if (!string.IsNullOrEmpty(interviewState.CurrentFieldName))
      {
        var oldPage = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
        previousPageIndex = oldPage.PageObjects.PageIndex;
        routeAction.Fields = GetFieldDataList(interviewState, interviewData, oldPage);
         GetFirstFieldName(oldPage);
      }
      else
        routeAction.Fields = interviewData.Fields;

      if (interviewData.SuppressedChecks != null)
        routeAction.SuppressedChecks = interviewData.SuppressedChecks;


      return routeAction;
    }
  }
}
