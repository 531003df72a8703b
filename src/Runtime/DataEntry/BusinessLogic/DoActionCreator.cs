/*
 * Turns incoming data-entry action requests into executable do-action objects for the response
 * type S. Each factory method works out what kind of action it was given, from an enum tag or from
 * its runtime class, and builds the matching do-action. It then copies UseDirectAccess and
 * RunsInClient onto that object and also writes the static EventsHelper.RunsInClient, so each
 * successful creation overwrites that shared flag. Create and Create2 throw when an action type
 * has no case or when the built object does not fit the requested interface for S. Both Create3
 * overloads return null for an action they do not recognise. Create2 first maps three generations
 * of action-type enums onto ActionType3 through GetActionType.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    /// <summary>
    /// This class creates DoActions.
    /// Do not add new code into this class, use only for existing code. All new code is in either DoActionCreator2 or {intrumentPackageName}.Do.
    /// </summary>
    /// <typeparam name="S"></typeparam>
    public class DoActionCreator<S> where S : IInterviewResponse
    {
        /// <summary>
        /// Dispatches on the declared action.ActionType tag, not on the runtime class. A case
        /// builds its do-action only if the action really is the matching concrete class. The built
        /// object must also implement IDoAction&lt;S&gt; for the caller's S. If either check fails,
        /// result stays null and the check after the switch turns that into a
        /// NotSupportedException.
        /// </summary>
        public static DoActions.IDoAction<S> Create(BaseAction action, bool useDirectAccess, bool runsInClient)
        {
            // Checked first because the switch reads action.ActionType, and the error messages
            // read it too.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Stays null unless a case both matches the runtime class and survives the
            // IDoAction<S> cast; the null check after the switch relies on this.
            DoActions.IDoAction<S> result = null;
            switch (action.ActionType)
            {
                case ActionType.GoToNextPage:
                    // If the tag says GoToNextPage but the object is another class, the `as` gives
                    // null and the case falls through to break with no do-action.
                    var gotonextpageaction = action as GoToNextPageAction;
                    if (gotonextpageaction != null)
                    {
                        // The trailing `as` cast yields null, not an exception, when this
                        // do-action type does not implement IDoAction<S> for the chosen S.
                        result = new DoActions.PageResponseDoActions.DoGoToNextPageAction(gotonextpageaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.GoToPreviousPage:
                    var gotopreviouspageaction = action as GoToPreviousPageAction;
                    if (gotopreviouspageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToPreviousPageAction(gotopreviouspageaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.GoToEnd:
                    var gotoendpageaction = action as GoToEndPageAction;
                    if (gotoendpageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToEndPageAction(gotoendpageaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.Validate:
                    var validateaction = action as ValidateAction;
                    if (validateaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoValidateAction(validateaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.Abort:
                    var abortaction = action as AbortAction;
                    if (abortaction != null)
                    {
                        // This constructor takes only the action; the direct-access and client
                        // flags reach it only through the property assignments after the switch.
                        result = new DoActions.DoVoidResponseActions.DoAbortAction(abortaction) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.GoToStartPage:
                    var gotostartpageaction = action as GoToStartPageAction;
                    if (gotostartpageaction != null)
                    {
                        // The start-page do-action is built from the action alone; useDirectAccess
                        // is applied afterwards like for every other result.
                        result = new DoActions.PageResponseDoActions.DoGoToStartPageAction(gotostartpageaction) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.GoToFieldPage:
                    var gotofieldpageaction = action as GoToFieldPageAction;
                    if (gotofieldpageaction != null)
                    {
                        // The third constructor argument is always false from this factory.
                        result = new DoActions.PageResponseDoActions.DoGoToFieldPageAction(gotofieldpageaction, useDirectAccess, false) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SetParallel:
                    var setparallelaction = action as SetParallelAction;
                    if (setparallelaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetParallelAction(setparallelaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SetLanguage:
                    var setlanguageaction = action as SetLanguageAction;
                    if (setlanguageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetLanguageAction(setlanguageaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SetLayoutSetGroup:
                    var setlayoutsetgroupaction = action as SetLayoutSetGroupAction;
                    if (setlayoutsetgroupaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetLayoutSetGroupAction(setlayoutsetgroupaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SetLayoutSet:
                    var setlayoutsetaction = action as SetLayoutSetAction;
                    if (setlayoutsetaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetLayoutSetAction(setlayoutsetaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SetDeviceFeatures:
                    var setdevicefeaturesaction = action as SetDeviceFeaturesAction;
                    if (setdevicefeaturesaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetDeviceFeaturesAction(setdevicefeaturesaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SetStyle:
                    var setstyleaction = action as SetStyleAction;
                    if (setstyleaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetStyleAction(setstyleaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SaveData:
                    var savedataaction = action as SaveDataAction;
                    if (savedataaction != null)
                    {
                        // Save-data do-actions built here get an empty string and three nulls for
                        // their remaining constructor parameters; Create3 passes the same values.
                        result = new DoActions.DoVoidResponseActions.DoSaveDataAction(savedataaction, useDirectAccess, String.Empty, null, null, null) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.LoadData:
                    var loaddataaction = action as LoadDataAction;
                    if (loaddataaction != null)
                    {
                        // Load-data is the only case here that builds from the data-response
                        // do-actions.
                        result = new DoActions.DoDataResponseActions.DoLoadDataAction(loaddataaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.DeleteData:
                    var deletedataaction = action as DeleteDataAction;
                    if (deletedataaction != null)
                    {
                        // Delete-data takes only the action; its flags come from the assignments
                        // at the end.
                        result = new DoActions.DoVoidResponseActions.DoDeleteDataAction(deletedataaction) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.SelectRecord:
                    var selectrecordaction = action as SelectRecordAction;
                    if (selectrecordaction != null)
                    {
                        result =
                            new DoActions.PageResponseDoActions.DoSelectRecordAction(selectrecordaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.ReadExternalRecords:
                    var readexternalrecordsaction = action as ReadExternalRecordsAction;
                    if (readexternalrecordsaction != null)
                    {
                        // Reading external records yields a do-action from the data-rows response
                        // group, so it only passes the cast for an S that group supports.
                        result =
                            new DoActions.DoDataRowsResponseActions.DoReadExternalRecordsAction(readexternalrecordsaction) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.MultiPage:
                    var multipageaction = action as MultiPageAction;
                    if (multipageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoMultiPageAction(multipageaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.CloseSession:
                    var closesessionaction = (action as CloseSessionAction);
                    if (closesessionaction != null)
                    {
                        // Closing a session here always passes false and EndReason.Normal,
                        // together with both caller flags; the Create3 overloads pass the same
                        // fixed values.
                        result = new DoActions.DoVoidResponseActions.DoCloseSessionAction(closesessionaction, useDirectAccess, runsInClient, false, EndReason.Normal) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.DeleteInstrumentSessions:
                    var deleteinstrumentsessionsaction = (action as DeleteInstrumentSessionsAction);
                    if (deleteinstrumentsessionsaction != null)
                    {
                        // Deleting instrument sessions is built from the action alone.
                        result = new DoActions.DoVoidResponseActions.DoDeleteInstrumentSessionsAction(deleteinstrumentsessionsaction) as DoActions.IDoAction<S>;
                    }
                    break;
                case ActionType.GoToFirstPage:
                    var gotofirstpageaction = action as GoToFirstPageAction;
                    if (gotofirstpageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToFirstPageAction(gotofirstpageaction, useDirectAccess) as DoActions.IDoAction<S>;
                    }
                    break;
                default:
                    // Any ActionType value without a case ends here. Enum.GetName returns null for
                    // a numeric value with no named member, and the message then ends with nothing
                    // after the colon.
                    throw new NotImplementedException("Unknown type: " + Enum.GetName(typeof(ActionType), action.ActionType));
            }

            // One exception covers two causes: the runtime class did not match the tag, or the
            // do-action does not implement IDoAction<S> for this S. The message names both the tag
            // and S to help tell them apart.
            if (result == null)
            {
                throw new NotSupportedException("NotSupported for this actiontype " + Enum.GetName(typeof(ActionType), action.ActionType) + " and response S " + typeof(S));
            }

            // Set on every result, including those whose constructor already received
            // useDirectAccess, so the caller's value is the one that holds.
            result.UseDirectAccess = useDirectAccess;
            result.RunsInClient = runsInClient;
            // This is a static on EventsHelper, not on the result. Every successful call here, in
            // Create2, in Create3 or in CreateDoGoToStartPageAction2 overwrites it for all users
            // of EventsHelper.
            EventsHelper.RunsInClient = runsInClient;
            return result;
        }

        /// <summary>
        /// Maps any action onto ActionType3. It checks IHasActionType3, then IHasActionType2, then
        /// BaseAction. Older enums are converted by member name, not by number. Example: an
        /// ActionType2 member named GoToNextPage becomes ActionType3.GoToNextPage even if their
        /// numbers differ. If ActionType3 has no member of that name, Enum.Parse throws
        /// ArgumentException. If the old value has no name, GetName gives null and Parse throws
        /// ArgumentNullException.
        /// </summary>
        internal static ActionType3 GetActionType(IBaseAction action) {
            // Tested first, so an action that exposes both ActionType3 and ActionType2 is
            // classified by its ActionType3 value.
            if (action is IHasActionType3) {
                return (action as IHasActionType3).ActionType;
            }

            ActionType2 actionType;
            if (action is IHasActionType2) {
                var actionType2 = action as IHasActionType2;
                actionType = actionType2.ActionType;
                return (ActionType3)Enum.Parse(typeof(ActionType3), Enum.GetName(typeof(ActionType2), actionType));
            }

            // An action that carries none of the three type sources cannot be classified and is
            // rejected here.
            if (!(action is BaseAction)) {
                throw new ArgumentException("DoActionCreator.GetActionType: Unexpected action");
            }
            
            var baseaction = action as BaseAction;

            var atype = baseaction.ActionType;
            // Same by-name conversion as for ActionType2, applied to the oldest enum read from
            // BaseAction.ActionType.
            return (ActionType3)Enum.Parse(typeof(ActionType3), Enum.GetName(typeof(ActionType), atype));
        }
        /// <summary>
        /// Interface-based counterpart of Create that builds IDoAction2&lt;S&gt; results. Only
        /// page-navigation and page-setting actions have cases. Save, load, delete, abort,
        /// close-session and external-record actions reach the default branch and throw
        /// NotImplementedException. As in Create, a failed interface cast or a do-action that is
        /// not IDoAction2&lt;S&gt; leaves result null and ends in NotSupportedException.
        /// </summary>
        public static DoActions.IDoAction2<S> Create2(IBaseAction action, bool useDirectAccess, bool runsInClient)
        {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            DoActions.IDoAction2<S> result = null;

            // Done before the switch so actions from all three enum generations share one set of
            // cases; GetActionType can itself throw for unclassifiable actions.
            var actionType = GetActionType(action);

            switch (actionType)
            {
                case ActionType3.GoToNextPage:
                    // Cases cast to the action interface rather than a concrete class, so any
                    // implementation of IGoToNextPageAction is accepted.
                    var gotonextpageaction = action as IGoToNextPageAction;
                    if (gotonextpageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToNextPageAction(gotonextpageaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.GoToPreviousPage:
                    var gotopreviouspageaction = action as IGoToPreviousPageAction;
                    if (gotopreviouspageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToPreviousPageAction(gotopreviouspageaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.GoToEnd:
                    var gotoendpageaction = action as IGoToEndPageAction;
                    if (gotoendpageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToEndPageAction(gotoendpageaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.Validate:
                    var validateaction = action as IValidateAction;
                    if (validateaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoValidateAction(validateaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.GoToStartPage:
                    // This case casts to the concrete GoToStartPageAction class, not to an
                    // interface. Another class carrying the GoToStartPage tag leaves result null
                    // and ends in NotSupportedException. CreateDoGoToStartPageAction2 accepts the
                    // IGoToStartPageAction interface instead.
                    var gotostartpageaction = action as GoToStartPageAction;
                    if (gotostartpageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToStartPageAction(gotostartpageaction) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.GoToFieldPage:
                    var gotofieldpageaction = action as IGoToFieldPageAction;
                    if (gotofieldpageaction != null)
                    {
                        // The third argument is always false here as well.
                        result = new DoActions.PageResponseDoActions.DoGoToFieldPageAction(gotofieldpageaction, useDirectAccess, false) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SetParallel:
                    var setparallelaction = action as ISetParallelAction;
                    if (setparallelaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetParallelAction(setparallelaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SetLanguage:
                    var setlanguageaction = action as ISetLanguageAction;
                    if (setlanguageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetLanguageAction(setlanguageaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SetLayoutSetGroup:
                    var setlayoutsetgroupaction = action as ISetLayoutSetGroupAction;
                    if (setlayoutsetgroupaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetLayoutSetGroupAction(setlayoutsetgroupaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SetLayoutSet:
                    var setlayoutsetaction = action as ISetLayoutSetAction;
                    if (setlayoutsetaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetLayoutSetAction(setlayoutsetaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SetDeviceFeatures:
                    var setdevicefeaturesaction = action as ISetDeviceFeaturesAction;
                    if (setdevicefeaturesaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetDeviceFeaturesAction(setdevicefeaturesaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SetStyle:
                    var setstyleaction = action as ISetStyleAction;
                    if (setstyleaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoSetStyleAction(setstyleaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.SelectRecord:
                    var selectrecordaction = action as ISelectRecordAction;
                    if (selectrecordaction != null)
                    {
                        result =
                            new DoActions.PageResponseDoActions.DoSelectRecordAction(selectrecordaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.MultiPage:
                    var multipageaction = action as IMultiPageAction;
                    if (multipageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoMultiPageAction(multipageaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.GoToFirstPage:
                    var gotofirstpageaction = action as IGoToFirstPageAction;
                    if (gotofirstpageaction != null)
                    {
                        result = new DoActions.PageResponseDoActions.DoGoToFirstPageAction(gotofirstpageaction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                // Block-field and group navigation have cases only in this factory; Create has no
                // equivalent branches for them.
                case ActionType3.GotoBlockField:
                    var gotoBlockFieldPageAction = action as IGotoBlockFieldPageAction;
                    if (gotoBlockFieldPageAction != null) {
                        result = new DoActions.PageResponseDoActions.DoGotoBlockFieldPageAction(gotoBlockFieldPageAction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                case ActionType3.GotoGroup:
                    var gotoGroupPageAction = action as IGotoGroupPageAction;
                    if (gotoGroupPageAction != null) {
                        result = new DoActions.PageResponseDoActions.DoGotoGroupPageAction(gotoGroupPageAction, useDirectAccess) as DoActions.IDoAction2<S>;
                    }
                    break;
                default:
                    // Unlike Create, the message names the ActionType3 value computed by
                    // GetActionType, not the value stored on the action.
                    throw new NotImplementedException("Unknown dataentry actiontype: " + Enum.GetName(typeof(ActionType3), actionType));
            }

            // Reached with null for the same two reasons as in Create.
            if (result == null)
            {
                throw new NotSupportedException("NotSupported for this actiontype " + Enum.GetName(typeof(ActionType3), actionType) + " and response S " + typeof(S));
            }

            // Flags are applied after construction and the shared EventsHelper flag is
            // overwritten, exactly as in Create.
            result.UseDirectAccess = useDirectAccess;
            result.RunsInClient = runsInClient;
            EventsHelper.RunsInClient = runsInClient;
            return result;
        }

        /// <summary>
        /// Chooses a void-response do-action by testing the runtime class in a fixed order: save,
        /// delete data, delete instrument sessions, close session. The first match wins. No
        /// matching class, or a do-action that is not IDoAction&lt;S&gt;, returns null instead of
        /// throwing, so callers must check the result.
        /// </summary>
        public static DoActions.IDoAction<S> Create3(VoidResponseAction2 action, bool useDirectAccess, bool runsInClient) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            DoActions.IDoAction<S> result = null;
            var savedataaction2 = action as SaveDataAction2;
            if (savedataaction2 != null) {
                // Uses the same empty string and nulls for the trailing arguments as the save case
                // in Create.
                result = new DoActions.DoVoidResponseActions.DoSaveDataAction(savedataaction2, useDirectAccess, String.Empty, null, null, null) as DoActions.IDoAction<S>;
            } else {
                var deletedataaction2 = action as DeleteDataAction2;
                if (deletedataaction2 != null) {
                    result = new DoActions.DoVoidResponseActions.DoDeleteDataAction(deletedataaction2) as DoActions.IDoAction<S>;
                } else {
                    var deleteinstrumentsessionsaction2 = action as DeleteInstrumentSessionsAction2;
                    if (deleteinstrumentsessionsaction2 != null) {
                        result = new DoActions.DoVoidResponseActions.DoDeleteInstrumentSessionsAction(deleteinstrumentsessionsaction2) as DoActions.IDoAction<S>;
                    } else {
                        var closesessionaction2 = action as CloseSessionAction2;
                        if (closesessionaction2 != null) {
                            // Closing a session passes runsInClient into the constructor and again
                            // through the property afterwards.
                            result = new DoActions.DoVoidResponseActions.DoCloseSessionAction(closesessionaction2, useDirectAccess, runsInClient, false, EndReason.Normal) as DoActions.IDoAction<S>;
                        }
                    }
                }
            }

            // Flags and the shared EventsHelper value are touched only when an action was built,
            // so an unrecognised action leaves EventsHelper.RunsInClient unchanged.
            if (result != null)
            {
                result.UseDirectAccess = useDirectAccess;
                result.RunsInClient = runsInClient;
                EventsHelper.RunsInClient = runsInClient;
            }
            return result;
        }

        /// <summary>
        /// Same chained class tests for the 201606 action family, with two extra branches at the
        /// end for dialling a number and recording a dialled number. As in the other overload, null
        /// comes back for any unmatched class instead of an exception.
        /// </summary>
        public static DoActions.IDoAction<S> Create3(VoidResponseAction201606 action, bool useDirectAccess, bool runsInClient) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            DoActions.IDoAction<S> result = null;
            var savedataaction = action as SaveDataAction201606;
            if (savedataaction != null) {
                result = new DoActions.DoVoidResponseActions.DoSaveDataAction(savedataaction, useDirectAccess, String.Empty, null, null, null) as DoActions.IDoAction<S>;
            } else {
                var deletedataaction = action as DeleteDataAction201606;
                if (deletedataaction != null) {
                    result = new DoActions.DoVoidResponseActions.DoDeleteDataAction(deletedataaction) as DoActions.IDoAction<S>;
                } else {
                    var deleteinstrumentsessionsaction = action as DeleteInstrumentSessionsAction201606;
                    if (deleteinstrumentsessionsaction != null) {
                        result = new DoActions.DoVoidResponseActions.DoDeleteInstrumentSessionsAction(deleteinstrumentsessionsaction) as DoActions.IDoAction<S>;
                    } else {
                        var closesessionaction = action as CloseSessionAction201606;
                        if (closesessionaction != null) {
                            result = new DoActions.DoVoidResponseActions.DoCloseSessionAction(closesessionaction, useDirectAccess, runsInClient, false, EndReason.Normal) as DoActions.IDoAction<S>;
                        } else {
                            var dialnumberaction = action as DialNumberAction201606;
                            if (dialnumberaction != null) {
                                // Dialling is built from the action alone; its flags come only
                                // from the assignments after the chain.
                                result = new DoActions.DoVoidResponseActions.DoDialNumberAction(dialnumberaction) as DoActions.IDoAction<S>;
                            } else {
                                var setdialednumberaction = action as SetDialedNumberAction201606;
                                if (setdialednumberaction != null) {
                                    // Last branch of the chain; anything still unmatched here
                                    // leaves result null.
                                    result = new DoActions.DoVoidResponseActions.DoSetDialedNumberAction(setdialednumberaction) as DoActions.IDoAction<S>;
                                }
                            }
                        }
                    }
                }
            }

            // Same guard as the other overload: nothing is stamped, and the static flag is left
            // alone, when no do-action was built.
            if (result != null)
            {
                result.UseDirectAccess = useDirectAccess;
                result.RunsInClient = runsInClient;
                EventsHelper.RunsInClient = runsInClient;
            }
            return result;
        }

        /// <summary>
        /// Builds the start-page do-action straight from the interface, with no enum dispatch. It
        /// is the interface-typed counterpart of the GoToStartPage case in Create2, which only
        /// accepts the concrete class.
        /// </summary>
        public static DoActions.IDoAction2<S> CreateDoGoToStartPageAction2(IGoToStartPageAction action, bool useDirectAccess, bool runsInClient)
        {
            if (action == null) {
                throw new ArgumentNullException("action");
            }

            // The constructor receives only the action; both flags are applied below.
            var gotostartpageaction = new DoActions.PageResponseDoActions.DoGoToStartPageAction(action) as DoActions.IDoAction2<S>;
            gotostartpageaction.UseDirectAccess = useDirectAccess;
            gotostartpageaction.RunsInClient = runsInClient;
            // Overwrites the shared static flag just as the other factories do.
            EventsHelper.RunsInClient = runsInClient; 
            return gotostartpageaction;
        }

        /// <summary>
        /// Stream actions always yield an IDoAction2&lt;IStreamResponse&gt;, whatever S is. This
        /// factory takes no flags and sets none, neither on the result nor on
        /// EventsHelper.RunsInClient. It does no null or type check, so an action that is not a
        /// PrintAction reaches the PrintDoAction constructor as null.
        /// </summary>
        public static DoActions.IDoAction2<IStreamResponse> Create(StreamResponseAction action)
        {
            return new PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DoActions.StreamDoActions.PrintDoAction(action as PrintAction);
        }
    }
}
