/*
 * Runs the shared steps behind every data-entry action that takes an action object carrying an
 * InterviewState and answers with a page response. The state is checked, then copied into the
 * smaller state objects that the rules, data and instrument-definition services expect, with
 * service results copied back. Page definitions arrive as gzip-compressed XML and are sent to the
 * rules service for validated fields before rendering; a page with a relevant onload event is
 * handed to DoMultiPageAction instead of being filled directly. Key-value start-up adds record
 * locking, loading, session-cache moves and event notification. The UseDirectAccess and
 * RunsInClient flags pick the service proxies and are passed to every nested action built here.
 */
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.InstrumentDefinition.XmlSerializers;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Runtime.Cati.ClientProxy;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoDataResponseActions;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using IBaseAction = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
using DataEntrySettings = PritaNor.Blaise.Instrument.Settings.DataEntrySettings;
using VoidResponse = PritaNor.Blaise.Runtime.DataContract.Data.VoidResponse;
using IHasActiveMode = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.IHasActiveMode;
using SetParallelAction4 = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.SetParallelAction4;
using IHasLockID = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IHasLockID;
using DataResponse2 = PritaNor.Blaise.Runtime.DataContract.DataEntry2.DataResponse2;
using ClassificationField = PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields.ClassificationField;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions
{
    /// <summary>
    /// Base for the concrete action handlers: T is the incoming action, whose State must be set,
    /// and S is the response type that ExecuteAction returns. The constructor's checks let every
    /// instance member dereference Action.State, and its ServerPark, without its own null check.
    /// </summary>
    internal abstract class BaseDoAction<T, S> : IDoAction<S>, IHasUseDirectAccess, IHasRunsInClient
        where T : IBaseAction
        where S : IInterviewResponse
    {
        /// <summary>
        /// Assigned only by the constructor and read through the Action property, so the action and
        /// its state stay the same object for the whole lifetime of the handler.
        /// </summary>
        private T _action;

        /// <summary>
        /// Each subclass runs its action here and returns the finished response, usually by
        /// combining the helpers below.
        /// </summary>
        public abstract S ExecuteAction();

        /// <summary>
        /// Rejects a null action and an action without state, because every proxy factory below
        /// reads Action.State.ServerPark.
        /// </summary>
        protected BaseDoAction(T action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (action.State == null)
            {
                throw new ArgumentException("The state for the action cannot be null");
            }

            _action = action;
        }

        /// <summary>
        /// Accessor for action target
        /// </summary>
        protected T Action
        {
            get
            {
                return _action;
            }
        }

        #region checks

        /// <summary>
        /// Throwing form of the login check: a non-success code becomes an ArgumentException
        /// carrying the placeholder error text, so callers that cannot return a code still stop.
        /// </summary>
        internal static void CheckLoginRequired(InterviewState interviewState, bool runsInClient)
        {
            string errorMessage;
            int result = CheckLoginRequired(interviewState, out errorMessage, runsInClient);
            if (result != (int)StandardErrorCode.Succeeded)
            {
                throw new ArgumentException(errorMessage);
            }
        }

        /// <summary>
        /// Loads the data-entry settings named in the state and stores their CATI flag on
        /// interviewState.IsCati as a side effect, on both the server and client paths. On the
        /// server (runsInClient false) it always returns Succeeded once the settings load. In the
        /// client it returns NonCatiServer for a CATI setup; otherwise it tries to open a data
        /// proxy and returns ServerAccessDenied when none is created. A security denial while
        /// creating the proxy becomes a login-required fault.
        /// </summary>
        internal static int CheckLoginRequired(InterviewState interviewState, out string errorMessage, bool runsInClient=false)
        {
            errorMessage = null;

            if (interviewState.DataEntrySettingsName == null)
            {
                throw new ArgumentNullException("interviewState.DataEntrySettingsName");
            }

            var dataEntrySettings = GetDataEntrySettings(interviewState);
            // Must run before the runsInClient test below, because that test reads the flag just
            // written.
            interviewState.IsCati = dataEntrySettings.UseCati;

            if (runsInClient && interviewState.IsCati)
            {
                errorMessage = GetSystemErrorText("errNonCatiServer");
                return (int)ErrorCode.NonCatiServer;    // client cannot run this
            }

            var loginRequired = dataEntrySettings.LoginRequired;

            if (runsInClient)
            {
                // check if login is required
                // we can do more checks here - but this is the minimum
                try
                {
                    bool useFallBack;
                    DataServerVersion serverVersion;
                    // The method is static and has no instance flag, so it passes true for direct
                    // access here; only proxy creation matters, and the proxy itself is not kept.
                    var dataService = ProxyManager.CreateDataProxy(interviewState.ServerPark, true, out useFallBack, out serverVersion);
                    if (dataService == null)
                    {
                        errorMessage = GetSystemErrorText("errServerAccessDenied");
                        return (int)ErrorCode.ServerAccessDenied;
                    }
                }
                catch (SecurityAccessDeniedException)
                {
                    // Turns the security exception into a FaultException with the fault code
                    // "action_requires_login", so the calling side can tell a missing login apart
                    // from other failures.
                    ThrowLoginRequiredException();
                }
            }
            return (int)StandardErrorCode.Succeeded;
        }

        private static void ThrowLoginRequiredException()
        {
            throw new FaultException("Login required", new FaultCode("action_requires_login"));
        }

        /// <summary>
        /// Throwing form of the state check, used where only an exception can stop the action.
        /// </summary>
        protected static void CheckInterviewState(InterviewState interviewState, bool allowInit)
        {
            string errorMessage;
            int result = CheckInterviewState(interviewState, allowInit, out errorMessage);
            if (result != (int)StandardErrorCode.Succeeded)
            {
                throw new ArgumentException(errorMessage);
            }
        }

        /// <summary>
        /// Null state and a null LayoutSetGroupName always throw. Without allowInit the parallel
        /// and language names must also be set, and no settings are read. With allowInit those two
        /// may still be missing, and the login check runs instead, which also needs
        /// DataEntrySettingsName and can set IsCati. Example: allowInit true in the client with a
        /// CATI settings entry returns NonCatiServer and an error text, and throws nothing.
        /// </summary>
        protected static int CheckInterviewState(InterviewState interviewState, bool allowInit, out string errorMessage, bool runsInClient = false)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            if (interviewState.LayoutSetGroupName == null)
            {
                throw new ArgumentNullException("interviewState.LayoutSetGroupName");
            }

            if (!allowInit)
            {
                // Only null is rejected: an empty string passes, and IsMainParallel treats "" as
                // the main parallel.
                if (interviewState.ParallelName == null)
                {
                    throw new ArgumentNullException("interviewState.ParallelName");
                }

                if (interviewState.LanguageName == null)
                {
                    throw new ArgumentNullException("interviewState.LanguageName");
                }
            }

            if (allowInit)
            {
                return CheckLoginRequired(interviewState, out errorMessage, runsInClient);
            }
            errorMessage = null;
            return (int)StandardErrorCode.Succeeded;
        }

        #endregion

        #region process fields

        /// <summary>
        /// Merges start fields by name, ignoring case. With first [A=1, B=2] and second [b=3, C=4],
        /// overwriteWithSecond true gives [A=1, B=3, C=4], and false gives [A=1, B=2, C=4]. An
        /// overwrite changes ValueAsString on the object that came from the first collection,
        /// because AddRange copies references and the caller sees the change. If one collection is
        /// null the other is returned as the same instance, not copied; if both are null the result
        /// is null.
        /// </summary>
        public static IEnumerable<UntypedFieldData> MergeStartFields(IEnumerable<UntypedFieldData> firstCollection, IEnumerable<UntypedFieldData> secondCollection, bool overwriteWithSecond = true)
        {
            if (firstCollection != null && secondCollection != null)
            {
                List<UntypedFieldData> mergedList = new List<UntypedFieldData>();
                mergedList.AddRange(firstCollection);

                foreach (var untypedField in secondCollection)
                {
                    // Linear search through the growing list, so a duplicate name later in the
                    // second collection matches the entry added earlier and overwrites it again
                    // when overwriteWithSecond is set.
                    var foundUntypedField = mergedList.Find(x => x.FieldName.Equals(untypedField.FieldName, StringComparison.OrdinalIgnoreCase));
                    if (foundUntypedField != null)
                    {
                        if (overwriteWithSecond)
                        {
                            foundUntypedField.ValueAsString = untypedField.ValueAsString;
                        }
                    }
                    else
                    {
                        mergedList.Add(untypedField);
                    }
                }
                return mergedList;
            }
            else
            {
                if (firstCollection != null)
                {
                    return firstCollection;
                }

                if (secondCollection != null)
                {
                    return secondCollection;
                }
            }
            return null;
        }

        #endregion


        #region locking

        /// <summary>
        /// Both null and empty lock IDs are rejected with ArgumentNullException.
        /// </summary>
        protected static void CheckLockID(string lockID)
        {
            if (string.IsNullOrEmpty(lockID))
            {
                throw new ArgumentNullException("lockID");
            }
        }

        /// <summary>
        /// Passes a null lock ID on to EndLockSession; this works because EndLockSession, unlike
        /// ContinueLockSession, does not check the ID.
        /// </summary>
        internal VoidResponse RemoveAllLocks()
        {
            return EndLockSession(null);
        }

        /// <summary>
        /// Builds a data-service state from the current interview state and sends an end-session
        /// lock action. The proxy is cast to the extended service interface that accepts lock
        /// actions, so a proxy that lacks that interface fails with InvalidCastException.
        /// </summary>
        internal VoidResponse EndLockSession(string lockID)
        {
            EndSessionAction action = new EndSessionAction();
            action.State = CreateDataState(Action.State);
            action.LockID = lockID;
            return ((IDataServiceDecember2013)CreateDataProxy()).ExecuteVoidLockAction(action);
        }

        /// <summary>
        /// Needs a non-empty lock ID, then sends a continue-session action through the same
        /// extended data interface as EndLockSession.
        /// </summary>
        internal VoidResponse ContinueLockSession(string lockID)
        {
            CheckLockID(lockID);

            ContinueSessionAction action = new ContinueSessionAction();
            action.State = CreateDataState(Action.State);
            action.LockID = lockID;
            return ((IDataServiceDecember2013)CreateDataProxy()).ExecuteVoidLockAction(action);
        }

        /// <summary>
        /// Lock request: the timeout is in whatever unit GetLockID produces, which is seconds.
        /// </summary>
        internal VoidResponse2 ExecuteLockDataAction2(DataKey dataKey, string lockID, int lockTimeout)
        {
            return ExecuteLockDataAction2(dataKey, lockID, false, lockTimeout);
        }

        /// <summary>
        /// Unlock request: the timeout is left at its default of 0.
        /// </summary>
        internal VoidResponse2 ExecuteUnlockDataAction2(DataKey dataKey, string lockID)
        {
            return ExecuteLockDataAction2(dataKey, lockID, true);
        }

        /// <summary>
        /// Returns null without calling the service when there is no key or no lock ID, so callers
        /// must either check first, as LockDataKey does, or ignore the result.
        /// </summary>
        private VoidResponse2 ExecuteLockDataAction2(DataKey dataKey, string lockID, bool unLock, int lockTimeout = 0)
        {
            if (dataKey != null && !string.IsNullOrEmpty(lockID))
            {
                LockDataAction201606 action = new LockDataAction201606();
                action.State = CreateDataState(Action.State);
                action.DataKey = dataKey;
                action.LockID = lockID;
                action.LockTimeout = lockTimeout;

                action.Unlock = unLock;

                return CreateDataProxy().ExecuteVoidResponseAction201606(action);
            }
            return null;
        }

        /// <summary>
        /// Keeps the record lock session alive only outside the PRIMARY parallel, and only when the
        /// action both asks to preserve the lock and carries a non-empty lock ID. That guard means
        /// ContinueLockSession's own ID check can never throw here.
        /// </summary>
        internal void CheckLockSessionContinuation()
        {
            if (!IsPrimaryKeyParallel(Action.State))
            {
                var preserveLockAction = Action as IHasPreserveRecordLock;
                if (preserveLockAction != null && preserveLockAction.PreserveRecordLock)
                {
                    var lockIDAction = Action as IHasLockID;
                    if (lockIDAction != null && !string.IsNullOrEmpty(lockIDAction.LockID))
                    {
                        ContinueLockSession(lockIDAction.LockID);
                    }
                }
            }
        }

        #endregion

        #region update interviewstate from static sources

        /// <summary>
        /// The group name is replaced only when at least one of the two names is non-empty, but the
        /// layout set name is always replaced, even by an empty string. The instrument definition
        /// service then initialises the state. Its resulting group, layout set and style names are
        /// written back into interviewState, so the values in the service's response win over what
        /// was requested.
        /// </summary>
        protected static void InitLayoutSet(InterviewState interviewState, string layoutSetGroupName, string desiredLayoutSetName, Dictionary<string, string> features)
        {

            var instrumentDefinitionServiceProxy = ProxyManager.CreateInstrumentDefinitionServiceClientProxy();
            var instrumentDefinitionState = CreateInstrumentDefinitionState(interviewState);

            if (!string.IsNullOrEmpty(layoutSetGroupName) || !string.IsNullOrEmpty(desiredLayoutSetName))
            {
                instrumentDefinitionState.LayoutSetGroupName = layoutSetGroupName;
            }

            instrumentDefinitionState.LayoutSetName = desiredLayoutSetName;

            // prima initialiseer dan de laysetgroup
            var response = instrumentDefinitionServiceProxy.InitializeInstrumentDefinitionState3(instrumentDefinitionState, false, features, null, interviewState.StyleName);
            // Only the three values read from this response state and the style name are copied
            // back; the rest of interviewState is left as it was.
            var newState = response.State;


            interviewState.LayoutSetGroupName = newState.LayoutSetGroupName;
            interviewState.ActualLayoutSetName = newState.LayoutSetName;
            interviewState.StyleName = response.StyleName;
        }

        #endregion

        #region move state

        /// <summary>
        /// Convenience overload that drops the fallback flag; the proxy is chosen from the action's
        /// server park and UseDirectAccess.
        /// </summary>
        internal IDataService CreateDataProxy()
        {
            bool useFallBack;
            return CreateDataProxy(out useFallBack);
        }

        /// <summary>
        /// Same proxy choice, also telling the caller whether the proxy manager fell back to
        /// another connection route.
        /// </summary>
        internal IDataService CreateDataProxy(out bool useFallBack)
        {
            DataServerVersion serverVersion;
            return ProxyManager.CreateDataProxy(Action.State.ServerPark, UseDirectAccess, out useFallBack, out serverVersion);
        }

        /// <summary>
        /// Also reports the data server version, for callers that choose action types by server
        /// capability.
        /// </summary>
        internal IDataService CreateDataProxy(out bool useFallBack, out DataServerVersion serverVersion)
        {
            return ProxyManager.CreateDataProxy(Action.State.ServerPark, UseDirectAccess, out useFallBack, out serverVersion);
        }

        /// <summary>
        /// Creates the fallback data proxy for the action's server park; UseDirectAccess is not
        /// consulted here.
        /// </summary>
        internal IDataService CreateDataProxyForFallback()
        {
            return ProxyManager.CreateDataProxyForFallback(Action.State.ServerPark);
        }

        /// <summary>
        /// CATI proxy for the action's server park; the server version is read and discarded.
        /// </summary>
        internal ICatiDataService CreateCatiProxy()
        {
            CatiServerVersion serverVersion;
            return ProxyManager.CreateCatiProxy(Action.State.ServerPark, UseDirectAccess, out serverVersion);
        }

        internal ICatiDataService CreateCatiProxy(out CatiServerVersion serverVersion)
        {
            return ProxyManager.CreateCatiProxy(Action.State.ServerPark, UseDirectAccess, out serverVersion);
        }

        /// <summary>
        /// The rules proxy depends only on UseDirectAccess, not on the server park.
        /// </summary>
        internal IRulesService CreateRulesProxy()
        {
            return ProxyManager.CreateRulesProxy(UseDirectAccess);
        }

        /// <summary>
        /// Copies only what the rules service needs: identity, language, parallel, session and mode
        /// flags. Layout set, current field, form ID and custom page are left out, so rules calls
        /// cannot see or change them.
        /// </summary>
        protected static RulesState CreateRulesState(InterviewState interviewState)
        {
            return new RulesState
            {
                DataEntrySettingsName = interviewState.DataEntrySettingsName,

                InstrumentName = interviewState.InstrumentName,
                InstrumentId = interviewState.InstrumentId,
                LanguageName = interviewState.LanguageName,
                ParallelName = interviewState.ParallelName,

                RuleSessionId = interviewState.RuleSessionId,
                SessionMode = interviewState.SessionMode,

                IsCati = interviewState.IsCati,
                IsCawi = interviewState.IsCawi,
                ServerPark = interviewState.ServerPark
            };
        }

        /// <summary>
        /// Returns a new state holding a property-by-property copy; changing the copy's scalar
        /// fields does not touch the original.
        /// </summary>
        protected static InterviewState Copy(InterviewState interviewState)
        {
            InterviewState newState = new InterviewState();
            Copy(interviewState, newState);
            return newState;
        }

        /// <summary>
        /// Copies only the listed properties. StyleName, for one, is not among them, so a state
        /// built with Copy starts without the style that InitLayoutSet may have set on the source.
        /// </summary>
        protected static void Copy(InterviewState source, InterviewState target)
        {
            target.DataEntrySettingsName = source.DataEntrySettingsName;

            target.InstrumentName = source.InstrumentName;
            target.InstrumentId = source.InstrumentId;
            target.LanguageName = source.LanguageName;
            target.ParallelName = source.ParallelName;

            target.RuleSessionId = source.RuleSessionId;
            target.SessionMode = source.SessionMode;

            target.IsCati = source.IsCati;
            target.IsCawi = source.IsCawi;

            target.LayoutSetGroupName = source.LayoutSetGroupName;
            target.ActualLayoutSetName = source.ActualLayoutSetName;

            target.CurrentFieldName = source.CurrentFieldName;
            target.FormID = source.FormID;
            target.ServerPark = source.ServerPark;

            target.CustomPageName = source.CustomPageName;
        }

        /// <summary>
        /// Data-service view of the state: identity, language, parallel, rule session, form ID and
        /// server park, without settings name or layout information.
        /// </summary>
        protected static DataState CreateDataState(InterviewState interviewState)
        {
            DataState state = new DataState();

            state.InstrumentName = interviewState.InstrumentName;
            state.InstrumentId = interviewState.InstrumentId;
            state.LanguageName = interviewState.LanguageName;
            state.ParallelName = interviewState.ParallelName;
            state.RuleSessionId = interviewState.RuleSessionId;
            state.FormID = interviewState.FormID;
            state.ServerPark = interviewState.ServerPark;

            return state;
        }

        /// <summary>
        /// Instrument-definition view of the state; note that ActualLayoutSetName is mapped to the
        /// service's LayoutSetName.
        /// </summary>
        protected static InstrumentDefinitionState CreateInstrumentDefinitionState(InterviewState interviewState)
        {
            InstrumentDefinitionState state = new InstrumentDefinitionState();

            state.InstrumentName = interviewState.InstrumentName;
            state.InstrumentId = interviewState.InstrumentId;
            state.LanguageName = interviewState.LanguageName;
            state.ParallelName = interviewState.ParallelName;
            state.LayoutSetGroupName = interviewState.LayoutSetGroupName;
            state.LayoutSetName = interviewState.ActualLayoutSetName;
            state.DataEntrySettingsName = interviewState.DataEntrySettingsName;

            state.IsCati = interviewState.IsCati;

            return state;
        }

        #endregion

        #region PageDefinition


        #region get

        /// <summary>
        /// Turns gzip-compressed XML bytes into an object; null content gives null without logging.
        /// Serializers for the three page types come from their shared helper methods; any other
        /// type gets a new XmlSerializer on every call. The type test is exact equality, so a
        /// subclass of PageDefinition takes the generic branch.
        /// </summary>
        private static object DeserializeStreamedXml(Type expectedType, byte[] content)
        {
            if (content == null)
            {
                return null;
            }
            Logger.Log(string.Format("Create xmlserializer for: {0}", expectedType));

            XmlSerializer serializer = null;

            if (expectedType == typeof(PageDefinition))
            {
                serializer = PageDefinitionSerializer.GetXmlSerializer();
            }
            else if (expectedType == typeof(CustomPageDefinition))
            {
                serializer = CustomPageDefinitionSerializer.GetXmlSerializer();
            }
            else if (expectedType == typeof(DatamodelDefinition))
            {
                serializer = DatamodelDefinitionSerializer.GetXmlSerializer();
            }
            else
            {
                serializer = new XmlSerializer(expectedType);
            }
            Logger.Log("xmlserializer created");

            // The XML is read straight from the decompression stream, so nothing is buffered in
            // full after decompression; disposing the gzip stream also disposes the memory stream
            // it wraps.
            using (MemoryStream memoryStream = new MemoryStream(content))
            {
                Logger.Log("Decompressing content");
                using (GZipStream objGZIPStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    Logger.Log("Deserializing content");
                    return serializer.Deserialize(objGZIPStream);
                }
            }
        }
        /// <summary>
        /// Fetches the streamed page for the field from the instrument definition service and
        /// deserialises it. When a data model travels with the page, it is deserialised too,
        /// adapted to the current layout set group and attached to the page objects. The method
        /// never returns null: a missing page raises an exception naming the field, instrument,
        /// parallel and layout set.
        /// </summary>
        protected static PageDefinition GetPageDefinition(string fieldName, InterviewState interviewState)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentNullException("pageDefinition");
            }
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            InstrumentDefinitionState stateIn = CreateInstrumentDefinitionState(interviewState);
            var proxy = ProxyManager.CreateInstrumentDefinitionServiceClientProxy();
            Logger.Log("GetStreamedInterviewPage begin");
            StreamedInterviewPage streamedInterviewPage = proxy.GetStreamedInterviewPage(stateIn, fieldName);
            Logger.Log("GetStreamedInterviewPage end");
            PageDefinition pageDefinition = null;

            if (streamedInterviewPage != null)
            {
                // Deserialisation errors are written to the console, including one level of inner
                // message, and then thrown again to the caller.
                try
                {
                    Logger.Log("Deserialize PageDefinition begin");
                    pageDefinition = (PageDefinition)DeserializeStreamedXml(typeof(PageDefinition), streamedInterviewPage.Page);
                    Logger.Log("Deserialize PageDefinition end");
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    if (e.InnerException != null)
                    {
                        Console.WriteLine(e.InnerException.Message);
                    }
                    throw e;
                }
                // Runs only after the page deserialised, so pageDefinition is set; ApplyMode must
                // run before the model is attached so the page sees the mode-adjusted data model.
                if (streamedInterviewPage.Datamodel != null)
                {
                    DatamodelDefinition datamodelDefinition = (DatamodelDefinition)DeserializeStreamedXml(typeof(DatamodelDefinition), streamedInterviewPage.Datamodel);
                    datamodelDefinition.ApplyMode(interviewState.LayoutSetGroupName);
                    pageDefinition.PageObjects.Datamodel = datamodelDefinition;
                }
            }

            if (pageDefinition == null)
            {
                throw new Exception(string.Format("Cannot find PageDefinition for FieldName '{0}',  instrument '{1}', parallel '{2}',layoutset {3}", fieldName, interviewState.InstrumentName, interviewState.ParallelName, interviewState.ActualLayoutSetName));
            }
            return pageDefinition;
        }

        /// <summary>
        /// Refuses a page without route items, then extracts from interviewData the field values
        /// that match the page's route items.
        /// </summary>
        protected static FieldDataExCollection GetFieldDataList(InterviewState interviewState, InterviewData interviewData, PageDefinition pageDefinition)
        {
            List<RouteItemDefinition> elements = pageDefinition.PageObjects?.RouteItems;
            if (elements == null || elements.Count == 0)
            {
                throw new Exception("Page Definition found is insufficiently filled: No elements present");
            }

            return FieldDataHelper.ExtractFieldDataList(interviewData, elements);
        }

        protected static string GetFirstFieldName(PageDefinition pageDefinition)
        {
            return GetFirstFieldName(pageDefinition.PageObjects.RouteItems);
        }

        /// <summary>
        /// The first route item that is a field or a group decides the result; other item kinds are
        /// skipped. A group is searched recursively, and its answer is returned even if a later
        /// sibling field exists. Example: [Group{F1, F2}, F3] gives "F1". A group holding no field
        /// throws instead of going on to F3, and so does a list with no field or group.
        /// </summary>
        protected static string GetFirstFieldName(IEnumerable<RouteItemDefinition> elements)
        {
            foreach (RouteItemDefinition element in elements)
            {
                if (element is FieldDefinition)
                {
                    return element.Name;
                }
                var groupDefinition = element as GroupDefinition;
                if (groupDefinition != null)
                {
                    return GetFirstFieldName(groupDefinition.RouteItems);
                }
            }
            throw new Exception("Page Definition found has a non-standard structure");
        }

        #endregion

        #region top level

        /// <summary>
        /// Flattens the route tree depth-first: each field becomes a name plus converted value
        /// type, and every other item is handled as a group. The group is recorded as a filter and
        /// its children are visited with the same isSection flag, so everything below a section is
        /// marked as a section.
        /// </summary>
        private static void AddRouteItemDefinitions(List<RouteItemDefinition> routeItems, List<BasicFieldDefinition> fieldDefList, List<RouteItemFilter> blockNames, List<RouteItemFilter> groupNames, bool isSection)
        {
            if (routeItems != null)
            {
                foreach (var routeItem in routeItems)
                {
                    var fieldDefinition = routeItem as FieldDefinition;
                    if (fieldDefinition != null)
                    {
                        fieldDefList.Add(new BasicFieldDefinition(fieldDefinition.Name, DataContractConvert.ToFieldDefinitionType(fieldDefinition.ValueType.DataType)));
                    }
                    else
                    {
                        var groupDefinition = routeItem as GroupDefinition;
                        AddGroupDefinition(groupDefinition, blockNames, groupNames, isSection);
                        AddRouteItemDefinitions(groupDefinition.RouteItems, fieldDefList, blockNames, groupNames, isSection);
                    }
                }
            }
        }

        /// <summary>
        /// Records the group as a filter whose GetIsAllowed equals isSection. Block fields go to
        /// blockNames and every other structure to groupNames, which later become the action's
        /// BlockFieldFilter and GroupFilter.
        /// </summary>
        private static void AddGroupDefinition(GroupDefinition groupDef, List<RouteItemFilter> blockNames, List<RouteItemFilter> groupNames, bool isSection)
        {
            var routeItemFilter = new RouteItemFilter
            {
                Name = groupDef.Name,
                GetIsAllowed = isSection
            };

            var structure = groupDef.ObjectStructure;
            if (structure == ObjectStructure.BlockField)
            {
                blockNames.Add(routeItemFilter);
            }
            else
            {
                groupNames.Add(routeItemFilter);
            }
        }

        #endregion

        #region rules validation

        /// <summary>
        /// Newer validation action that can also be allowed to run on a finished session; it is
        /// filled the same way as the older one.
        /// </summary>
        protected static ValidateRecordAction3 CreateValidateRecordAction3(PageDefinition pageDefinition, InterviewState interviewState, bool allowFinishedSession)
        {
            ValidateRecordAction3 action = new ValidateRecordAction3()
            {
                AllowFinishedSession = allowFinishedSession
            };

            FillRecordAction(pageDefinition, interviewState, action);

            return action;
        }

        /// <summary>
        /// Older validation action, used by the GetFilledPageDefinition overload without an
        /// action-result output.
        /// </summary>
        protected static ValidateRecordAction2 CreateValidateRecordAction(PageDefinition pageDefinition, InterviewState interviewState)
        {
            ValidateRecordAction2 action = new ValidateRecordAction2();

            FillRecordAction(pageDefinition, interviewState, action);

            return action;
        }

        /// <summary>
        /// Gathers everything the rules service must evaluate for one page. Top-level route items
        /// are added with isSection false; each section is added as a filter with isSection true
        /// and then walked. The page's FieldNames entries follow, then the rules state. Sections
        /// must be non-null whenever PageObjects is set.
        /// </summary>
        private static void FillRecordAction(PageDefinition pageDefinition, InterviewState interviewState, IValidateRecordAction2 validationAction)
        {
            if (pageDefinition == null)
            {
                throw new ArgumentNullException("pageDefinition");
            }
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }


            List<BasicFieldDefinition> fieldDefList = new List<BasicFieldDefinition>();
            List<RouteItemFilter> blockNames = new List<RouteItemFilter>();
            List<RouteItemFilter> groupNames = new List<RouteItemFilter>();

            if (pageDefinition.PageObjects != null)
            {
                AddRouteItemDefinitions(pageDefinition.PageObjects.RouteItems, fieldDefList, blockNames, groupNames, false);
                foreach (var section in pageDefinition.PageObjects.Sections)
                {
                    AddGroupDefinition(section, blockNames, groupNames, true);
                    AddRouteItemDefinitions(section.RouteItems, fieldDefList, blockNames, groupNames, true);
                }
            }

            // FieldNames entries are appended after the route-tree fields without removing
            // duplicates, so a name found in both places is sent twice.
            if (pageDefinition.FieldNames.Count > 0)
            {
                foreach (FieldRef fieldRef in pageDefinition.FieldNames)
                {
                    fieldDefList.Add(new BasicFieldDefinition(fieldRef.FieldName, DataContractConvert.ToFieldDefinitionType(fieldRef.DataType)));
                }
            }

            // Only the rules subset of the interview state is attached, built by CreateRulesState.
            validationAction.State = CreateRulesState(interviewState);
            validationAction.FieldDefinitions = fieldDefList;
            validationAction.GroupFilter = groupNames;
            validationAction.BlockFieldFilter = blockNames;
        }

        /// <summary>
        /// Returns null for a custom page without fields, so callers must handle a missing action;
        /// GetFilledCustomPageDefinition then fills the page without rules data.
        /// </summary>
        protected static ValidateRecordAction2 CreateValidateRecordAction(CustomPageDefinition pageDefinition, InterviewState interviewState)
        {
            if (pageDefinition == null)
            {
                throw new ArgumentNullException("pageDefinition");
            }
            if (pageDefinition.Fields.Count == 0)
            {
                return null;
            }

            ValidateRecordAction2 action = new ValidateRecordAction2();

            FillRecordAction(pageDefinition, interviewState, action);

            return action;
        }

        /// <summary>
        /// Same null-for-no-fields rule as the older overload, with the finished-session flag
        /// added.
        /// </summary>
        protected static ValidateRecordAction3 CreateValidateRecordAction3(CustomPageDefinition pageDefinition, InterviewState interviewState, bool allowFinishedSession)
        {
            if (pageDefinition == null)
            {
                throw new ArgumentNullException("pageDefinition");
            }
            if (pageDefinition.Fields.Count == 0)
            {
                return null;
            }

            ValidateRecordAction3 action = new ValidateRecordAction3
            {
                AllowFinishedSession = allowFinishedSession
            };

            FillRecordAction(pageDefinition, interviewState, action);

            return action;
        }

        /// <summary>
        /// Custom pages carry a flat field list, so only field definitions are sent; the group and
        /// block filters stay at their defaults.
        /// </summary>
        private static void FillRecordAction(CustomPageDefinition pageDefinition, InterviewState interviewState, IValidateRecordAction2 validationAction)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            var fieldDefList = new List<BasicFieldDefinition>();
            foreach (var fieldDef in pageDefinition.Fields)
            {
                fieldDefList.Add(new BasicFieldDefinition(fieldDef.Name, DataContractConvert.ToFieldDefinitionType(fieldDef.ValueType.DataType)));
            }

            validationAction.State = CreateRulesState(interviewState);
            validationAction.FieldDefinitions = fieldDefList;
        }

        #endregion

        #endregion

        #region InterviewState

        /// <summary>
        /// Overload for callers that do not need the instrument configuration.
        /// </summary>
        internal static DataEntrySettings GetDataEntrySettings(InterviewState interviewState)
        {
            IInstrumentConfiguration configuration;
            return GetDataEntrySettings(interviewState, out configuration);
        }

        /// <summary>
        /// Resolves the instrument configuration from the instrument ID, opens its meta file
        /// through ManagerFactory, reads the settings entry named in the state and parses its
        /// content. Nothing is cached in this code, so each call repeats the whole lookup; an empty
        /// settings name throws before any of it.
        /// </summary>
        internal static DataEntrySettings GetDataEntrySettings(InterviewState interviewState, out IInstrumentConfiguration configuration)
        {
            if (string.IsNullOrEmpty(interviewState.DataEntrySettingsName))
            {
                throw new ArgumentException("Empty DataEntrySettingsName in InterviewState");
            }

            var configurationLogic = new ConfigurationLogic();
            configuration = configurationLogic.GetInstrumentConfiguration(interviewState.InstrumentId.ToString());
            
            ManagerFactory factory = new ManagerFactory(configuration.MetaFileName, true);
            var des = factory.DataEntrySettingsInfoManager.ReadByName(interviewState.DataEntrySettingsName);

            DataEntrySettings settings = new DataEntrySettings();
            settings.ReadFromString(des.Content);

            return settings;
        }

        /// <summary>
        /// Copies back what the rules service may have changed, including parallel and language, so
        /// later page lookups use the rules' choice.
        /// </summary>
        protected static void FillStateFromRulesState(InterviewState interviewState, RulesState rulesState)
        {
            interviewState.RuleSessionId = rulesState.RuleSessionId;
            interviewState.SessionMode = rulesState.SessionMode;
            interviewState.ParallelName = rulesState.ParallelName;
            interviewState.LanguageName = rulesState.LanguageName;
            interviewState.DataEntrySettingsName = rulesState.DataEntrySettingsName;
        }

        /// <summary>
        /// Also moves the current field to the one the rules chose; the custom page name is cleared
        /// by default, so the rules' field page is shown instead of a stale custom page.
        /// </summary>
        protected static void FillStateFromFieldNameResponse(InterviewState state, FieldNameResponse201603 fieldNameResponse, bool clearCustomPageName = true)
        {
            FillStateFromRulesState(state, fieldNameResponse.RulesState);
            state.CurrentFieldName = fieldNameResponse.FieldName;
            if (clearCustomPageName)
            {
                state.CustomPageName = null;
            }
        }

        /// <summary>
        /// Turns a rules navigation result into a page. A null response is allowed only with
        /// allowNullRulesResponse, and then the state is used as it stands. A failed result is
        /// copied into the response and ends the method. An empty current field calls
        /// emptyNameAction, if given. stateOnly stops after the state update. A custom page name
        /// set by the rules is tried first, with mustExist false, so a missing custom page falls
        /// back to the field page. The field page is then filled via the rules and either run
        /// through its onload event or rendered directly.
        /// </summary>
        protected void FillPageResponseFromRulesResponse(FieldNameResponse201603 rulesResponse, InterviewState state,
            RulesResponseFieldNameEmptyAction2 emptyNameAction, IPageResponse response, int previousPageIndex = 0, PritaNor.Blaise.Layout.Shared.NavigationDirection direction = NavigationDirection.Neutral, bool stateOnly = false, bool skipOnLoad=false, PageDefinition onloadPage=null, bool clearCustomPageName = true, bool allowNullRulesResponse=false)
        {
            // check the response state
            if (rulesResponse == null)
            {
                if (!allowNullRulesResponse)
                {
                    throw new Exception("RouteAction response is null");
                }
            }
            else if (rulesResponse.Result ==null)
            {
                throw new Exception("RouteAction result response is null");
            }

            // Set before any early return, so even a failed or state-only response carries the
            // (possibly updated) state back to the caller.
            response.InterviewState = state;

            if (rulesResponse != null)
            {
                response.GetResult().SetResult(rulesResponse.Result);
                if (!rulesResponse.GetResult().IsSucceeded)
                {
                    return;
                }

                // Runs only on success, so a failed rules call leaves the state's field, session
                // and parallel untouched.
                FillStateFromFieldNameResponse(state, rulesResponse, clearCustomPageName);
            }

            if (string.IsNullOrEmpty(state.CurrentFieldName))
            {
                if (emptyNameAction == null)
                {
                    return;
                }
                // The delegate decides what an empty field name means, for example an
                // end-of-questionnaire page; without one the response holds only state and result.
                emptyNameAction(state, response);
            }
            else
            {
                if (stateOnly)
                {
                    // do not fill pageresponse only state
                    return;
                }

                if (!String.IsNullOrEmpty(state.CustomPageName))
                {
                    // as instructed by rules, navigate to CustomPage
                    var customResponse = SetCustomPage(state, response, state.CustomPageName, false);
                    // A non-null result means the custom page was rendered; null means it was not
                    // found, and the normal field page below is built instead.
                    if (customResponse != null)
                    {
                        return;
                    }
                }

                RenderState renderState;
                DefinitionResolver definitionResolver;
                Dictionary<string, IValidatedField2> validatedFieldDictionary;
                PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2 actionResult;
                // onloadPage lets a caller reuse a definition it already has instead of fetching
                // it again; the action result from validation is copied into the response even
                // when no page comes back.
                var pageDefinition = GetFilledPageDefinition(state, previousPageIndex, direction, out renderState, out definitionResolver, out validatedFieldDictionary, out actionResult, onloadPage);
                response.GetResult().SetResult(actionResult);
                if (pageDefinition != null)
                {
                    // skipOnLoad stops an onload event from starting itself again when this method
                    // is reached from inside an onload run.
                    if (!skipOnLoad && pageDefinition.OnLoad.Actions.IsRelevant)
                    {
                        // the page has an onload event - execute the onload event
                        MultiPageAction201606 newAction = new MultiPageAction201606();
                        newAction.State = state;
                        // The onload run gets the same state object and an empty data set, plus
                        // the current lock ID and preserve flag, so locks carry into the nested
                        // action.
                        newAction.InterviewData = new InterviewData();
                        AddLockInfo(newAction);

                        DoMultiPageAction doMultipageResponse = new DoMultiPageAction(newAction, pageDefinition, renderState, validatedFieldDictionary, definitionResolver, UseDirectAccess, RunsInClient);
                        doMultipageResponse.ExecuteAction(response);
                    }
                    else
                    {
                        // Normal render order: page content, then instrument settings, then the
                        // parallel tabs taken from the render state.
                        InterviewPageHelper.FillInterviewPage(pageDefinition, response.PageItf, renderState, validatedFieldDictionary, definitionResolver);

                        InterviewPageHelper.CreateInstrumentSettings(pageDefinition, state, response);

                        InterviewPageHelper.SetParallels(response, renderState);
                    }
                }
            }
        }

        /// <summary>
        /// For that the current fieldname in the interviewstate and returns the pagedefinition filled from the rules
        /// </summary>
        protected PageDefinition GetFilledPageDefinition(InterviewState state, int previousPageIndex, NavigationDirection direction, 
            out RenderState renderState)
        {
            // Older overload: validates through the earlier rules call and returns null when that
            // call fails. Only the render state is given back; the definition resolver and
            // validated-field dictionary it builds are discarded.
            renderState = null;
            if (string.IsNullOrEmpty(state.CurrentFieldName))
            {
                throw new ArgumentException("Empty Current FieldName");
            }

            PageDefinition pageDefinition = GetPageDefinition(state.CurrentFieldName, state);


            if (pageDefinition == null)
            {
                throw new Exception(string.Format("Cannot find PageDefinition for FieldName '{0}',  instrument '{1}', parallel '{2}',layoutset {3}", state.CurrentFieldName, state.InstrumentName, state.ParallelName, state.ActualLayoutSetName));
            }

            // Uses the older validation action, which has no finished-session flag.
            ValidateRecordAction2 validateAction = CreateValidateRecordAction(pageDefinition, state);


            var validatedFieldsResponse = ((IRulesServiceMarch2014)CreateRulesProxy()).GetValidatedFields3(validateAction);

            if (validatedFieldsResponse.Result.Result != ResultCode.Succeeded)
            {
                return null;
            }
            if (validatedFieldsResponse != null)
            {

                DefinitionResolver definitionResolver = new DefinitionResolver(
                    state.InstrumentId, validatedFieldsResponse.ValidatedFields, validatedFieldsResponse.TextFills, validatedFieldsResponse.BlockFields, validatedFieldsResponse.Groups, state.LayoutSetGroupName, validatedFieldsResponse.Parallels);

                Dictionary<string, IValidatedField2> validatedFieldDictionary;
                renderState = InterviewPageHelper.FillPageDefinition(pageDefinition, validatedFieldsResponse.ValidatedFields, validatedFieldsResponse.BlockFields,
                    validatedFieldsResponse.Groups, validatedFieldsResponse.TextFills, state, definitionResolver, validatedFieldsResponse.Parallels, previousPageIndex, 
                    direction, out validatedFieldDictionary);
                return pageDefinition;
            }
            return null;
        }

        /// <summary>
        /// Main page-building path: fetch the definition unless the caller passed one, ask the
        /// rules service for validated fields, text fills, block fields, groups and parallels, then
        /// fill the page with them. On rules failure it returns null with actionResult holding the
        /// failure and the other outputs null. allowFinishedSession lets a completed session still
        /// be evaluated.
        /// </summary>
        protected PageDefinition GetFilledPageDefinition(InterviewState state, int previousPageIndex, NavigationDirection direction, 
            out RenderState renderState, out DefinitionResolver definitionResolver, out Dictionary<string, IValidatedField2> validatedFieldDictionary,
            out PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2 actionResult,
            PageDefinition pageDefinition = null, bool allowFinishedSession=false)
        {
            renderState = null;
            definitionResolver = null;
            validatedFieldDictionary = null;
            if (string.IsNullOrEmpty(state.CurrentFieldName))
            {
                throw new ArgumentException("Empty Current FieldName");
            }

            if (pageDefinition == null)
            {
                pageDefinition = GetPageDefinition(state.CurrentFieldName, state);
            }
            if (pageDefinition == null)
            {
                throw new Exception(string.Format("Cannot find PageDefinition for FieldName '{0}',  instrument '{1}', parallel '{2}',layoutset {3}", state.CurrentFieldName, state.InstrumentName, state.ParallelName, state.ActualLayoutSetName));
            }

            ValidateRecordAction3 validateAction = CreateValidateRecordAction3(pageDefinition, state, allowFinishedSession);

            var validatedFieldsResponse = CreateRulesProxy().GetValidatedFields201606(validateAction);
            // Assigned before the success test, so callers always receive the rules result,
            // including the failure code that FillPageResponseFromRulesResponse copies into the
            // response.
            actionResult = validatedFieldsResponse.Result;
            if (!validatedFieldsResponse.Result.IsSucceeded)
            {
                return null;
            }
            if (validatedFieldsResponse != null)
            {

                // The resolver wraps the rules output so later rendering and onload handling can
                // resolve fields, fills and groups under the current layout set group.
                definitionResolver = new DefinitionResolver(
                    state.InstrumentId, validatedFieldsResponse.ValidatedFields, validatedFieldsResponse.TextFills, validatedFieldsResponse.BlockFields, validatedFieldsResponse.Groups, state.LayoutSetGroupName, validatedFieldsResponse.Parallels);

                // Fills the definition in place and returns the render state; previousPageIndex
                // and direction are passed through so the helper can choose the position within
                // the page.
                renderState = InterviewPageHelper.FillPageDefinition(pageDefinition, validatedFieldsResponse.ValidatedFields, validatedFieldsResponse.BlockFields,
                    validatedFieldsResponse.Groups, validatedFieldsResponse.TextFills, state, definitionResolver, validatedFieldsResponse.Parallels, previousPageIndex,
                    direction, out validatedFieldDictionary);
                return pageDefinition;
            }
            
            return null;
        }

        /// <summary>
        /// Handles result of rules request with KeyValue parameters. Gets data from record, fills state
        /// </summary>
        protected void FillPageResponseFromKeyValueResponse(IKeyValueResponse rulesResponse, InterviewState state,
            IPageResponse response, Dictionary<string, string> features)
        {
            // check the response state
            if (rulesResponse == null)
            {
                // Unlike the rules-response path, a null key-value response is never accepted.
                throw new Exception("RouteAction response is null");
            }

            if (rulesResponse.GetResult() == null)
            {
                throw new Exception("RouteAction result response is null");
            }

            // The key-value response must name the field to show; without it no page can be
            // chosen, so this throws rather than returning an empty page.
            if (string.IsNullOrEmpty(rulesResponse.ActiveFieldName))
            {
                throw new Exception("ActiveFieldName of key vlue response is null");
            }
            // The state and result are attached before the success test, so a failed key lookup
            // still returns its state and error code.
            response.InterviewState = state;
            response.GetResult().SetResult(rulesResponse.GetResult());
            if (!rulesResponse.GetResult().IsSucceeded)
            {
                return;
            }

            FillStateFromRulesState(state, rulesResponse.RulesState);
            state.CurrentFieldName = rulesResponse.ActiveFieldName;

            // When the rules ask for a different mode (compared ignoring case), the layout set
            // group is switched to it before any page is fetched. The layout set name is reset to
            // empty, so the instrument definition service supplies the actual one.
            IHasActiveMode useMode = rulesResponse as IHasActiveMode;
            if (useMode != null && useMode.ActiveMode != null)
            {
                if (!StringComparer.OrdinalIgnoreCase.Equals(state.LayoutSetGroupName, useMode.ActiveMode))
                {
                    InitLayoutSet(state, useMode.ActiveMode, string.Empty, features);                  
                }
            }

            RenderState renderState;
            DefinitionResolver definitionResolver;
            Dictionary<string, IValidatedField2> validatedFieldDictionary;
            PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2 actionResult;

            // A fresh key-value page always starts at index 0 with neutral direction.
            PageDefinition pageDefinition = GetFilledPageDefinition(state, 0, NavigationDirection.Neutral, out renderState, out definitionResolver, out validatedFieldDictionary, out actionResult);
            response.GetResult().SetResult(actionResult);

            if (pageDefinition == null)
            {
                return;
            }

            // Same onload hand-off as the rules path; here the caller's features are passed on so
            // the onload run can see them.
            if (pageDefinition.OnLoad.Actions.IsRelevant)
            {
                // the page has an onload event - execute the onload event
                MultiPageAction201606 newAction = new MultiPageAction201606();
                newAction.State = state;
                newAction.Features = features;
                AddLockInfo(newAction);

                DoMultiPageAction doMultipageResponse = new DoMultiPageAction(newAction, pageDefinition, renderState, validatedFieldDictionary, definitionResolver, UseDirectAccess, RunsInClient);
                doMultipageResponse.ExecuteAction(response);
            }
            else
            {
                InterviewPageHelper.FillInterviewPage(pageDefinition, response.PageItf, renderState, validatedFieldDictionary, definitionResolver);

                InterviewPageHelper.CreateInstrumentSettings(pageDefinition, state, response);

                InterviewPageHelper.SetParallels(response, renderState);
            }
        }

        /// <summary>
        /// Starts with an empty InterviewPage so the page helpers always have a target to fill.
        /// </summary>
        protected static PageResponse CreatePageResponse()
        {
            PageResponse response = new PageResponse();
            response.Page = new InterviewPage();
            return response;
        }

        /// <summary>
        /// Static wrapper that creates a page response and fills it for the given parallel and
        /// start action.
        /// </summary>
        protected static PageResponse GetStartParallelResponse(InterviewState interviewState, string parallelName,
            StartFieldAction action,
            IEnumerable<FieldData> readFields, IEnumerable<UntypedFieldData> rawFields, FormStatus formStatus, byte[] compressedData)
        {
            PageResponse response = CreatePageResponse();            

            FillStartParallelResponse(interviewState, parallelName, action, readFields, rawFields, formStatus, compressedData, response);

            return response;
        }


        /// <summary>
        /// Chooses how a parallel starts: LastField runs a go-to-end action; no data at all
        /// switches parallel and leaves data loading to a later callback; anything else runs a
        /// go-to-first action. Each branch retries once on the main parallel "" when the named
        /// parallel fails. Example: parallel "X" fails on its first page, so ParallelName becomes
        /// "" and the go-to-first action runs again on the same response.
        /// </summary>
        protected static void FillStartParallelResponse(InterviewState interviewState, string parallelName,
            StartFieldAction action,
            IEnumerable<FieldData> readFields, IEnumerable<UntypedFieldData> rawFields, FormStatus formStatus, byte[] compressedData, 
            IPageResponse response, bool stateOnly=false, bool useDirectAccess = false)
        {
            // The go-to actions work on a copy so the caller's state keeps its current field and
            // custom page; the copy starts from the beginning with the new parallel.
            InterviewState interviewState2 = Copy(interviewState);

            // Start at the begining
            interviewState2.CurrentFieldName = null;

            interviewState2.ParallelName = parallelName;

            interviewState2.CustomPageName = null;

            // readFields are converted to typed interview data only when present; raw and
            // compressed data are passed to the action as they are.
            if (action == StartFieldAction.LastField)
            {
                GoToEndPageAction4 action2 = new GoToEndPageAction4();
                action2.State = interviewState2;

                if (readFields != null)
                {
                    action2.InterviewData = ToInterviewData(readFields);
                }


                DoGoToEndPageAction doGoToEnd = new DoGoToEndPageAction(action2, useDirectAccess);
                doGoToEnd.ExecuteAction(rawFields, formStatus, compressedData, response, stateOnly);

                // if this was empty parallel (main parallel) and the page is not valid, go back to primary primary instrument
                if (!response.GetResult().IsSucceeded && !StringComparer.OrdinalIgnoreCase.Equals(parallelName, ""))
                {
                    // The retry reuses the action object, so only its state's parallel is changed
                    // before a new handler runs against the same response.
                    action2.State.ParallelName = "";
                    new DoGoToEndPageAction(action2, useDirectAccess).ExecuteAction(rawFields, formStatus, compressedData, response, stateOnly); 
                }
            }
            else if (readFields==null && rawFields==null &&  compressedData==null)
            {
                // for instance cati. There the data in written in the callback 
                SetParallelAction4 switchAction = new SetParallelAction4();
                // This branch hands over the caller's own state rather than the copy, so the
                // parallel switch and the fallback below change the caller's ParallelName.
                switchAction.State = interviewState;
                switchAction.ParallelName = parallelName;

    
                DoSetParallelAction doSwitch = new DoSetParallelAction(switchAction, useDirectAccess);
                doSwitch.ExecuteAction(response, null, stateOnly, formStatus);

                // if this was empty parallel (main parallel) and the page is not valid, go back to primary primary instrument
                if (!response.GetResult().IsSucceeded && !StringComparer.OrdinalIgnoreCase.Equals(parallelName, ""))
                {
                    // Both the state and the action's target are reset to "", and the same handler
                    // runs again on the same response.
                    switchAction.State.ParallelName = "";
                    switchAction.ParallelName = "";
                    doSwitch.ExecuteAction(response, null, stateOnly, formStatus);
                }
            }
            else
            {
                // Default start: from the first page, with any loaded data as the starting
                // answers.
                GoToFirstPageAction4 action2 = new GoToFirstPageAction4();
                action2.State = interviewState2;

                if (readFields != null)
                {
                    action2.InterviewData = ToInterviewData(readFields);
                }

                DoGoToFirstPageAction doGotoFirst = new DoGoToFirstPageAction(action2, useDirectAccess);
                doGotoFirst.ExecuteAction(rawFields, formStatus, compressedData, response, stateOnly);

                // if this was empty parallel (main parallel) and the page is not valid, go back to primary primary instrument
                if (!response.GetResult().IsSucceeded && !StringComparer.OrdinalIgnoreCase.Equals(parallelName, ""))
                {
                    action2.State.ParallelName = "";
                    new DoGoToFirstPageAction(action2, useDirectAccess).ExecuteAction(rawFields, formStatus, compressedData, response, stateOnly); 
                }
            }
        }

        #region locking

        /// <summary>
        /// True means the caller may go on. That is the case when there is nothing to lock (null
        /// key or empty lock ID) or when the lock result is anything except RecordLocked. Example:
        /// a RecordNotFound result still returns true; only RecordLocked returns false.
        /// </summary>
        protected bool LockDataKey(KeyValueKey valueKey, string lockID, int lockTimeout)
        {
            return valueKey == null || string.IsNullOrEmpty(lockID) || !RecordIsLocked(ExecuteLockDataAction2(valueKey, lockID, lockTimeout).Result);
        }

        /// <summary>
        /// Returns the action's lock ID only when record locking is on and the ID is non-empty;
        /// otherwise null with timeout 0. The timeout takes the settings' session timeout, or the
        /// cache default when that is not positive, times 60. Example: SessionTimeout 20 gives
        /// 1200; both values 0 give 0.
        /// </summary>
        protected string GetLockID(DataEntrySettings dataEntrySettings, out int lockTimeout)
        {
            string lockID = null;
            var lockIDAction = Action as IHasLockID;
            lockTimeout = 0;
            if (lockIDAction != null && dataEntrySettings.ApplyRecordLocking)
            {
                lockID = lockIDAction.LockID;
                if (!string.IsNullOrEmpty(lockID))
                {

                    // compute a lock timeout
                    int sessionTimeout = dataEntrySettings.SessionTimeout;
                    if (sessionTimeout <= 0)
                    {
                        sessionTimeout = SessionStateCache.SessionTimeout;
                    }

                    if (sessionTimeout > 0)
                    {

                        // convert to secs            
                        lockTimeout = 60 * sessionTimeout;

                    }
                    return lockID;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts or resumes an interview once the primary key is known. A failed key lookup only
        /// copies its result. A resumed session is locked, if needed, and continued from the rules'
        /// active field. Otherwise the record is loaded, which also locks it: the settings'
        /// FormAccessMode decides whether found, missing or locked records are errors. Afterwards
        /// the lock ID is stored for the rule session, events are sent, the start parallel runs
        /// when needed, and for a start page the intro page may replace the result.
        /// </summary>
        protected void FillKeyValueDeterminedResponse(InterviewState interviewState, 
            IKeyValueResponse keyvalueResponse,
            IPageResponse pageResponse,
            IEnumerable<UntypedFieldData> startFields, FieldsAssignMode assignMode,
            string parallelName, bool isStartPage, 
            string sessionStateId = null, 
            Dictionary<string, string> features=null, bool alreadyLocked = false)
        {
            if (!keyvalueResponse.GetResult().IsSucceeded)
            {
                pageResponse.InterviewState = interviewState;
                pageResponse.GetResult().SetResult(keyvalueResponse.GetResult());
                return;
            }

            // Settings decide locking, timeouts, form access mode and the start parallel and field
            // below.
            DataEntrySettings dataEntrySettings = GetDataEntrySettings(interviewState);

            // data that will be applied to state
            IEnumerable<FieldData> fieldData = null;
            IEnumerable<UntypedFieldData> rawData = null;
            FormStatus rawDataStatus = FormStatus.Unknown;
            byte[] rawDataCompressed = null;

            // Responses that can carry the key get it even when a later step fails.
            var startStateData = pageResponse as IHasKeyValue;
            if (startStateData != null)
            {
                startStateData.KeyValue = keyvalueResponse.KeyValue;
            }

            // if key status is locked indicate so in response
            string lockID = null;
            var lockIDAction = Action as IHasLockID;
            int lockTimeout = 0;
            // Same timeout rule as GetLockID, but the lock ID is kept even when empty. LockDataKey
            // and the load action then see an empty ID, which LockDataKey treats as nothing to
            // lock.
            if (lockIDAction != null && dataEntrySettings.ApplyRecordLocking)
            {
                lockID = lockIDAction.LockID;

                // compute a lock timeout from properties or defaults
                int sessionTimeout = dataEntrySettings.SessionTimeout;
                if (sessionTimeout <= 0)
                {
                    sessionTimeout = SessionStateCache.SessionTimeout;
                }

                if (sessionTimeout > 0)
                {
                    // convert to secs            
                    lockTimeout = 60 * sessionTimeout;
                }
            }

            // The key combines the key value with its field data and is reused for loading,
            // locking and unlocking.
            KeyValueKey keyValueKey = new KeyValueKey()
            {
                KeyValue = keyvalueResponse.KeyValue,
                KeyFields = keyvalueResponse.DataFields
            };

            KeyvalueDeterminedEvent evt = null;

            // Events are built only on the server and only when the server park accepts
            // notifications; otherwise evt stays null and every event step below is skipped.
            if (!RunsInClient && EventsHelper.CanNotifyEvents(interviewState.ServerPark))
            {
                evt = EventsHelper.CreateEvent(DataEntryEventKind.KeyvalueDetermined, interviewState) as KeyvalueDeterminedEvent;
                evt.PrimaryKeyValue = keyvalueResponse.KeyValue;
            }


            // The rules found a live session for this key. A lock is taken unless the caller
            // already holds one, and a refused lock ends the method with RecordLocked before any
            // state changes.
            if (keyvalueResponse.SessionDataObtained)
            {
                // user switched to a primary key with a currently active session resume it now
                // if we are not already locked, try that

                if (!alreadyLocked && !LockDataKey(keyValueKey, lockID, lockTimeout))
                {
                    pageResponse.GetResult().SetResult((int)ErrorCode.RecordLocked);
                    pageResponse.GetResult().ErrorMessage = GetSystemErrorText("errRecordLocked");
                    return;
                }

                // old session state key
                string oldSessionStateID = interviewState.RuleSessionId;
                // The state moves to the found rule session; server variables follow from the
                // caller's session ID if given, otherwise from the session being replaced.
                interviewState.RuleSessionId = keyvalueResponse.RulesState.RuleSessionId;

                MoveServerVariables(!string.IsNullOrEmpty(sessionStateId) ? sessionStateId : oldSessionStateID, interviewState.RuleSessionId);

                if (evt != null)
                {
                    // Guid.Parse throws FormatException if the rule session ID is not a GUID
                    // string.
                    evt.ResumedSessionID = Guid.Parse(interviewState.RuleSessionId);
                    evt.Status = KeyStatus.Locked;
                }

                // With no active field the page is not built here; the start-parallel block below
                // runs instead, because its condition includes a null ActiveFieldName.
                if (keyvalueResponse.ActiveFieldName != null)
                {
                    FillPageResponseFromKeyValueResponse(keyvalueResponse, interviewState, pageResponse, features);
                }
            }
            else
            {
                // We now found it's a new session, so no previous session was found (yet!?)

                // Lock the record - this will preload the form if it exists, so don't re-execute a read action after this step
                // retrieve date to decide which starting page to use

                LoadDataAction201606 loadAction = new LoadDataAction201606();
                // The lock ID and timeout travel with the load, and compressed data is requested,
                // so the form can be passed on as bytes without being expanded here.
                loadAction.LockID = lockID;
                loadAction.LockTimeout = lockTimeout;
                loadAction.State = interviewState;
                loadAction.DataFormat = DataFormat.Compressed;
                loadAction.DataKey = keyValueKey;

                // The load runs with this handler's direct-access setting.
                DoLoadDataAction action3 = new DoLoadDataAction(loadAction, UseDirectAccess);
                DataResponse2 loadDataResponse =  action3.ExecuteAction2();

                if (loadDataResponse == null)
                {
                    throw new Exception("LoadDataAction response is null");
                }
                else if (loadDataResponse.Result == null)
                {
                    throw new Exception("LoadDataAction result response is null");
                }

                // Record found: the form status becomes AlreadyExists. In New-only mode that is an
                // error: the session is deleted, RecordExists is reported and the lock just taken
                // is released.
                if (loadDataResponse.Result.IsSucceeded)
                {
                    rawDataStatus = FormStatus.AlreadyExists;
                    if (dataEntrySettings.FormAccessMode != FormAccessMode.New)
                    {
                        // fill the data of the start fields
                        fieldData = loadDataResponse.DataFields;

                        rawDataCompressed = loadDataResponse.CompressedData;
                        // Keeping the loaded form ID makes later saves update this form rather
                        // than create a new one.
                        interviewState.FormID = loadDataResponse.InterviewState.FormID;
                        if (evt != null)
                        {
                            evt.Status = KeyStatus.Found;
                        }
                    }
                    else
                    {
                        // We found the record, but to be consistent we will delete a saved session if we have one
                        DeleteSession(interviewState);

                        pageResponse.GetResult().SetResult((int)ErrorCode.RecordExists);
                        pageResponse.GetResult().ErrorMessage = GetSystemErrorText("errKeyExists");

                        // unlock the locked record
                        if (!string.IsNullOrEmpty(lockID))
                        {
                            ExecuteUnlockDataAction2(keyValueKey, lockID);
                        }
                        return;
                    }

                    // fill the raw data with the start fields
                    if (assignMode != FieldsAssignMode.DoNotAssignFields)
                    {
                        // Start fields are applied only in this found branch; for a missing record
                        // rawData stays null.
                        rawData = startFields;
                    }

                }
                else if (RecordIsLocked(loadDataResponse.Result))
                {
                    // We found the record, but to be consistent we will delete a saved session if we have one
                    DeleteSession(interviewState);

                    // Locked by another session: the pending session is dropped and RecordLocked
                    // reported; no unlock is sent because this caller does not hold the lock.
                    pageResponse.GetResult().SetResult((int)ErrorCode.RecordLocked);
                    pageResponse.GetResult().ErrorMessage = GetSystemErrorText("errRecordLocked");
                    return;
                }
                else if (RecordDoesNotExist(loadDataResponse.Result))
                {
                    // Missing record: the status becomes Missing. In Get-only mode that is an
                    // error; otherwise the form ID is cleared so a new form is created and the key
                    // is locked.
                    rawDataStatus = FormStatus.Missing;
                    if (dataEntrySettings.FormAccessMode == FormAccessMode.Get)
                    {
                        // We did not found the record, but to be consistent we will delete a saved session if we have one
                        DeleteSession(interviewState);

                        pageResponse.GetResult().SetResult((int)ErrorCode.RecordNotFound);
                        pageResponse.GetResult().ErrorMessage = GetSystemErrorText("errKeyNotFound");

                        // unlock it, since there is no record, only content of field names as the world knows them
                        if (alreadyLocked)
                        {
                            // Unlocks only when the caller had locked before this call;
                            // ExecuteUnlockDataAction2 also does nothing if the lock ID is empty.
                            ExecuteUnlockDataAction2(keyValueKey, lockID);
                        }
                        return;
                    }
                    // Create a new record
                    interviewState.FormID = null;

                    // A new record has no stored lock yet, so it is taken here; failure reports
                    // RecordLocked.
                    if (!alreadyLocked && !LockDataKey(keyValueKey, lockID, lockTimeout))
                    {
                        pageResponse.GetResult().SetResult((int)ErrorCode.RecordLocked);
                        pageResponse.GetResult().ErrorMessage = GetSystemErrorText("errRecordLocked");
                        return;
                    }
                }
                else
                {
                    // We now found it's really a new session, and we could not read record
                    // We will delete a saved session if we have one
                    DeleteSession(interviewState);

                    // fatal error somewhere, return to login page
                    ThrowResourceSystemError("errReadRecord");
                }
                // Unlike the resume branch there is no fallback to the old session ID: without a
                // caller-supplied ID no variables are moved.
                MoveServerVariables(sessionStateId, interviewState.RuleSessionId);
            }

            // keep the lock id for later use
            SetLockID(interviewState.RuleSessionId, lockID);


            // The key event is always sent. ResumedSessionID is set only in the resume branch, so
            // it stays Guid.Empty for new sessions. When a resumed ID differs from the event's
            // session ID, an end event with reason Restarted and a start event for the same key
            // follow, in that order.
            if (evt != null)
            {
                List<DataEntryEvent> evts = new List<DataEntryEvent>();
                evts.Add(evt);
                if (!evt.ResumedSessionID.Equals(Guid.Empty))
                {
                    if (!evt.ResumedSessionID.Equals(evt.SessionId))
                    {
                        // notify the event for ending previous session
                        var endEvt = EventsHelper.CreateEvent(DataEntryEventKind.EndSession, interviewState) as EndSessionEvent;
                        endEvt.SessionId = evt.SessionId;
                        endEvt.Reason = EndReason.Restarted;
                        endEvt.PrimaryKeyValue = evt.PrimaryKeyValue;

                        // notify the event for starting
                        var startEvt = EventsHelper.CreateEvent(DataEntryEventKind.StartSession, interviewState) as StartSessionEvent;
                        startEvt.PrimaryKeyValue = evt.PrimaryKeyValue;

                        evts.Add(endEvt);
                        evts.Add(startEvt);
                    }
                }
                EventsHelper.NotifyEvents(evts, interviewState.ServerPark, true);
            }

                // A resumed session that already showed its active field, with no explicit
                // parallel, skips this. A null parallelName falls back to the settings' start
                // parallel, while "" is kept and means the main parallel. isStartPage is passed as
                // stateOnly, so a start page builds state only. useDirectAccess is not passed, so
                // the nested actions get its default of false.
                if (!keyvalueResponse.SessionDataObtained
                || keyvalueResponse.ActiveFieldName==null
                || !string.IsNullOrEmpty(parallelName))
            {
                // if this is a new session or we added a different parallel execute a goto action

                FillStartParallelResponse(interviewState,
                    parallelName ?? dataEntrySettings.StartParallelName,
                    dataEntrySettings.StartFieldAction,
                    fieldData, rawData, rawDataStatus, rawDataCompressed,
                    pageResponse, isStartPage);
            }
            // Runs after the state-only start, so a start page ends on the intro custom page when
            // one exists.
            if (isStartPage)
            {
                // evaluate whether we need to switch to intro page
                SwitchToIntroPageIfNeeded(pageResponse, features);
            }
        }

        #endregion

        #region error page

        /// <summary>
        /// Returns a text-markup placeholder, not readable text. Example: "errRecordLocked" gives
        /// &lt;text key=errRecordLocked/&gt;, which the page side resolves by key.
        /// </summary>
        internal static string GetSystemErrorText(string key)
        {
            return string.Format("<text key={0}/>", key);
        }

        /// <summary>
        /// Adds a params attribute only for a non-empty parameter. Example: ("errX", "5") gives
        /// &lt;text key=errX params='5'/&gt;; a null or empty parameter gives the plain form.
        /// </summary>
        internal static string GetSystemErrorText(string key, string parameter)
        {
            if (!string.IsNullOrEmpty(parameter))
            {
                return string.Format("<text key={0} params='{1}'/>", key, parameter);
            }
            return GetSystemErrorText(key);
        }

        /// <summary>
        /// Throws ArgumentException carrying the placeholder, so the caller sees a resource key
        /// rather than literal text.
        /// </summary>
        internal static void ThrowResourceSystemError(string key)
        {
            throw new ArgumentException(GetSystemErrorText(key));
        }

        #endregion

        /// <summary>
        /// Null-safe: a missing result counts as not locked.
        /// </summary>
        private static bool RecordIsLocked(PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2 actionResult)
        {
            return actionResult != null &&  actionResult.Result==(int)ErrorCode.RecordLocked;
        }

        /// <summary>
        /// Null-safe: a missing result counts as not missing, which sends the load into the fatal
        /// branch.
        /// </summary>
        private static bool RecordDoesNotExist(PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2 actionResult)
        {
            return actionResult != null && actionResult.Result == (int)ErrorCode.RecordNotFound;
        }

        /// <summary>
        /// Moves server variables only when there is a source ID that differs from the target
        /// (ordinal, case-sensitive compare), so a move onto the same session is skipped.
        /// </summary>
        internal static void MoveServerVariables(string sessionStateId, string newRuleSessionId)
        {
            if (!string.IsNullOrEmpty(sessionStateId) && !sessionStateId.Equals(newRuleSessionId))
            {
                SessionStateCache.Instance.MoveServerVariables(sessionStateId, newRuleSessionId);
            }
        }

        /// <summary>
        /// An empty session ID skips the cache; a null lock ID is still stored for a known session.
        /// </summary>
        internal static void SetLockID(string sessionId, string lockID)
        {
            if (!string.IsNullOrEmpty(sessionId))
            {
                SessionStateCache.Instance.SetLockID(sessionId, lockID);
            }
        }

        /// <summary>
        /// Both a session ID and a form ID value are needed; otherwise nothing is stored.
        /// </summary>
        internal static void SetFormID(string sessionId, int? formD)
        {
            if (!string.IsNullOrEmpty(sessionId) && formD.HasValue)
            {
                SessionStateCache.Instance.SetFormID(sessionId, formD.Value);
            }
        }

        #region intro page

        /// <summary>
        /// Only a successful response is changed. The Intro template name is used with mustExist
        /// false, so an instrument without an intro page keeps its current page and result.
        /// </summary>
        internal void SwitchToIntroPageIfNeeded(IPageResponse pageResponse, 
            Dictionary<string, string> features)
        {
            // switch to introduction page if needed
            if (pageResponse.GetResult().IsSucceeded)
            {
                String introName = Enum.GetName(typeof(TemplateTarget), TemplateTarget.Intro);
                InterviewState interviewState = pageResponse.InterviewState;
                SetCustomPage(interviewState, pageResponse, introName, false, features);
            }
        }

        #endregion

        #region convert IPageResponses

        /// <summary>
        /// Wraps each field in a FieldDataEx that shares the same answer and definition objects; a
        /// null sequence throws when enumerated, so callers check it first.
        /// </summary>
        private static InterviewData ToInterviewData(IEnumerable<FieldData> fields)
        {
            InterviewData interviewData = new InterviewData();

            List<FieldDataEx> exFieldList = new List<FieldDataEx>();
            foreach (var field in fields)
            {
                exFieldList.Add(new FieldDataEx { Answer = field.Answer, BasicFieldDefinition = field.BasicFieldDefinition });
            }

            interviewData.Fields = new FieldDataExCollection
            {
                FieldData = exFieldList
            };
            return interviewData;
        }

        /// <summary>
        /// Picks the field class from the definition's type. Answers are cast with as, so an answer
        /// of the wrong value type becomes a null Answer instead of an error. Integer fields take a
        /// DecimalAnswerValue, like Double. An unknown type throws.
        /// </summary>
        private static BaseField ToBaseField(FieldData data)
        {
            BaseField field = null;
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            switch (data.BasicFieldDefinition.FieldType)
            {
                case FieldDefinitionType.Classification:
                    field = new ClassificationField
                              {
                                  Answer = data.Answer as StringAnswerValue
                              };
                    break;
                case FieldDefinitionType.Date:
                    field = new DateField
                                {
                                    Answer = data.Answer as DateAnswerValue
                                };
                    break;
                case FieldDefinitionType.Double:
                    field = new DoubleField
                                {
                                    Answer = data.Answer as DecimalAnswerValue
                                };
                    break;
                case FieldDefinitionType.Enumeration:
                    field = new EnumerationField
                                {
                                    Answer = data.Answer as IntegerAnswerValue
                                };
                    break;
                case FieldDefinitionType.Integer:
                    field = new IntegerField
                                {
                                    Answer = data.Answer as DecimalAnswerValue
                                };
                    break;
                case FieldDefinitionType.Set:
                    field = new SetField
                                {
                                    Answer = data.Answer as ListOfIntegersAnswerValue
                                };
                    break;
                case FieldDefinitionType.String:
                    field = new StringField
                                {
                                    Answer = data.Answer as StringAnswerValue
                                };
                    break;
                case FieldDefinitionType.Time:
                    field = new TimeField
                                {
                                    Answer = data.Answer as TimeAnswerValue
                                };
                    break;
                default:
                    throw new ArgumentException("Unsupported FieldType");
            }
            if (field != null)
            {
                field.Name = data.BasicFieldDefinition.Name;
            }
            return field;
        }
        #endregion

        #region delete session

        /// <summary>
        /// Does nothing without a rule session ID. Otherwise the session is removed from the local
        /// cache unless keepInCache is set, and the rules service is always told to end it, with
        /// the same keepInCache flag.
        /// </summary>
        internal void DeleteSession(InterviewState interviewState, bool keepInCache = false)
        {
            if (!String.IsNullOrEmpty(interviewState.RuleSessionId))
            {
                // When the rules session can not be retrieved anymore from the cache (Preloaded Data cleared out)
                // The Session is new. (it is not known anymore and thus new)
                // Prevent that the old session will be available anymore
                if (!keepInCache)
                {
                    SessionStateCache.Instance.RemoveSessionState(interviewState.RuleSessionId);
                }
                
                // also remove from server itself 
                EndSessionAction2 endSessionAction = new EndSessionAction2
                {
                    KeepInCache = keepInCache,
                    State = CreateRulesState(interviewState)
                };

                ((IRulesServiceJune2015)CreateRulesProxy()).ExecuteAction2(endSessionAction);
            }
        }
        #endregion

        #region state

        /// <summary>
        /// Example: "primary" and "PRIMARY" both match, since the compare ignores case.
        /// </summary>
        internal static bool IsPrimaryKeyParallel(InterviewState interviewState)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            return StringComparer.OrdinalIgnoreCase.Equals(interviewState.ParallelName, "PRIMARY");
        }

        /// <summary>
        /// Ordinal comparison with "": only the empty string matches, and a null parallel name
        /// compares lower, so it returns false.
        /// </summary>
        internal static bool IsMainParallel(InterviewState interviewState)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            return StringComparer.Ordinal.Compare(interviewState.ParallelName, "") == 0;
        }

        #endregion

        #region custom page definition

        /// <summary>
        /// Fetches a custom page by template target name and unpacks it; a page the service does
        /// not return gives null, not an exception.
        /// </summary>
        protected static CustomPageDefinition GetCustomPageDefinition(string pageTarget, InterviewState interviewState)
        {
            if (string.IsNullOrEmpty(pageTarget))
            {
                throw new ArgumentNullException("pageTarget");
            }
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            InstrumentDefinitionState stateIn = CreateInstrumentDefinitionState(interviewState);
            var proxy = ProxyManager.CreateInstrumentDefinitionServiceClientProxy();

            byte[] streamedPage = proxy.GetStreamedCustomPage(stateIn, pageTarget);

            return GetCustomPageDefinition(streamedPage);
        }

        /// <summary>
        /// Same gzip-XML format as the interview pages, always through the custom-page serializer;
        /// null bytes give null.
        /// </summary>
        private static CustomPageDefinition GetCustomPageDefinition(byte[] streamedPage)
        {
            CustomPageDefinition pageDefinition = null;

            if (streamedPage != null)
            {
                XmlSerializer serializer = CustomPageDefinitionSerializer.GetXmlSerializer();
                using (MemoryStream memoryStream = new MemoryStream(streamedPage))
                {
                    using (GZipStream objGZIPStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                    {
                        pageDefinition = (CustomPageDefinition)serializer.Deserialize(objGZIPStream);
                    }
                }
            }

            return pageDefinition;
        }

        /// <summary>
        /// Error pages are looked up by name, here the ErrorCode member name chosen in
        /// FillErrorResponse.
        /// </summary>
        protected static CustomPageDefinition GetSpecificErrorPageDefinition(string errorName, InterviewState interviewState)
        {
            if (string.IsNullOrEmpty(errorName))
            {
                throw new ArgumentNullException("errorName");
            }
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            InstrumentDefinitionState stateIn = CreateInstrumentDefinitionState(interviewState);

            var proxy = ProxyManager.CreateInstrumentDefinitionServiceClientProxy();

            byte[] streamedPage = proxy.GetStreamedErrorPage(stateIn, errorName);

            return GetCustomPageDefinition(streamedPage);
        }

        /// <summary>
        /// A succeeded result is first forced to Unexpected, so existing failure codes are kept. A
        /// code defined in ErrorCode other than Unexpected selects the error page named after it;
        /// otherwise the general Error custom page is used. When a page is found, it is rendered
        /// and the response turns into a successful page with no message. Example: RecordLocked
        /// loads the "RecordLocked" error page. Any exception while building the page leaves the
        /// error result as set above.
        /// </summary>
        public void FillErrorResponse(string errorMessage, IPageResponse response)
        {
            if (response.GetResult().IsSucceeded)
            {
                response.GetResult().SetResult(ResultCode.Unexpected);
            }

            response.GetResult().ErrorMessage = errorMessage;
            try
            {
                if (Action == null)
                {
                    return;
                }
                if (Action.State == null)
                {
                    return;
                }


                CustomPageDefinition pageDefinition = null;
                string error = null;
                // The numeric code is read back from the result, so a code set earlier by the data
                // service also picks its own page.
                int resultNr = response.GetResult().GetResult();


                if (resultNr != (int)ResultCode.Unexpected && Enum.IsDefined(typeof(ErrorCode), resultNr))
                {
                    ErrorCode dataResult = (ErrorCode)resultNr;
                    error = Enum.GetName(typeof(ErrorCode), dataResult);
                }

                string errorPageKind = Enum.GetName(typeof(TemplateTarget), TemplateTarget.Error);

                if (!string.IsNullOrEmpty(error))
                {
                    // there config file specified a page for a specific rule-result code
                    // load the page on demand
                    pageDefinition = GetSpecificErrorPageDefinition(error, Action.State);
                }
                else
                {
                    // otherwise load the standard error page
                    pageDefinition = GetCustomPageDefinition(errorPageKind, Action.State);
                }

                if (pageDefinition != null && response.PageItf != null)
                {
                    CustomPageHelper.FillErrorPage(response.PageItf, pageDefinition, Action.State, errorMessage);

                    CustomPageHelper.CreateInstrumentSettings(pageDefinition, Action.State, response);

                    response.InterviewState = Action.State;

                    // The custom page name is always the general Error kind, even when a specific
                    // error page was rendered.
                    response.InterviewState.CustomPageName = errorPageKind;
                    response.GetResult().SetResult(ResultCode.Succeeded);
                    response.GetResult().ErrorMessage = null;
                }
            }
            catch
            {
                // when error can not be generated we can do nothing anymore
            }
            
        }

        /// <summary>
        /// Converts the template enum to its name and defers to the string overload.
        /// </summary>
        protected CustomPageDefinition SetCustomPage(InterviewState interviewState, IPageResponse response,
            TemplateTarget target, bool mustExist = true, Dictionary<string, string> features = null)
        {
            String errorPageKind = Enum.GetName(typeof(TemplateTarget), target);
            return SetCustomPage(interviewState, response, errorPageKind, mustExist, features);
        }

        /// <summary>
        /// A page passed in is used as it is; otherwise it is fetched by name. A page without
        /// fields yields no validation action and is filled without rules data. A failed rules call
        /// gives error set to the rules message and null. A page that cannot be found gives "page
        /// not found" and null.
        /// </summary>
        protected CustomPageDefinition GetFilledCustomPageDefinition(InterviewState interviewState, string pageKindName, out string error, out RenderState renderState, 
            bool allowFinishedSession = false, 
            CustomPageDefinition pageDefinion = null)
        {
            if (pageDefinion == null)
            {
                pageDefinion = GetCustomPageDefinition(pageKindName, interviewState);
            }
            error = null;
            renderState = null;
            if (pageDefinion != null)
            {

                ValidateRecordAction3 validateAction = CreateValidateRecordAction3(pageDefinion, interviewState, allowFinishedSession);
                if (validateAction != null)
                {
                    var validatedFieldsResponse = ((IRulesServiceJune2015)CreateRulesProxy()).GetValidatedFields4(validateAction);

                    if (validatedFieldsResponse.Result.Result != ResultCode.Succeeded)
                    {
                        error = validatedFieldsResponse.Result.ErrorMessage;
                        return null;
                    }
                    if (validatedFieldsResponse != null)
                    {
                        DefinitionResolver definitionResolver = new DefinitionResolver(
                            interviewState.InstrumentId, validatedFieldsResponse.ValidatedFields, validatedFieldsResponse.TextFills, validatedFieldsResponse.BlockFields, validatedFieldsResponse.Groups, interviewState.LayoutSetGroupName, validatedFieldsResponse.Parallels );

                        renderState = CustomPageHelper.FillPageDefinition(pageDefinion, interviewState, validatedFieldsResponse.ValidatedFields, validatedFieldsResponse.TextFills, definitionResolver, null);
                     }
                }
                else
                {
                    renderState = CustomPageHelper.FillPageDefinition(pageDefinion, interviewState, null, null, null, null);

                }

            }
            else
            {
                error = "page not found";
            }
            return pageDefinion;
        }

        /// <summary>
        /// On success the state's CustomPageName is set, and the page is either handed to its
        /// onload event or rendered with a Succeeded result and the state attached. When no page
        /// results, mustExist decides whether the response becomes Unexpected with the error or
        /// stays untouched, which the intro-page and rules paths rely on.
        /// </summary>
        protected CustomPageDefinition SetCustomPage(InterviewState interviewState, IPageResponse response,
            string pageKindName, bool mustExist = true, Dictionary<string, string> features = null, 
            bool skipOnload = false, CustomPageDefinition onLoadPage=null, bool allowFinishedSession=false)
        {
            string error;
            RenderState renderState;

            var pageDefinion = GetFilledCustomPageDefinition(interviewState, pageKindName, out error, out renderState,allowFinishedSession: allowFinishedSession, pageDefinion: onLoadPage);
            if (pageDefinion != null)
            {
                if (!string.IsNullOrEmpty(pageKindName))
                {
                    interviewState.CustomPageName = pageKindName;
                }
                if (!skipOnload && pageDefinion.OnLoad.Actions.IsRelevant)
                {
                    // the page has an onload event - execute the onload event
                    MultiPageAction201606 newAction = new MultiPageAction201606();
                    newAction.State = interviewState;
                    newAction.Features = features;
                    AddLockInfo(newAction);

                    DoMultiPageAction doMultipageResponse = new DoMultiPageAction(newAction, pageDefinion, renderState, null, null, UseDirectAccess, RunsInClient);
                    doMultipageResponse.ExecuteAction(response);
                }
                else
                {
                    CustomPageHelper.FillInterviewPage(response.PageItf, pageDefinion);

                    // get the instrument page settings
                    CustomPageHelper.CreateInstrumentSettings(pageDefinion, interviewState, response);

                    InterviewPageHelper.SetParallels(response, renderState);

                    response.GetResult().SetResult(ResultCode.Succeeded);
                    response.InterviewState = interviewState;
                }
                return pageDefinion;
            }
            else
            {
                if (mustExist)
                {
                    response.GetResult().SetResult(ResultCode.Unexpected);
                    response.GetResult().ErrorMessage = error;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Copies the current action's lock ID, and its preserve-lock flag when both sides support
        /// one, onto a nested action. Nothing is copied when the current action has no non-empty
        /// lock ID or the target cannot hold one.
        /// </summary>
        internal void AddLockInfo(IBaseAction targetAction)
        {
            IHasLockID dataSessionAction = Action as IHasLockID;
            if (dataSessionAction != null && !string.IsNullOrEmpty(dataSessionAction.LockID))
            {
                IHasLockID responseAction = targetAction as IHasLockID;
                if (responseAction != null)
                {
                    responseAction.LockID = dataSessionAction.LockID;
                    IHasPreserveRecordLock preserveLockAction = Action as IHasPreserveRecordLock;
                    if (preserveLockAction != null)
                    {
                        IHasPreserveRecordLock targetPerserverLock = targetAction as IHasPreserveRecordLock;
                        if (targetPerserverLock != null)
                        {
                            targetPerserverLock.PreserveRecordLock = preserveLockAction.PreserveRecordLock;
                        }
                    }
                }
            }
        }

        #endregion

        #region Cati

        /// <summary>
        /// Parameters live in server variables under "CatiRP." plus the name; a null variable set
        /// returns null.
        /// </summary>
        internal static string GetCatiRuntimeParameter(ServerVariables serverVariables, string name)
        {
            if (serverVariables != null)
            {
                return serverVariables.GetString("CatiRP." + name);
            }
            return null;
        }

        /// <summary>
        /// A null value is skipped, so it leaves any stored value unchanged rather than clearing
        /// it.
        /// </summary>
        internal static void SetCatiRuntimeParameter(ServerVariables serverVariables, string name, string value)
        {
            if (value != null)
            {
                serverVariables.SetString("CatiRP." + name, value);
            }
        }

        /// <summary>
        /// Object form of the same prefixed lookup, null-safe on the variable set.
        /// </summary>
        internal static Object GetCatiRuntimeParameterObject(ServerVariables serverVariables, string name)
        {
            if (serverVariables != null)
            {
                return serverVariables.GetObject("CatiRP." + name);
            }
            return null;
        }

        /// <summary>
        /// As with the string setter, null values are not written.
        /// </summary>
        internal static void SetCatiRuntimeParameterObject(ServerVariables serverVariables, string name, Object value)
        {
            if (value != null)
            {
                serverVariables.SetObject("CatiRP." + name, value);
            }
        }

        #endregion

        /// <summary>
        /// Passed to every proxy factory and to the nested action handlers built here, so one
        /// setting governs how all service calls are routed.
        /// </summary>
        public bool UseDirectAccess { get; set; }

        /// <summary>
        /// On the client no data-entry events are created; the flag is also passed to nested onload
        /// handlers.
        /// </summary>
        public bool RunsInClient { get; set; }

        protected delegate PageResponse RulesResponseFieldNameEmptyAction(InterviewState state);

        /// <summary>
        /// Called by FillPageResponseFromRulesResponse when the rules leave no current field, to
        /// fill the response in place.
        /// </summary>
        protected delegate void RulesResponseFieldNameEmptyAction2(InterviewState state, IPageResponse pageResponse);
    }
}
