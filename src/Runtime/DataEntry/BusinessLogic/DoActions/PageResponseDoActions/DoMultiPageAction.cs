/*
 * Runs a list of layout actions and turns the outcome into a page response. The list comes from a
 * multi-page request, from the event handler of the control that triggered the request, or from a
 * page's OnLoad or OnEndParallel section. The constructors choose the list and seed the render
 * state, load page, previous page index and direction. ExecuteAction walks the list through a
 * stack of enumerators so that Conditional branches can be entered and left. ExtractRouteAction
 * gathers assignments, settings and navigation into one route action, which FillRouteAction
 * completes before it goes to the rules service; actions that do not route are handled in the main
 * loop. At the end the method rebuilds the load page, shows a custom page, fills the page from the
 * last rules result, or finishes or closes the session.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Layout.Actions;
    using PritaNor.Blaise.Layout.Controls;
    using PritaNor.Blaise.Layout.Expressions;
    using PritaNor.Blaise.Layout.InstrumentDefinition;
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.TextMarkup;
    using PritaNor.Blaise.Runtime.DataConversion;
    using PritaNor.Blaise.Runtime.DataContract.Cati;
    using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using PritaNor.Blaise.Runtime.DataContract.Resource;
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
    using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic;
    using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
    using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;
    using PritaNor.Blaise.Runtime.Resource.IServiceContract;
    using PritaNor.Blaise.Runtime.Rules.IServiceContract;
    using PritaNor.Blaise.Runtime.Services.Shared;
    using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions;

    using Action = PritaNor.Blaise.Layout.Actions.Action;
    using EventHandler = PritaNor.Blaise.Layout.Actions.EventHandler;
    using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions;
    using PritaNor.Blaise.Shared.Collections;
    using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
    using ActionKind = PritaNor.Blaise.Layout.Actions.ActionKind;
    using ActionsEventHandler = PritaNor.Blaise.Layout.Actions.ActionsEventHandler;
    using SetParallelAction = PritaNor.Blaise.Layout.Actions.SetParallelAction;
    using ShowCustomPageAction = PritaNor.Blaise.Layout.Actions.ShowCustomPageAction;
    using StartSurveyAction = PritaNor.Blaise.Layout.Actions.StartSurveyAction;
    using DialNumberAction = PritaNor.Blaise.Layout.Actions.DialNumberAction;
    using AssignFieldAction = PritaNor.Blaise.Layout.Actions.AssignFieldAction;
    using SetDataEntrySettingsAction = PritaNor.Blaise.Layout.Actions.SetDataEntrySettingsAction;
    using SetLanguageAction = PritaNor.Blaise.Layout.Actions.SetLanguageAction;
    using SetLayoutSetGroupAction = PritaNor.Blaise.Layout.Actions.SetLayoutSetGroupAction;
    using SetLayoutSetAction = PritaNor.Blaise.Layout.Actions.SetLayoutSetAction;
    using SetDeviceFeaturesAction = PritaNor.Blaise.Layout.Actions.SetDeviceFeaturesAction;
    using SetStyleAction = PritaNor.Blaise.Layout.Actions.SetStyleAction;
    using GotoFieldAction = PritaNor.Blaise.Layout.Actions.GotoFieldAction;
    using SuppressSignalAction = PritaNor.Blaise.Layout.Actions.SuppressSignalAction;
    using GotoBlockFieldAction = PritaNor.Blaise.Layout.Actions.GotoBlockFieldAction;
    using GotoGroupAction = PritaNor.Blaise.Layout.Actions.GotoGroupAction;
    using IAction = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IAction;
    using ActionType2 = PritaNor.Blaise.Runtime.DataContract.Rules.Actions.ActionType2;
    using ICloseSessionAction = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ICloseSessionAction;
    using VoidResponse = PritaNor.Blaise.Runtime.DataContract.DataEntry2.VoidResponse;
    using SetDialedNumberAction201606 = PritaNor.Blaise.Runtime.DataContract.Cati.Actions.SetDialedNumberAction201606;

    /// <summary>
    /// Holds the action list and the seed values that one of the three constructors sets.
    /// ExecuteAction reads these fields but works on local copies of the page index and direction.
    /// The exception is _currentPage, which ExtractRouteAction sets during NextPage and NextField
    /// so that the end-of-parallel callback can read it later.
    /// </summary>
    internal class DoMultiPageAction : DoPageResponseAction<IMultiPageAction>
    {
        #region  privates.
        /// <summary>
        /// Layout actions to run, in order. The first constructor throws rather than leave it null;
        /// the other two take the list of a page section as it stands.
        /// </summary>
        private IList<Action> _actions = null;
        /// <summary>
        /// Render state of the page the actions belong to. It seeds the previous page index and
        /// direction, supplies the ServerVariables stored by ProcedureCall, and is used again when
        /// the load page is rebuilt. It can be null.
        /// </summary>
        private RenderState _renderState = null;
        /// <summary>
        /// True once the client's interview data has been sent to the rules service. While it is
        /// false, the first route action of a run carries the request's fields and suppressed
        /// checks (see FillRouteAction).
        /// </summary>
        private bool _isDataProcessed = false;
        /// <summary>
        /// Page whose actions are running: either a page with an OnLoad section, or the custom page
        /// resolved by the first constructor. When the run never routes, this page is rebuilt
        /// instead of navigating away from it.
        /// </summary>
        private BasePageDefinition _onLoadPage = null;
        /// <summary>
        /// Passed unchanged to InterviewPageHelper.FillInterviewPage when an OnLoad page is
        /// rebuilt.
        /// </summary>
        private Dictionary<string, IValidatedField2> _validatedFieldDictionary = null;
        /// <summary>
        /// Passed unchanged to InterviewPageHelper.FillInterviewPage when an OnLoad page is
        /// rebuilt.
        /// </summary>
        private DefinitionResolver _definitionResolver = null;
        /// <summary>
        /// Page index before the actions ran. A value of 0 means unknown, and ExtractRouteAction
        /// then fills it from the page of the current field.
        /// </summary>
        private int _previousPageIndex = 0;
        /// <summary>
        /// Stays Neutral until the first navigation action picks a direction.
        /// </summary>
        private NavigationDirection _navigationDirection = NavigationDirection.Neutral;
        /// <summary>
        /// Page of the current field, looked up by NextPage or NextField and read when the
        /// end-of-parallel callback runs.
        /// </summary>
        private PritaNor.Blaise.Layout.InstrumentDefinition.PageDefinition _currentPage = null;
        #endregion
        /// <summary>
        /// Constructor taking the actions from the action itself or from the control that triggered it.
        /// </summary>
        /// <param name="action">The multi page action holding the current instrument state on the client</param>
        /// <param name="useDirectAccess">Whether services are accessed directly</param>
        internal DoMultiPageAction(IMultiPageAction action, bool useDirectAccess)
            : base(action, useDirectAccess)
        {
            // Both checks run before any other work, because every path below reads action.State.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            if (action.State == null)
            {
                throw new ArgumentException("The state for the action cannot be null");
            }
            // Kept for the nested DoSaveDataAction and DoCloseSessionAction calls, which take this
            // flag.
            this.UseDirectAccess = useDirectAccess;
            // Only a request that implements IHasControlID can name the triggering control.
            // Without a control ID the request's own action list is converted and used as it is.
            string controlID = null;
            if (action is IHasControlID)
            {
                controlID = (action as IHasControlID).ControlID;
            }
            // May be null. A null list only gets past the fallback at the end of the constructor
            // if the control's handler supplies the actions.
            IEnumerable<IAction> actions = action.GetActions();
            if (!string.IsNullOrEmpty(controlID))
            {
                // A null action list counts as special, so the control's handler in the page
                // definition becomes the only possible source of actions.
                bool specialSituation = actions == null;
                bool startPage = false;
                if (actions != null)
                {
                    // The count is only used to decide whether StartSurvey is the single action in
                    // the request.
                    int count = 0;
                    foreach (IAction a in actions)
                    {
                        ++count;
                        // Quit, Finish, BackToStart, GotoUri, StartSurvey and the enter-URL and
                        // exit-survey kinds make the constructor take the actions from the
                        // control's handler in the page definition rather than convert the
                        // request's list. Other kinds leave specialSituation unchanged.
                        switch (ActionDataContractConvert.GetActionKind(a))
                        {
                            case ActionKind201606.Quit:
                            case ActionKind201606.Finish:
                            case ActionKind201606.BackToStart:
                            case ActionKind201606.GotoUri:
                                specialSituation = true;
                                break;
                            case ActionKind201606.StartSurvey:
                                specialSituation = true;
                                startPage = true;
                                break;
                            case ActionKind201606.EnterUrlRespondent:
                            case ActionKind201606.EnterUrlInterviewer:
                            case ActionKind201606.ExitMainSurvey:
                                specialSituation = true;
                                break;
                        }
                    }
                    // startPage survives only when StartSurvey is the sole action. For example,
                    // StartSurvey followed by Save gives a count of 2 and false, yet the situation
                    // stays special.
                    if (count != 1)
                    {
                        startPage = false;
                    }
                }
                if (specialSituation)
                {
                    ControlContainer controlContainer = null;
                    // Before the page is resolved, client field data sent with the request is
                    // routed to the current field so that the rules service holds it. Setting
                    // _isDataProcessed afterwards keeps ExecuteAction from sending the same fields
                    // a second time.
                    if (!string.IsNullOrEmpty(action.State.CurrentFieldName) && action.InterviewData != null && action.InterviewData.Fields != null && action.InterviewData.Fields.ContainsData)
                    {
                        GoToFieldAction201603 gtfAction = new GoToFieldAction201603()
                        {
                            CurrentFieldName = action.State.CurrentFieldName,
                            TargetFieldName = action.State.CurrentFieldName
                        };
                        // Passing false for dataIsProcessed makes FillRouteAction attach the
                        // request's Fields and SuppressedChecks to this route action.
                        this.FillRouteAction(gtfAction, action.State, false, null, null);
                        IRulesServiceMarch2016 rulesServiceProxy = this.CreateRulesProxy();
                        rulesServiceProxy.ExecuteRouteAction201603(gtfAction);
                        this._isDataProcessed = true;
                    }
                    if (string.IsNullOrEmpty(action.State.CustomPageName))
                    {
                        // Resolves the page of the current field with a previous index of 0 and a
                        // Neutral direction. Its page index seeds _previousPageIndex, and the
                        // render state it produces is kept for rebuilding that page later.
                        PageDefinition pageDefinition = this.GetFilledPageDefinition(action.State, 0, NavigationDirection.Neutral, out this._renderState);
                        if (pageDefinition != null)
                        {
                            controlContainer = pageDefinition.Control;
                            this._previousPageIndex = pageDefinition.PageObjects.PageIndex;
                        }
                    }
                    else
                    {
                        string instrumentName;
                        // The resolved custom page is remembered as _onLoadPage, so ExecuteAction
                        // can rebuild it when no action routes. startPage is passed on only in the
                        // single-StartSurvey case.
                        CustomPageDefinition customPageDefinition = this.GetFilledCustomPageDefinition(action.State, action.State.CustomPageName, out instrumentName, out this._renderState, startPage, null);
                        if (customPageDefinition != null)
                        {
                            controlContainer = customPageDefinition.Control;
                            this._onLoadPage = customPageDefinition;
                        }
                    }
                    if (controlContainer != null)
                    {
                        List<ActionsElement> aelements = new List<ActionsElement>();
                        // Searches the container for a control and for an actions element whose ID
                        // equals the request's control ID. A matching control takes precedence
                        // over a matching actions element.
                        List<BaseControl> controls = controlContainer.GetControlsAndRunElements(delegate(BaseControl c)
                        {
                            return c.ID.Equals(controlID);
                        }, delegate(ActionsElement a)
                        {
                            return a.ID.Equals(controlID);
                        }, true, out aelements);
                        if (controls.Count > 0)
                        {
                            // Only the first event handler of the first matching control is read,
                            // and only when it is an ActionsEventHandler that has actions.
                            // Otherwise _actions stays null and the request's converted list is
                            // used instead.
                            ActionsEventHandler handler = controls[0].Events.FirstOrDefault() as ActionsEventHandler;
                            if (handler != null && handler.HasActions)
                            {
                                this._actions = handler.Actions;
                            }
                        }
                        else if (aelements.Count > 0)
                        {
                            // For an actions element the OnClick handler is read, and only the
                            // ActionsEventHandler type supplies actions; any other handler type
                            // leaves _actions null.
                            EventHandler handler = aelements[0].GetOnClick();
                            if (handler != null)
                            {
                                switch (handler.EventHandlerType)
                                {
                                    case EventHandlerType.ActionsEventHandler:
                                        this._actions = (handler as ActionsEventHandler).Actions;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // Fallback when no handler list was found: the request's own action contracts are
            // converted one by one.
            if (this._actions == null)
            {
                // An empty or null list makes this constructor throw, so it never hands
                // ExecuteAction an empty request list.
                if (actions == null || !actions.GetEnumerator().MoveNext())
                {
                    throw new ArgumentException("No of Actions specified in MultiPageAction");
                }
                this._actions = new List<Action>();
                foreach (IAction a in actions)
                {
                    // Actions for which ActionDataContractConvert.Convert returns null are skipped
                    // rather than added.
                    Action action2 = ActionDataContractConvert.Convert(a);
                    if (action2 != null)
                    {
                        this._actions.Add(action2);
                    }
                }
            }
        }
        /// <summary>
        /// Constructor running the OnLoad actions of a page.
        /// </summary>
        /// <param name="dummy">The multi page action</param>
        /// <param name="pageDefinition">The page definition for the page containing the OnLoad section containing the multiple actions</param>
        /// <param name="renderState">The RenderState made out of data from the interviewAction</param>
        /// <param name="validatedFieldDictionary">List with already deployed fields and its external files</param>
        /// <param name="definitionResolver">Encapsulation of previously loaded values</param>
        internal DoMultiPageAction(IMultiPageAction dummy, BasePageDefinition pageDefinition, RenderState renderState, Dictionary<string, IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, bool useDirectAccess, bool runsInClient)
            : base(dummy, useDirectAccess)
        {
            // Used for a page's OnLoad section. _isDataProcessed is set to true at the end, so
            // route actions built later carry no fields from the request.
            this.RunsInClient = runsInClient;
            this._onLoadPage = pageDefinition;
            this._actions = pageDefinition.OnLoad.Actions;
            this._renderState = renderState;
            if (this._renderState != null)
            {
                // The previous page index and direction continue from the layout model state, so
                // the response keeps the navigation that led to this page.
                this._previousPageIndex = this._renderState.LayoutModelState.PreviousPageIndex;
                this._navigationDirection = this._renderState.LayoutModelState.NavigationDirection;
            }
            this._definitionResolver = definitionResolver;
            this._validatedFieldDictionary = validatedFieldDictionary;
            this._isDataProcessed = true;
        }
        /// <summary>
        /// Constructor running the OnEndOfParallel actions of a page.
        /// </summary>
        /// <param name="dummy">The multi page action</param>
        /// <param name="pageDefinition">The page definition for the page containing the OnEndOfParallel section containing the multiple actions</param>
        /// <param name="renderState">The RenderState made out of data from the interviewAction</param>
        internal DoMultiPageAction(IMultiPageAction dummy, PageDefinition pageDefinition, RenderState renderState, bool useDirectAccess, bool runsInClient)
            : base(dummy, useDirectAccess)
        {
            this.RunsInClient = runsInClient;
            // Used for a page's OnEndParallel section. No load page is set, so ExecuteAction never
            // rebuilds a page for this run, and the page index and direction start at 0 and
            // Neutral.
            this._actions = pageDefinition.OnEndParallel.Actions;
            this._renderState = renderState;
            this._isDataProcessed = true;
        }
        public override PageResponse ExecuteAction()
        {
            // Creates an empty response and lets the overload below fill it.
            PageResponse pageResponse = CreatePageResponse();
            this.ExecuteAction(pageResponse);
            return pageResponse;
        }
        /// <summary>
        /// The method can return early at several points: after a failed state check, after
        /// StartSurvey hands over to the start page, after the load page is rebuilt, or after a
        /// custom page is set. Otherwise one of the three endings at the bottom writes the
        /// response: fill the page from rules, finish the session, or close it.
        /// </summary>
        public override void ExecuteAction(IPageResponse response)
        {
            string message;
            // A lone StartSurvey skips the interview state check, because it is served from a new
            // InterviewState that is built further down.
            if (!(this._actions.Count == 1 && this._actions[0].Kind == ActionKind.StartSurvey))
            {
                // A non-zero result from the check is copied into the response together with its
                // message, and no action runs.
                int stateCheck = CheckInterviewState(this.Action.State, false, out message, false);
                if (stateCheck != 0)
                {
                    response.GetResult().SetResult(stateCheck);
                    response.GetResult().ErrorMessage = message;
                    return;
                }
            }
            // Each entry on the stack is an enumerator over one action list. Conditional pushes
            // the branch it chooses, and exhausted branches are popped so that the enclosing list
            // resumes after the Conditional.
            Stack<IEnumerator<Action>> executionStack = new Stack<IEnumerator<Action>>();
            executionStack.Push(this._actions.GetEnumerator());
            IEnumerator<Action> peekAction = executionStack.Peek();
            // fieldNameResponse holds the latest rules result, including a failed one, and a
            // failure stops the loop. routeQueryResponse holds only the latest successful result.
            PritaNor.Blaise.Runtime.DataContract.Rules.FieldNameResponse201603 fieldNameResponse = null;
            PritaNor.Blaise.Runtime.DataContract.Rules.FieldNameResponse201603 routeQueryResponse = null;
            bool dataIsProcessed = this._isDataProcessed;
            // Previous can also be an invalid field, so the last field will be remembered.
            // Invalids can only happen through the client, so the lastvalid will be the last onload field.
            InterviewState currentState = this.Action.State;
            // currentState is the request's own state object and is changed in place, so
            // this.Action.State sees every change below. lastValidState starts from it and is
            // refreshed with Copy after each successful route, so a failed route leaves it on the
            // last good field.
            InterviewState lastValidState = Copy(currentState);
            // Steps onto the first action. ExtractRouteAction always starts from the enumerator's
            // Current.
            bool moveNext = peekAction.MoveNext();
            // navigation means Finish was reached with no current field, which leads to
            // FinishSession. lockSession is set by Quit and leads to closing the session. routed
            // covers the current turn, and routedOnce covers the whole run.
            bool navigation = false;
            bool lockSession = false;
            bool routed = false;
            bool routedOnce = false;
            PritaNor.Blaise.Runtime.DataContract.Rules.Actions.RouteAction201603 routeAction = null;
            // The first explicit route action of the run. It decides whether an end-of-parallel
            // fallback response is prepared.
            PritaNor.Blaise.Runtime.DataContract.Rules.Actions.RouteAction201603 actionFound = null;
            string customPage = null;
            int previousPageIndex = this._previousPageIndex;
            NavigationDirection direction = this._navigationDirection;
            // Whether the load page already reflects the state. It is cleared by an explicit
            // route, a ShowCustomPage or a parallel switch, and its inverse tells
            // FillStateFromFieldNameResponse how much to take over from the rules result.
            bool loadPageUsesState = (this._onLoadPage is CustomPageDefinition || !String.IsNullOrEmpty(currentState.CustomPageName));
            string currentFieldName = currentState.CurrentFieldName; // Before the last route field name will be overwritten

            // Runs until the actions are exhausted, a Save fails, or a rules call fails. A failed
            // rules call leaves its response in fieldNameResponse for the ending below.
            while (moveNext && (fieldNameResponse == null || fieldNameResponse.GetResult().IsSucceeded))
            {
                bool isImplicitAction;
                // ExtractRouteAction consumes actions up to and including the first one that
                // produces a route, and advances the enumerators itself. Afterwards Current is the
                // next unconsumed action. requireAction stays true until an explicit route is
                // found, which lets a trailing run of settings-only actions still produce an
                // implicit route.
                routeAction = this.ExtractRouteAction(executionStack, currentState, dataIsProcessed, out moveNext, ref direction, ref previousPageIndex, out isImplicitAction, actionFound == null);
                routed = routeAction != null;
                routedOnce |= routed;
                // For notifying in the client that there is something to handle -----------------------
                if (!isImplicitAction && routeAction != null)
                {
                    // Keeps only the first explicit route, unless it was a NoAction. For example,
                    // NextPage followed by GotoField keeps NextPage, and the field name from
                    // before that route.
                    if (actionFound == null || actionFound.ActionType == ActionType2.NoAction)
                    {
                        actionFound = routeAction;
                        currentFieldName = currentState.CurrentFieldName; // Before the last route field name will be overwritten
                    }
                    // For processing in the client
                    loadPageUsesState = false;
                }
                // ----------------------------------------

                if (moveNext)
                {
                    // Refreshed because ExtractRouteAction may have pushed or popped branch
                    // enumerators.
                    peekAction = executionStack.Peek();
                }

                // A Save reached before the client's data has been sent first routes to the
                // current field, or to the first field when there is none, so the submitted fields
                // reach the rules service before the save.
                if (routeAction == null && moveNext && peekAction.Current.Kind == ActionKind.Save && !dataIsProcessed)
                {
                    if (!string.IsNullOrEmpty(currentState.CurrentFieldName))
                    {
                        routeAction = new GoToFieldAction201603()
                        {
                            CurrentFieldName = currentState.CurrentFieldName,
                            TargetFieldName = currentState.CurrentFieldName
                        };
                    }
                    else
                    {
                        routeAction = new FirstFieldOnRouteAction201603();
                    }
                    this.FillRouteAction(routeAction, currentState, dataIsProcessed, null, null);
                }

                if (routeAction != null)
                {
                    // Sends the route action. The result is checked below, and a failure ends the
                    // loop at its next test.
                    fieldNameResponse = this.CreateRulesProxy().ExecuteRouteAction201603(routeAction);

                    // Only a successful result updates the state and the lastValidState snapshot.
                    // A failure leaves both at the previous good field.
                    if (fieldNameResponse.GetResult().IsSucceeded)
                    {
                        routeQueryResponse = fieldNameResponse;
                        FillStateFromFieldNameResponse(currentState, fieldNameResponse, !loadPageUsesState);
                        Copy(currentState, lastValidState);
                    }
                    // Set even after a failure, so the request's fields are never attached to a
                    // second route action.
                    dataIsProcessed = true;
                }

                // A SetParallel to a different parallel (compared ignoring case) stores the
                // current field for the old parallel in the session cache and switches. It then
                // routes to the field remembered for the new parallel, or to that parallel's first
                // field when none is remembered.
                if (moveNext && peekAction.Current.Kind == ActionKind.SetParallel)
                {
                    if (fieldNameResponse == null || fieldNameResponse.GetResult().IsSucceeded)
                    {
                        SetParallelAction setParallelAction = peekAction.Current as SetParallelAction;
                        if (!StringComparer.OrdinalIgnoreCase.Equals(setParallelAction.Parallel, currentState.ParallelName))
                        {
                            // Save current fieldname for current parallel
                            SessionStateCache.Instance.SetActiveFieldName(currentState.RuleSessionId, currentState.ParallelName, currentState.CurrentFieldName);
                            currentState.ParallelName = setParallelAction.Parallel.TypedValue;
                            // Get fieldname for this parallel
                            string activeFieldName = SessionStateCache.Instance.GetActiveFieldName(this.Action.State.RuleSessionId, currentState.ParallelName);
                            if (!string.IsNullOrEmpty(activeFieldName))
                            {
                                routeAction = new GoToFieldAction201603()
                                {
                                    CurrentFieldName = activeFieldName,
                                    TargetFieldName = activeFieldName
                                };
                            }
                            else
                            {
                                routeAction = new FirstFieldOnRouteAction201603();
                            }
                            this.FillRouteAction(routeAction, currentState, dataIsProcessed, null, null);
                            fieldNameResponse = this.CreateRulesProxy().ExecuteRouteAction201603(routeAction);

                            if (fieldNameResponse.GetResult().IsSucceeded)
                            {
                                loadPageUsesState = false;
                                routeQueryResponse = fieldNameResponse;
                                FillStateFromFieldNameResponse(currentState, fieldNameResponse, true);
                                Copy(currentState, lastValidState);
                            }
                        }
                        // After a routed turn the generic advance below is skipped, so the
                        // SetParallel is stepped over here. In a non-routed turn it falls through
                        // to the switch's default case and is advanced there.
                        if (routed)
                            moveNext = moveNext && peekAction.MoveNext();
                    }
                }

                // Non-route actions are handled only in turns where ExtractRouteAction returned
                // nothing. After a route the loop goes straight back to ExtractRouteAction,
                // starting from the current action.
                if ((!routed) && moveNext)
                {
                    switch (peekAction.Current.Kind)
                    {
                        // Quit does not stop the loop. It only marks the session to be closed
                        // after the remaining actions have run.
                        case ActionKind.Quit:
                            lockSession = true;
                            break;
                        case ActionKind.Finish:
                            // Finish only leads to finishing when the last valid route ended with
                            // no current field. With a field still current, it has no effect here.
                            navigation = string.IsNullOrEmpty(lastValidState.CurrentFieldName);
                            break;
                        case ActionKind.Save:
                            // Saves in XML format. When the request carries a lock, the lock is
                            // passed on and kept after the save.
                            DataContract.DataEntry.Actions.SaveDataAction2 saveDataAction2 = new DataContract.DataEntry.Actions.SaveDataAction2()
                            {
                                State = currentState,
                                DataFormat = Runtime.DataContract.Common.BaseEngine.DataFormat.XML
                            };
                            IHasLockID hasLockID = this.Action as IHasLockID;
                            if (hasLockID != null)
                            {
                                saveDataAction2.LockID = hasLockID.LockID;
                                saveDataAction2.KeepLocked = true;
                            }

                            VoidResponse voidResponse = new DoSaveDataAction(saveDataAction2, this.UseDirectAccess, "", null, null, null).ExecuteAction();
                            // A failed save stops all remaining actions. A successful one passes
                            // the returned FormID into both states.
                            if (voidResponse.Result.Result == Runtime.DataContract.Common.ActionResult.ResultCode.Error) // Save data failed -> abort
                            {
                                moveNext = false;
                            }
                            else
                            {
                                currentState.FormID = voidResponse.InterviewState.FormID;
                                lastValidState.FormID = currentState.FormID;
                            }
                            break;
                        case ActionKind.ShowCustomPage:
                            // Only the page name is recorded here; the last ShowCustomPage in the
                            // run wins, and the page is built after the loop.
                            customPage = (peekAction.Current as ShowCustomPageAction).PageKindName.TypedValue;
                            loadPageUsesState = false;
                            break;
                        case ActionKind.StartSurvey:
                            StartSurveyAction surveyAction = peekAction.Current as StartSurveyAction;
                            string instrumentIDValue = surveyAction.InstrumentID.TypedValue;
                            string instrumentNameValue = null;
                            // The InstrumentName runtime parameter is matched by name, ignoring
                            // case.
                            RuntimeParameterObject instrumentNameParameter = surveyAction.RuntimeParameters.TypedValue.FirstOrDefault((RuntimeParameterObject rp) => rp.Name.TypedValue.Equals("InstrumentName", StringComparison.OrdinalIgnoreCase));
                            if (instrumentNameParameter != null)
                            {
                                instrumentNameValue = instrumentNameParameter.ValueAsString.TypedValue;
                            }
                            Guid parsedInstrumentID = Guid.Empty;
                            // A parsable instrument ID takes precedence over the name. For
                            // example, ID "abc" together with an InstrumentName fails TryParse,
                            // resets the ID to Guid.Empty and still starts by name. With neither,
                            // the action reports an error and the loop goes on.
                            bool instrumentToStart = !string.IsNullOrEmpty(instrumentNameValue);
                            if (!string.IsNullOrEmpty(instrumentIDValue))
                            {
                                if (Guid.TryParse(instrumentIDValue, out parsedInstrumentID))
                                {
                                    instrumentToStart = true;
                                }
                                else
                                {
                                    parsedInstrumentID = Guid.Empty;
                                }
                            }
                            if (instrumentToStart)
                            {
                                var request = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction3();
                                IHasLockID hasLockID2 = this.Action as IHasLockID;
                                if (hasLockID2 != null)
                                {
                                    request.LockID = hasLockID2.LockID;
                                }
                                // The new state carries only the server park plus either the
                                // instrument ID or the name. Everything else comes from the
                                // runtime parameters below.
                                InterviewState newInterviewState = new InterviewState { ServerPark = currentState.ServerPark };
                                if (!parsedInstrumentID.Equals(Guid.Empty))
                                {
                                    newInterviewState.InstrumentId = parsedInstrumentID;
                                }
                                else
                                {
                                    newInterviewState.InstrumentName = instrumentNameValue;
                                }
                                request.Features = this.Action.Features;
                                // The rest of the action parameters are in textual form.
                                if (surveyAction.KeyValue.TypedValue.Count > 0)
                                {
                                    // Key values are passed on in their string form.
                                    request.KeyValues = new ExplicitEnumerableConvertor<ValuePropertiesObject, string>(vpo => vpo.ValueAsString.TypedValue, (IEnumerable<ValuePropertiesObject>)surveyAction.KeyValue.TypedValue);
                                }
                                if (surveyAction.Fields.TypedValue.Count > 0)
                                {
                                    request.StartFields = (IEnumerable<UntypedFieldData>)new ExplicitEnumerableConvertor<FieldValueObject, UntypedFieldData>(nv => new UntypedFieldData { FieldName = nv.Name.TypedValue, ValueAsString = nv.ValueAsString.TypedValue }, (IEnumerable<FieldValueObject>)surveyAction.Fields.TypedValue);
                                }
                                // Recognised parameter names, compared ignoring case, go either
                                // into the new state or into the request. Unknown names, including
                                // InstrumentName, are ignored, and an AssignMode that does not
                                // parse leaves the request's default.
                                foreach (RuntimeParameterObject parameter in surveyAction.RuntimeParameters.TypedValue)
                                {
                                    string name = parameter.Name.TypedValue;
                                    string value = parameter.ValueAsString.TypedValue;
                                    if (StringComparer.OrdinalIgnoreCase.Equals(name, "DataEntrySettings"))
                                        newInterviewState.DataEntrySettingsName = value;
                                    else
                                        if (StringComparer.OrdinalIgnoreCase.Equals(name, "LayoutSetGroup"))
                                            newInterviewState.LayoutSetGroupName = value;
                                        else
                                            if (StringComparer.OrdinalIgnoreCase.Equals(name, "Language"))
                                                newInterviewState.LanguageName = value;
                                            else
                                                if (StringComparer.OrdinalIgnoreCase.Equals(name, "LayoutSet"))
                                                    request.DesiredLayoutSetName = value;
                                                else
                                                    if (StringComparer.OrdinalIgnoreCase.Equals(name, "StartParallel"))
                                                        request.StartParallelName = value;
                                                    else
                                                        if (StringComparer.OrdinalIgnoreCase.Equals(name, "AssignMode"))
                                                        {
                                                            FieldsAssignMode parsedAssignMode;
                                                            if (Enum.TryParse<FieldsAssignMode>(value, true, out parsedAssignMode))
                                                                request.AssignMode = parsedAssignMode;
                                                        }
                                }
                                request.State = newInterviewState;
                                // The start-page action fills the response itself and the run ends
                                // here, so any actions after StartSurvey are not executed.
                                new DoGoToStartPageAction(request).ExecuteAction(response, currentState.RuleSessionId);
                                return;
                            }
                            else
                            {
                                // Sets an error on the response but keeps executing the remaining
                                // actions.
                                response.GetResult().SetResult(ResultCode.Error);
                                response.GetResult().ErrorMessage = "Invalid Survey ID";
                            }
                            break;
                        case ActionKind.ProcedureCall:
                            // Evaluates the procedure expression. When evaluation succeeds and the
                            // render state's server variables have just been filled, they are
                            // stored in the session cache for the rules session. Exceptions are
                            // caught and ignored, so the remaining actions still run.
                            ProcedureCallAction call = peekAction.Current as ProcedureCallAction;
                            Expression expression = call.Expression.TypedValue;
                            if (expression != null)
                            {
                                try
                                {
                                    object result;
                                    string value;

                                    if (expression.TryEval(call.GetContext(), new PropertyEvaluator(), out result, out value))
                                    {
                                        ServerVariables variables = null;
                                        if (this._renderState != null)
                                        {
                                            variables = this._renderState.ServerVariables;
                                        }
                                        if (variables != null && variables.HasJustBeenFilled())
                                        { // Store runelement's output
                                            SessionStateCache.Instance.SetServerVariables(currentState.RuleSessionId, variables);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            break;
                        case ActionKind.DialNumber:
                            // Needs server variables cached for the session; when there are none,
                            // the action is skipped.
                            ServerVariables serverVariables = SessionStateCache.Instance.GetServerVariables(currentState.RuleSessionId);
                            if (serverVariables == null)
                            {
                                break;
                            }
                            // The dialed number is written into the cached variables first. A
                            // missing call number or dial number defaults to 1, and missing busy
                            // dials default to 0.
                            serverVariables.SetString("Cati.DialedNumber", (peekAction.Current as DialNumberAction).GetNumber());
                            DialNumberAction dialAction = peekAction.Current as DialNumberAction;
                            string mainInstrumentId = serverVariables.GetString("Cati.MainInstrumentId");
                            string primaryKeyValue = serverVariables.GetString("Cati.PrimaryKeyValue");
                            int? callNr = serverVariables.GetNullableNumber("Cati.CallNr");
                            if (null == callNr)
                            {
                                callNr = 1;
                            }
                            int? dialNumber = serverVariables.GetNullableNumber("Cati.DialNr");
                            if (null == dialNumber)
                            {
                                dialNumber = 1;
                            }
                            int? busyDials = serverVariables.GetNullableNumber("Cati.BusyDials");
                            if (null == busyDials)
                            {
                                busyDials = 0;
                            }
                            // Raises the dial-request event, then reports the dialed number to the
                            // Cati service with the counters read above.
                            this.SendDialNumberRequestEvent(this.Action.State, mainInstrumentId, primaryKeyValue, dialAction.GetNumber(), dialAction.GetInterviewer(), dialAction.GetAdditionalInfo());
                            this.SendDialedNumberToCatiService(mainInstrumentId, primaryKeyValue, callNr.Value, dialNumber.Value, busyDials.Value, dialAction.GetNumber());
                            break;
                        default:
                            break;
                    }

                    // Steps past the handled action. When a branch list runs out, enclosing lists
                    // are popped and resumed until one has a next action or only the root list
                    // remains.
                    moveNext = moveNext && peekAction.MoveNext();
                    while (!moveNext && executionStack.Count > 1)
                    {
                        executionStack.Pop();
                        peekAction = executionStack.Peek();
                        moveNext = peekAction.MoveNext();
                    }
                }
            }

            // Applies only to runs that have a load page: the OnLoad constructor, or a custom page
            // resolved by the first constructor. Each branch fills the response completely and
            // returns.
            if ((!routedOnce) && (String.IsNullOrEmpty(customPage)) && this._onLoadPage != null && !lockSession && !navigation)
            { // In this situation no navigation has been made, and the page should be recreated (new data, etc.)
                // Fill the renderstate with the current field.
                if (this._onLoadPage is CustomPageDefinition)
                {
                    CustomPageDefinition customPage2 = this._onLoadPage as CustomPageDefinition;
                    CustomPageHelper.FillInterviewPage(response.PageItf, customPage2);
                    InterviewPageHelper.SetParallels(response, this._renderState);
                    CustomPageHelper.CreateInstrumentSettings(customPage2, currentState, response);
                    return;
                }
                else if (this._onLoadPage is PageDefinition)
                {
                    PageDefinition page3 = this._onLoadPage as PageDefinition;
                    InterviewPageHelper.FillInterviewPage(page3, response.PageItf, this._renderState, this._validatedFieldDictionary, this._definitionResolver);
                    InterviewPageHelper.SetParallels(response, this._renderState);
                    InterviewPageHelper.CreateInstrumentSettings(page3, currentState, response);
                    return;
                }
            }

            // Quit and a finishing Finish keep the state's custom page from being used again.
            if (String.IsNullOrEmpty(customPage))
            { // Overwrite with state's presented custompage
                if (!String.IsNullOrEmpty(currentState.CustomPageName) && !lockSession && !navigation)
                {
                    customPage = currentState.CustomPageName;
                }
            }

            // Reached only when no route ran at all. Routes to the last valid field, or to the
            // last field on the route when there is none. After LastFieldOnRoute the state keeps
            // an empty current field name.
            if (fieldNameResponse == null && !dataIsProcessed)
            { // Only returns fieldName in response if nothing is set yet. 
                PritaNor.Blaise.Runtime.DataContract.Rules.Actions.RouteAction201603 rAction = null;

                if (!String.IsNullOrEmpty(lastValidState.CurrentFieldName))
                {
                    rAction = new GoToFieldAction201603()
                    {
                        CurrentFieldName = lastValidState.CurrentFieldName,
                        TargetFieldName = lastValidState.CurrentFieldName
                    };
                }
                else
                {
                    rAction = new LastFieldOnRouteAction201603();
                }
                this.FillRouteAction(rAction, lastValidState, dataIsProcessed, null, null);
                fieldNameResponse = this.CreateRulesProxy().ExecuteRouteAction201603(rAction);
                if (fieldNameResponse.GetResult().IsSucceeded)
                {
                    routeQueryResponse = fieldNameResponse;
                    FillStateFromFieldNameResponse(currentState, fieldNameResponse, !loadPageUsesState);
                    if (rAction.ActionType == ActionType2.LastFieldOnRoute)
                    {
                        currentState.CurrentFieldName = string.Empty;
                    }
                    Copy(currentState, lastValidState);
                    dataIsProcessed = true;
                }
            }

            // Always set the actual customPage afterwards
            if (!String.IsNullOrEmpty(customPage))
            {
                // But in the case of a custom on load page, the desired page must immeadiately be built (same as while switching languages)
                // But NOT if it was already created with correct data (same effect).
                if (!loadPageUsesState || !(this._onLoadPage is CustomPageDefinition))
                {
                    // When SetCustomPage returns a page the response is complete; a null return
                    // falls through to the page filling below. The last argument tells whether the
                    // requested page equals the one in the state.
                    if (this.SetCustomPage(currentState, response, customPage, true, this.Action.Features, false, null, customPage.Equals(currentState.CustomPageName)) != null) return;
                }
            }

            // Reached when neither Quit nor a finishing Finish occurred; the page is built from
            // the rules result.
            if (!(navigation | lockSession))
            { // Navigating from a field on a page now.
                // Keeps the layout set that lastValidState had before it takes the current one.
                // The value is used to detect a layout-set change and to retry with the old set if
                // filling the page fails.
                string oldALS = lastValidState.ActualLayoutSetName;
                lastValidState.ActualLayoutSetName = currentState.ActualLayoutSetName;
                lastValidState.StyleName = currentState.StyleName;
                BaseDoAction<IMultiPageAction, PageResponse>.RulesResponseFieldNameEmptyAction2 alternativeResponse
                    = null;
                // Only a next-field, last-question or go-to-field move can run past the end of a
                // parallel. For those, an alternative response is prepared for when the rules
                // result has no field name.
                if (actionFound != null && // Something has been found that can cause a jump to another page.
                        (actionFound.ActionType == ActionType2.NextFieldOnRoute || actionFound.ActionType == ActionType2.LastFieldOnRoute || actionFound.ActionType == ActionType2.GoToField))
                {
                    // The fallback captures the field name from before the first explicit route,
                    // while _currentPage is read only when the callback runs.
                    alternativeResponse = this.GetFeaturesEndOfParallelResponse(this.Action.Features, currentFieldName);
                }

                bool customPageSetForSomeReason = false;
                bool sessionExpiredOutOfOnLoad = false;
                if (this._onLoadPage != null && routeQueryResponse != null)
                {
                    // this.Action.State is the same object as currentState, so this compares the
                    // state after all actions with the last successful route. An equal field and
                    // an unchanged layout set allow the load page to be reused.
                    customPageSetForSomeReason = this.Action.State.CurrentFieldName.Equals(lastValidState.CurrentFieldName, StringComparison.OrdinalIgnoreCase)
                         && oldALS.Equals(currentState.ActualLayoutSetName, StringComparison.OrdinalIgnoreCase);
                    if (customPageSetForSomeReason)
                    {
                        if (this._onLoadPage is CustomPageDefinition)
                        {
                            // A custom load page is reused only while it still reflects the state,
                            // and the session-expired flag follows that choice.
                            customPageSetForSomeReason = loadPageUsesState;
                            sessionExpiredOutOfOnLoad = customPageSetForSomeReason;
                        }
                        else
                        {
                            // A normal load page is reused only when nothing routed during the
                            // run. The session-expired flag is set either way.
                            sessionExpiredOutOfOnLoad = true;
                            customPageSetForSomeReason = !routedOnce;
                        }
                    }
                }

                if (customPageSetForSomeReason && this._onLoadPage is CustomPageDefinition)
                {
                    // Rebuilds the custom load page from its definition, using the request's
                    // state.
                    this.SetCustomPage(this.Action.State, response, null, true, null, true, (this._onLoadPage as CustomPageDefinition), false);
                }
                else
                {
                    // Prefers the last successful rules result over a failed one. The load page is
                    // passed only when it is being reused.
                    this.FillPageResponseFromRulesResponse(routeQueryResponse != null ? routeQueryResponse : fieldNameResponse, lastValidState, alternativeResponse, response, previousPageIndex, direction, false, sessionExpiredOutOfOnLoad, customPageSetForSomeReason ? this._onLoadPage as PageDefinition : null, true, true);
                }

                if (!response.GetResult().IsSucceeded && !StringComparer.OrdinalIgnoreCase.Equals(oldALS, lastValidState.ActualLayoutSetName))
                {// If proceeding to lastValidState has not succeeded try to go back to current state.
                    lastValidState.ActualLayoutSetName = oldALS;
                    // The retry uses only the last successful rules result, with the
                    // session-expired flag cleared and no load page.
                    this.FillPageResponseFromRulesResponse(routeQueryResponse, lastValidState, alternativeResponse, response, previousPageIndex, direction, false, false, null, true, false);
                }
                this.CheckLockSessionContinuation();
            }
            else
            {
                if (navigation)
                {
                    // Finish reached the end of the route, so the session is finished with the
                    // last valid state.
                    this.FinishSession(lastValidState, response, this.Action.Features);
                }
                else
                {
                    bool isSessionEnd = false;

                    string endMessage; string description; ICloseSessionAction cAction; IHasLockID hasLockID;
                    // Quit path. Cati survey-end handling runs first and, when it applies, sets
                    // the end-session page on the response.
                    if (this.HandleCatiSurveyEnd(currentState, response, this.Action.Features, PritaNor.Blaise.Runtime.DataContract.Cati.Enums.EndReason.Error, out endMessage, out description))
                    { // If applicable handle End session page settings
                        response.InterviewState = currentState; response.GetResult().SetResult(ResultCode.Success);
                        BasePageDefinition endSessionPage = this.SetCustomPage(currentState, response, TemplateTarget.EndSessionPage, false, this.Action.Features);

                        if (endSessionPage != null && endSessionPage.Control != null)
                        {
                            // isSessionEnd is true when any control on the end-session page has an
                            // event handler for which HasSessionRequiringActions holds. The value
                            // is passed on to DoCloseSessionAction.
                            isSessionEnd =
                                endSessionPage.Control.GetControls(delegate(BaseControl bc)
                                { return bc.Events.Any(h => HasSessionRequiringActions(h)); }, true).Count > 0;
                        }
                    }

                    // Generic behaviour (not cati)
                    cAction = null;
                    hasLockID = this.Action as IHasLockID;
                    // A non-empty lock ID selects the close action that carries the lock;
                    // otherwise the plain close action is used.
                    if (hasLockID != null && !String.IsNullOrEmpty(hasLockID.LockID))
                    {
                        cAction = new DataContract.DataEntry.Actions.CloseSessionAction2() { State = currentState, LockID = hasLockID.LockID };
                    }
                    else
                    {
                        cAction = new DataContract.DataEntry.Actions.CloseSessionAction() { State = currentState };
                    }
                    // Closes the session with a Normal end reason, even though the Cati handling
                    // above used Error.
                    new DoCloseSessionAction(cAction, this.UseDirectAccess, RunsInClient, isSessionEnd, PritaNor.Blaise.Runtime.DataEntry2.ServerEvents.EndReason.Normal).ExecuteAction();
                }
            }
        }

        #region  helpers.
        /// <summary>
        /// Builds the DialNumberRequested Cati event for the main instrument and primary key, adds
        /// the number and extra info, and notifies it for the state's server park.
        /// </summary>
        private void SendDialNumberRequestEvent(InterviewState interviewState, string mainInstrumentId, string primaryKey, string number, string interviewer, string additionalInfo)
        {
            DialNumberRequestedCatiEvent dialNumberRequestEvent = EventsHelper.CreateEvent(CatiEventKind.DialNumberRequested, mainInstrumentId, interviewState, interviewer, primaryKey) as DialNumberRequestedCatiEvent;
            dialNumberRequestEvent.Number = number;
            dialNumberRequestEvent.AdditionalInfo = additionalInfo;
            EventsHelper.NotifyEvent(dialNumberRequestEvent, interviewState.ServerPark, false);
        }
        private void SendDialedNumberToCatiService(string instrumentId, string primaryKey, int callNumber, int dialNumber, int busyDials, string dialedNumber)
        {
            // MainInstrumentId comes from Guid.Parse, which throws when the cached string is not a
            // GUID. The same string is also sent unchanged as InstrumentId.
            SetDialedNumberAction201606 setDialedNumberAction = new SetDialedNumberAction201606()
            {
                MainInstrumentId = Guid.Parse(instrumentId),
                ServerPark = this.Action.State.ServerPark,
                CallNumber = callNumber,
                DialNumber = dialNumber,
                BusyDials = busyDials,
                InstrumentId = instrumentId,
                PrimaryKeyValue = primaryKey,
                DialedNumber = dialedNumber
            };
            this.CreateCatiProxy().SendVoidResponse201606(setDialedNumberAction);
        }
        /// <summary>
        /// Wraps GetEndOfParallelResponse in a callback for a rules result with no field name. The
        /// features and field name are captured now, while _currentPage is read when the callback
        /// runs.
        /// </summary>
        private RulesResponseFieldNameEmptyAction2 GetFeaturesEndOfParallelResponse(Dictionary<string, string> features, string currentFieldName)
        {
            return new RulesResponseFieldNameEmptyAction2(
                   (interviewState, response) =>
                   {
                       this.GetEndOfParallelResponse(interviewState, response, features, this._currentPage, currentFieldName);
                   });
        }
        /// <summary>
        /// Consumes actions from the enumerator on top of the stack, starting at its Current. It
        /// stops when one yields a route, when it reaches a kind it does not handle, or when the
        /// actions run out. The out flag actionPresent says whether Current still holds an
        /// unconsumed action, and direction and previousPageIndex are updated for the caller.
        /// </summary>
        private PritaNor.Blaise.Runtime.DataContract.Rules.Actions.RouteAction201603 ExtractRouteAction(Stack<IEnumerator<Action>> actionsToExecute,
            InterviewState currentState, bool dataIsProcessed, out bool actionPresent, ref NavigationDirection direction, ref int previousPageIndex, out bool isImplicitAction, bool requireAction)
        {
            PritaNor.Blaise.Runtime.DataContract.Rules.Actions.RouteAction201603 routeAction = null;
            bool dataChanged = false;
            bool anyKind = false;
            actionPresent = true;
            // Assignments collect across the pass. Raw string values go to RawFields, and typed
            // values are merged into Fields by FillRouteAction.
            List<UntypedFieldData> assignedFields = new List<UntypedFieldData>();
            List<FieldDataEx> assignedValues = new List<FieldDataEx>();
            IEnumerator<Action> peekAction = actionsToExecute.Peek();
            isImplicitAction = false;
            do
            {
                anyKind = false;
                switch (peekAction.Current.Kind)
                {
                    #region  Field assignment.
                    case ActionKind.AssignField:
                        if (routeAction == null)
                        {
                            AssignFieldAction afA = peekAction.Current as AssignFieldAction;
                            string fieldName = afA.FieldName.TypedValue;
                            // Datavalues as strings can be directly set in the doMethod.
                            if (!afA.Value.HasDefaultValue)
                            {
                                IDataValue dv = afA.GetDataValue();
                                if (dv != null)
                                {
                                    FieldData fd = DataValueConvert.ToFieldData(fieldName, dv);
                                    assignedValues.Add(new FieldDataEx { Answer = fd.Answer, BasicFieldDefinition = fd.BasicFieldDefinition });
                                }
                            }
                            else
                            {
                                assignedFields.Add(new UntypedFieldData { FieldName = fieldName, ValueAsString = afA.ValueAsString.TypedValue });
                            }
                            anyKind = true;
                        }
                        break;
                    #endregion
                    #region  Layout wide settings.
                    // Each layout-wide setting is compared ignoring case and marks dataChanged
                    // only when it differs. The action counts as handled either way, so the pass
                    // continues to the next action.
                    case ActionKind.SetDataEntrySettings:
                        string dataEntrySettings = (peekAction.Current as SetDataEntrySettingsAction).DataEntrySettings.TypedValue;
                        if (!StringComparer.OrdinalIgnoreCase.Equals(dataEntrySettings, currentState.DataEntrySettingsName))
                        {
                            currentState.DataEntrySettingsName = dataEntrySettings;
                            // A change of data entry settings also runs CheckLoginRequired on the
                            // state.
                            CheckLoginRequired(currentState, this.RunsInClient);
                            dataChanged = true;
                        }
                        anyKind = true;
                        break;
                    case ActionKind.SetLanguage:
                        string language = (peekAction.Current as SetLanguageAction).Language.TypedValue;
                        if (!StringComparer.OrdinalIgnoreCase.Equals(language, currentState.LanguageName))
                        {
                            currentState.LanguageName = language;
                            dataChanged = true;
                        }
                        anyKind = true;
                        break;
                    case ActionKind.SetLayoutSetGroup:
                        string layoutSetGroup = (peekAction.Current as SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue;
                        if (!StringComparer.OrdinalIgnoreCase.Equals(layoutSetGroup, currentState.LayoutSetGroupName))
                        {
                            // InitLayoutSet applies the new group; the layout set argument is left
                            // null.
                            InitLayoutSet(currentState, layoutSetGroup, null, this.Action.Features);
                            dataChanged = true;
                        }
                        anyKind = true;
                        break;
                    case ActionKind.SetLayoutSet:
                        string layoutSet = (peekAction.Current as SetLayoutSetAction).LayoutSetName.TypedValue;
                        if (!StringComparer.OrdinalIgnoreCase.Equals(layoutSet, currentState.ActualLayoutSetName))
                        {
                            // InitLayoutSet applies the new layout set; the group argument is left
                            // null.
                            InitLayoutSet(currentState, null, layoutSet, this.Action.Features);
                            dataChanged = true;
                        }
                        anyKind = true;
                        break;
                    case ActionKind.SetDeviceFeatures:
                        SetDeviceFeaturesAction setFeatures = (peekAction.Current as SetDeviceFeaturesAction);
                        string prevLayoutSetGroupName = currentState.LayoutSetGroupName;
                        string prevActualLayoutSetName = currentState.ActualLayoutSetName;
                        // The device features are applied to the current state. Only a change in
                        // the layout set group or the actual layout set counts as a data change.
                        InitLayoutSet(currentState, null, null, setFeatures.Features);
                        if (!StringComparer.OrdinalIgnoreCase.Equals(prevLayoutSetGroupName, currentState.LayoutSetGroupName) ||
                            !StringComparer.OrdinalIgnoreCase.Equals(prevActualLayoutSetName, currentState.ActualLayoutSetName))
                            dataChanged = true;
                        anyKind = true;
                        break;
                    case ActionKind.SetStyle:
                        string style = (peekAction.Current as SetStyleAction).StyleName.TypedValue;
                        if (!StringComparer.OrdinalIgnoreCase.Equals(style, currentState.StyleName))
                        {
                            currentState.StyleName = style;
                            dataChanged = true;
                        }
                        anyKind = true;
                        break;
                    #endregion
                    #region  Page navigation.
                    // From here on, each navigation kind builds one route action, which ends the
                    // pass. The direction is changed only while it is still Neutral.
                    case ActionKind.FirstPage:
                        routeAction = new FirstFieldOnRouteAction201603();
                        anyKind = true;
                        UpdateNavigagationDirection(ref direction, NavigationDirection.Backward);
                        break;
                    // Routes on from the field that GetLastRoutedSubmittedField picks from the
                    // data submitted for the current field's page. With no page or no data, it
                    // routes on from the current field. The direction and page index are updated
                    // only when there is a current field.
                    case ActionKind.NextPage:
                        string currentFieldName = currentState.CurrentFieldName;
                        if (!String.IsNullOrEmpty(currentState.CurrentFieldName))
                        {
                            UpdateNavigagationDirection(ref direction, NavigationDirection.Forward);
                            PageDefinition pd = GetPageDefinition(currentState.CurrentFieldName, currentState);
                            this._currentPage = pd;
                            if (pd != null)
                            {
                                if (previousPageIndex == 0) previousPageIndex = pd.PageObjects.PageIndex;
                                FieldDataExCollection fieldDataCollection = GetFieldDataList(currentState, this.Action.InterviewData, pd);
                                if (fieldDataCollection != null && fieldDataCollection.ContainsData)
                                {
                                    string lastField = GetLastRoutedSubmittedField(pd, fieldDataCollection.FieldData);
                                    if (!string.IsNullOrEmpty(lastField))
                                    {
                                        currentFieldName = lastField;
                                    }
                                }
                            }
                        }
                        routeAction = new NextFieldOnRouteAction201603() { CurrentFieldName = currentFieldName };
                        anyKind = true;
                        break;
                    // The page is looked up only to seed an unknown previous page index and
                    // _currentPage.
                    case ActionKind.NextField:
                        routeAction = new NextFieldOnRouteAction201603() { CurrentFieldName = currentState.CurrentFieldName };
                        UpdateNavigagationDirection(ref direction, NavigationDirection.Forward);
                        if (previousPageIndex == 0 && !String.IsNullOrEmpty(currentState.CurrentFieldName))
                        {
                            PageDefinition pd = GetPageDefinition(currentState.CurrentFieldName, currentState);
                            this._currentPage = pd;
                            if (pd != null)
                            {
                                previousPageIndex = pd.PageObjects.PageIndex;
                            }
                        }
                        anyKind = true;
                        break;
                    // Like NextField but backward; _currentPage is not set here.
                    case ActionKind.PreviousField:
                        routeAction = new PreviousFieldOnRouteAction201603() { CurrentFieldName = currentState.CurrentFieldName };
                        UpdateNavigagationDirection(ref direction, NavigationDirection.Backward);
                        if (previousPageIndex == 0 && !String.IsNullOrEmpty(currentState.CurrentFieldName))
                        {
                            PageDefinition pd = GetPageDefinition(currentState.CurrentFieldName, currentState);
                            if (pd != null)
                            {
                                previousPageIndex = pd.PageObjects.PageIndex;
                            }
                        }
                        anyKind = true;
                        break;
                    // Re-routes to the current field, or to the last field when there is none,
                    // which refreshes the page in place.
                    case ActionKind.CurrentPage:
                        if (!String.IsNullOrEmpty(currentState.CurrentFieldName))
                        {
                            routeAction = new GoToFieldAction201603()
                            {
                                CurrentFieldName = currentState.CurrentFieldName,
                                TargetFieldName = currentState.CurrentFieldName
                            };
                        }
                        else
                        {
                            routeAction = new LastFieldOnRouteAction201603();
                        }
                        anyKind = true;
                        break;
                    // Routes backward from the first field of the current page, so the route
                    // leaves that page. Without a current field, it routes back from the empty
                    // name and the direction stays unchanged.
                    case ActionKind.PreviousPage:
                        string prevFieldName = currentState.CurrentFieldName;
                        if (!String.IsNullOrEmpty(currentState.CurrentFieldName))
                        {
                            UpdateNavigagationDirection(ref direction, NavigationDirection.Backward);
                            PageDefinition pd = GetPageDefinition(currentState.CurrentFieldName, currentState);
                            if (pd != null)
                            {
                                previousPageIndex = pd.PageObjects.PageIndex;
                                prevFieldName = GetFirstFieldName(pd); // This prevents 'question jumps, because the last visited may be within a question
                            }
                        }
                        routeAction = new PreviousFieldOnRouteAction201603() { CurrentFieldName = prevFieldName };
                        anyKind = true;
                        break;
                    case ActionKind.LastPage:
                        routeAction = new LastFieldOnRouteAction201603();
                        UpdateNavigagationDirection(ref direction, NavigationDirection.Forward);
                        anyKind = true;
                        break;
                    // GotoField does not change the direction.
                    case ActionKind.GotoField:
                        GotoFieldAction gFA = peekAction.Current as GotoFieldAction;
                        routeAction = new GoToFieldAction201603()
                        {
                            TargetFieldName = gFA.FieldName.TypedValue,
                            CurrentFieldName = currentState.CurrentFieldName
                        };
                        anyKind = true;
                        break;
                    case ActionKind.SuppressSignal:
                        SuppressSignalAction cA = peekAction.Current as SuppressSignalAction;
                        routeAction = new PritaNor.Blaise.Runtime.DataContract.Rules.Actions.SuppressSignalAction201603() { CheckName = cA.CheckName.TypedValue, CurrentFieldName = currentState.CurrentFieldName };
                        anyKind = true;
                        break;
                    case ActionKind.GotoBlockField:
                        GotoBlockFieldAction gBlFA = peekAction.Current as GotoBlockFieldAction;
                        routeAction = new GotoBlockFieldChildAction201603()
                        {
                            BlockFieldName = gBlFA.FieldName.TypedValue,
                            CurrentFieldName = currentState.CurrentFieldName
                        };
                        anyKind = true;
                        break;
                    case ActionKind.GotoGroup:
                        GotoGroupAction gA = peekAction.Current as GotoGroupAction;
                        routeAction = new GotoGroupChildAction201603()
                        {
                            GroupName = gA.GroupName.TypedValue,
                            CurrentFieldName = currentState.CurrentFieldName
                        };
                        anyKind = true;
                        break;
                    // Unlike LastPage, this route may leave the current parallel.
                    case ActionKind.GotoParallelEnd:
                        routeAction = new LastFieldOnRouteAction201603() { AllowLeaveParallel = true };
                        UpdateNavigagationDirection(ref direction, NavigationDirection.Forward);
                        anyKind = true;
                        break;
                    #endregion
                    #region  Conditional.
                    // The condition is evaluated now, and the chosen branch is pushed; the
                    // MoveNext below steps onto its first action. An empty branch is popped at
                    // once, and the enclosing list continues after the Conditional.
                    case ActionKind.Conditional:
                        ConditionalAction cond = peekAction.Current as ConditionalAction;
                        if (cond.Condition.TypedValue)
                        {
                            peekAction = cond.ThenBranch.TypedValue.GetEnumerator();
                        }
                        else
                        {
                            peekAction = cond.ElseBranch.TypedValue.GetEnumerator();
                        }
                        actionsToExecute.Push(peekAction);
                        anyKind = true;
                        break;
                    #endregion
                }
                // Only handled actions are advanced. An unhandled kind stays Current for
                // ExecuteAction's switch, and the pass ends because anyKind is false.
                if (anyKind)
                {
                    actionPresent = peekAction.MoveNext();
                    while (!actionPresent && actionsToExecute.Count > 1)
                    {
                        actionsToExecute.Pop();
                        peekAction = actionsToExecute.Peek();
                        actionPresent = peekAction.MoveNext();
                    }
                }
            } while ((anyKind && actionPresent) && routeAction == null);
            // There may be implicit actions, when actions just return field names (while presenting)
            if (routeAction == null)
            {
                // For example, a lone SetLanguage that changes the language sets dataChanged, and
                // a GoToField to the current field lets the rules service answer under the new
                // state. A SetStyle with an unchanged style still routes when it is the last
                // action and no explicit route came before it.
                if (((requireAction && anyKind) || (assignedFields.Count > 0) || (assignedValues.Count > 0)) || dataChanged)
                {
                    isImplicitAction = true;
                    if (!String.IsNullOrEmpty(currentState.CurrentFieldName))
                    {
                        routeAction = new GoToFieldAction201603()
                        {
                            CurrentFieldName = currentState.CurrentFieldName,
                            TargetFieldName = currentState.CurrentFieldName
                        };
                    }
                    else
                    {
                        routeAction = new LastFieldOnRouteAction201603() { AllowLeaveParallel = true };
                    }
                }
            }
            // Set additional state for route action with remote state service.
            if (routeAction != null)
            {
                // The assignments collected in this pass travel with whichever route action was
                // built.
                this.FillRouteAction(routeAction, currentState, dataIsProcessed, assignedFields, assignedValues);
            }

            return routeAction;
        }
        /// <summary>
        /// The first direction set in a run wins. For example, PreviousPage followed by NextField
        /// keeps Backward.
        /// </summary>
        private static void UpdateNavigagationDirection(ref NavigationDirection direction, NavigationDirection current)
        {
            if (direction == NavigationDirection.Neutral)
            {
                direction = current;
            }
        }
        /// <summary>
        /// Adds the rules state and the layout set group as the active mode, and raw assignments
        /// only when there are any. The request's interview fields and suppressed checks are added
        /// only while the data is still unprocessed. Typed assigned values are placed before any
        /// request fields in one combined list.
        /// </summary>
        private void FillRouteAction(PritaNor.Blaise.Runtime.DataContract.Rules.Actions.RouteAction201603 routeAction, InterviewState currentState, bool dataIsProcessed, List<UntypedFieldData> assignedFields, List<FieldDataEx> assignedValues)
        {
            routeAction.State = CreateRulesState(currentState);
            routeAction.ActiveMode = currentState.LayoutSetGroupName;
            // Only send appropriate fields that could have been changed.
            if (assignedFields != null && assignedFields.Count > 0)
            {
                routeAction.RawFields = assignedFields;
            }
            if (!dataIsProcessed)
            {
                routeAction.Fields = this.Action.InterviewData.Fields;
                routeAction.SuppressedChecks = this.Action.InterviewData.SuppressedChecks;
            }
            if (assignedValues != null && assignedValues.Count > 0)
            {// Only for temporary storage in Screenstate
                // With no request fields, the typed values form a new collection of their own.
                if (routeAction.Fields == null)
                {
                    routeAction.Fields = new FieldDataExCollection() { FieldData = assignedValues };
                }
                else
                {
                    if (routeAction.Fields.ContainsData)
                    {
                        foreach (FieldDataEx fd in routeAction.Fields.FieldData)
                        {
                            assignedValues.Add(fd);
                        }
                    }
                    routeAction.Fields.FieldData = assignedValues;
                }
            }
        }
        #endregion
    }
}
