/*
 * Drives one data entry client session. It obtains a server park logic manager through a load
 * balancer, starts an interview, and sorts each batch of user actions into local UI work or one
 * asynchronous call to the data entry service. It then renders the page that comes back.
 * Completion events of lazily created logic objects route into handlers here, which update state
 * through SetRenderState, rebuild the page through ProcessDataEntryPage and FinalizePage, and
 * raise the public events. These paths share the current RenderState, the awaiting-server flag,
 * the stored page definitions and the pending audit trail event list. The server park logic
 * manager must be set, by InitPark's callback or SetServerParkManager, before any Get...Logic
 * method returns an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using System.Globalization;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.AuditTrail.Events;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using PritaNor.Blaise.Security;
using Action = PritaNor.Blaise.Layout.Actions.Action;
using EventHandler = System.EventHandler;
using MediumType = PritaNor.Blaise.Layout.Shared.MediumType;
using ControlStyle = PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle;
using SetDeviceFeaturesAction = PritaNor.Blaise.Layout.Actions.SetDeviceFeaturesAction;
using AssignFieldAction = PritaNor.Blaise.Layout.Actions.AssignFieldAction;
using FieldOrigin = PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// A controller implementation for a Blaise Data Entry Client instance.
    /// </summary>
    public abstract class BaseDepController
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the BaseDepController class.
        /// </summary>
        /// <param name="preferDatacontractResults"></param>
        protected BaseDepController (bool preferDatacontractResults = false)
        {
            // Guards every read and write of _awaitingServerUpdate made through the
            // AwaitingServerUpdate property; no other field is protected by it.
            _lock = new object();
            _awaitingServerUpdate = false;

            // Copied onto each DataEntryLogic when GetDataEntryLogic creates it, as its
            // PreferDataContractResults setting.
            _preferDataContractResults = preferDatacontractResults;
            // Starts the record-lock clock at construction. LockContinuationNeeded measures its
            // 60-second window from here until StartInterview or a lock-preserving server call
            // resets it.
            ResetLastLockTime ();
        }
        #endregion
        #region Fields

        /// <summary>
        /// Set by the first successful load balancer callback or by SetServerParkManager. Each
        /// Get...Logic factory returns null while it is still null.
        /// </summary>
        protected ServerParkLogicManager _serverParkLogicManager;
        /// <summary>
        /// Created on first use by GetDataEntryLogic, which also subscribes its completion handlers
        /// once.
        /// </summary>
        protected DataEntryLogic _dataEntryLogic;
        protected ClassificationLogic _classificationLogic;
        protected ResourceLogic _resourceLogic;
        protected AuditTrailLogic _auditTrailLogic;
        /// <summary>
        /// The state last passed to SetRenderState. It is null before the first page arrives, and
        /// the settings properties fall back to their defaults while it is null.
        /// </summary>
        private RenderState _renderState;
        private bool _preferDataContractResults;
        private bool _awaitingServerUpdate;
        private Object _lock;
        /// <summary>
        /// Property definitions, local rules and shortcuts of the page last finalized.
        /// ScreenSizeChanged reuses them to rerender the current page without a server call, and
        /// LocalPageUpdate reads the first two.
        /// </summary>
        private IList<IComputablePropertyDefinition> _propertyDefinitions;
        private IRulesContainer _rules;
        private IShortcutsContainer _shortcutDefinitions; // used to track shortcut connected to control
        /// <summary>
        /// Last screen size that was acted on. It is the baseline for the 50-pixel change threshold
        /// and the size sent in ClientFeatures.
        /// </summary>
        private int _lastWidth = 0;
        private int _lastHeight = 0;
        /// <summary>
        /// Counts LoginRequired rounds. Each round receives the value before the increment, and a
        /// successful start page or a login failure resets it to 0.
        /// </summary>
        private int _loginAttempt = 0;
        /// <summary>
        /// Root control of the last processed response. ScreenSizeChanged passes it back into
        /// ProcessDataEntryPage for a local rerender.
        /// </summary>
        private IBaseControl _currentPage;
        /// <summary>
        /// Buffered audit trail events, or null when nothing is pending. SubmitEvents(RenderState)
        /// sets it back to null once it has handled the list.
        /// </summary>
        private List<TimedAuditTrailEvent> _events;
        /// <summary>
        /// Set by LocalPageUpdate when an answer changes. Any change of AwaitingServerUpdate clears
        /// it, and FinalizePage uses it to rerun the local update on the new page.
        /// </summary>
        internal bool _valueChangedSinceServerCall = false;
        /// <summary>
        /// True only while ExecuteServerActions runs UpdateVisitedFields, so overrides can read
        /// UpdatingVisitedFields to tell that marking pass apart from other calls.
        /// </summary>
        private bool _updatingVisitedFields = false;

        /// <summary>
        /// Local time of the last lock reset, compared with DateTime.Now in LockContinuationNeeded.
        /// </summary>
        private DateTime _lastLockTime;
        /// <summary>
        /// A server call made more than this many seconds after the last reset asks the service to
        /// preserve the record lock. For example, 65 seconds gives true and 60 seconds gives false,
        /// because the test is strictly greater.
        /// </summary>
        private readonly int _lockContinuationSecondsDifference = 60;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when the control has received the page and is processing it.
        /// </summary>
        public event EventHandler<PageProcessingEventArgs> OnControlProcessingCompleted;

        /// <summary>
        /// Occurs after the server park has been initialized.
        /// </summary>
        public event EventHandler<InitParkEventArgs> ServerParkInitialized;

        /// <summary>
        /// Occurs after the SurveyInfo has been fetched from the server.
        /// </summary>
        public event EventHandler<GetSurveyInfoCompletedEventArgs> SurveyInfoCompleted; 

        /// <summary>
        /// Occurs before actions are executed.
        /// </summary>
        public event EventHandler<ExecuteActionsEventArgs> BeforeExecuteActions;

        /// <summary>
        /// Occurs when the questionnaire has ended.
        /// </summary>
        public event EventHandler OnQuestionnaireEnd;

        /// <summary>
        /// Occurs when the questionnaire has been aborted.
        /// </summary>
        public event EventHandler OnQuestionnaireAborted;

        /// <summary>
        /// Occurs after the roster page starts and before the fields are created.
        /// </summary>
        public event EventHandler<CreatePageControlsEventArgs> BeforeCreatePageControls;

        /// <summary>
        /// Occurs after a StreamResponse has been completed, and before handling the response in this class.
        /// </summary>
        public event EventHandler<StreamResponseCompletedEventArgs> OnStreamResponseCompleted;

        /// <summary>
        /// Occurs when the instrument URL has changed (POST data entry service). A new instrument should be started from the received URL.
        /// </summary>
        public event EventHandler<InstrumentURLChangedEventArgs> OnInstrumentURLChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// gets and sets the BlaiseToken as part of the ClientRequestHeader 
        /// </summary>
        public BlaiseTokens CurrentTokens 
        {
            get
            {
                // Forwards to the server park logic manager without a null check, so it may only
                // be used after that manager has been set.
                return this._serverParkLogicManager.Tokens;
            }
            set
            {
                this._serverParkLogicManager.Tokens = value;
            }
        }


        /// <summary>
        /// Gets the state of the current interview.
        /// </summary>
        public RenderState RenderState
        {
            get
            {
                return this._renderState;
            }
        }

        /// <summary>
        /// Sets the new rendering state of the interview. This method must be called whenever the rendering state changes.
        /// </summary>
        /// <param name="value">The new rendering state</param>
        public virtual void SetRenderState(RenderState value, string keyValue)
        {
            // Queues and flushes a SwitchSessionEvent only when auditing is on and the rule
            // session id changes. The flush uses RenderState before it is replaced below, so the
            // batch goes out under the previous session id, and the audit level is also read from
            // the old state.
            if (this.AuditTrailLevel != AuditTrailLevel.None && this._renderState != null && value != null && this._renderState.LayoutModelState.RuleSessionId != value.LayoutModelState.RuleSessionId && _renderState.LayoutModelState.RuleSessionId != value.LayoutModelState.RuleSessionId)
            {
                AddEvent(new SwitchSessionEvent() { NewSessionID = value.LayoutModelState.RuleSessionId });
                SubmitEvents();
            }
            // From here on, RuntimeSettings and AuditTrailLevel read the new state, so the culture
            // and key-value steps below use the new datamodel's settings.
            this._renderState = value;

            // Switches the thread culture only when the datamodel asks for its own language.
            // RuntimeSettings returns null for a null value, so value is known to be non-null
            // inside this block.
            if (this.RuntimeSettings != null && this.RuntimeSettings.CultureSource == CultureSource.DatamodelLanguage)
            {
                string newCulture = value.LayoutModelState.ActiveCultureId;
                // The comparison ignores case. A thread on "en-US" that receives "nl-NL" switches,
                // while "EN-us" leaves the culture as it is.
                if (!string.IsNullOrEmpty(newCulture) && !Thread.CurrentThread.CurrentCulture.Name.Equals(newCulture, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // GetCultureInfo throws for a name that is not known on this machine. The
                        // empty catch then keeps both the old culture and the old UI culture.
                        CultureInfo newCI = CultureInfo.GetCultureInfo(newCulture);
                        Thread.CurrentThread.CurrentCulture = newCI;
                        Thread.CurrentThread.CurrentUICulture = newCI;
                    }
                    catch
                    {
                        // May be a Culture that is not present on this machine.
                    }
                }
            }

            // Reports the key value only when the new state has auditing on and the caller
            // supplied a key. Most internal callers pass null or an empty string, so they skip
            // this step.
            if (AuditTrailLevel != AuditTrailLevel.None && this._renderState != null && !string.IsNullOrEmpty(keyValue))
            {
                // SpecifyKeyValue does nothing when no audit trail endpoint is configured, because
                // GetAuditTrailLogic then returns null.
                SpecifyKeyValue(keyValue);
            }
        }

        /// <summary>
        /// Gets the RuntimeSettings of the datamodel.
        /// </summary>
        public RuntimeSettings RuntimeSettings
        {
            get
            {
                // Walks RenderState, then LayoutModelState.CurrentDataEntrySettings, then
                // RuntimeSettings. A null RenderState or null settings info yields null, which the
                // three properties below map to their defaults.
                if (RenderState != null)
                {
                    DataEntrySettingsInfo dataEntrySettings = RenderState.LayoutModelState.CurrentDataEntrySettings;
                    if (dataEntrySettings != null)
                    {
                        return dataEntrySettings.RuntimeSettings;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the AuditTrailLevel of the datamodel.
        /// </summary>
        public virtual AuditTrailLevel AuditTrailLevel
        {
            get
            {
                RuntimeSettings runtimeSettings = RuntimeSettings;
                if (runtimeSettings != null)
                {
                    return runtimeSettings.AuditTrailLevel;
                }
                // Defaults to None when no settings are known, so every audit branch stays quiet
                // before the first state arrives.
                return AuditTrailLevel.None;
            }
        }

        /// <summary>
        /// Gets the RefreshMode of the datamodel.
        /// </summary>
        public RefreshMode RefreshMode
        {
            get
            {
                RuntimeSettings runtimeSettings = RuntimeSettings;
                if (runtimeSettings != null)
                {
                    return runtimeSettings.RefreshMode;
                }
                // Defaults to Manual when no runtime settings are available.
                return RefreshMode.Manual;
            }
        }

        /// <summary>
        /// Gets whether RecordLocking should be checked.
        /// </summary>
        public bool ApplyRecordLocking
        {
            get
            {
                var rs = RuntimeSettings;
                // Record locking is off until a state with runtime settings that enable it is
                // present.
                return rs != null && rs.ApplyRecordLocking;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void InitPark(string serverpark = "LocalDevelopment", BlaiseTokens tokens = null)
        {
            // Each call builds a new LoadBalancerLogic and subscribes the callback. Only the first
            // successful result is stored, and later results are ignored by the handler.
            LoadBalancerLogic loadBalancerLogic = this.CreateLoadBalancerLogic(tokens);
            loadBalancerLogic.GetServerParkLogicManagerCompleted += new EventHandler <GetServerParkLogicManagerCompletedEventArgs> (_loadBalancerLogic_GetServerParkLogicManagerCompleted);
            // No user state is passed, because the completion handler does not need one.
            loadBalancerLogic.GetServerParkLogicManagerAsync(serverpark, null);
        }

        /// <summary>
        /// Creates the LoadBalancerLogic
        /// </summary>
        /// <returns></returns>
        protected abstract LoadBalancerLogic CreateLoadBalancerLogic(BlaiseTokens tokens = null);

        /// <summary>
        /// Provides the media that were obtained from the server.
        /// </summary>
        protected abstract void SetMediaDictionary(Dictionary<string, Medium> mediaDictionary, object userState);

        /// <summary>
        /// Provides the media urls that were obtained from the server.
        /// </summary>
        protected abstract void SetMediaUrls(Dictionary<string, Dictionary<string, string>> urls, object userState);

        /// <summary>
        /// Provides the embedded font urls that were obtained from the server.
        /// </summary>
        protected abstract void SetEmbeddedFontUrls(Dictionary<string, string> urls, object userState);

        /// <summary>
        /// Provides the embedded fonts that were obtained from the server.
        /// </summary>
        protected abstract void SetEmbeddedFonts(Dictionary<string, EmbeddedFontResourceElement> embeddedFonts, object userState);

        /// <summary>
        /// Provides the media, control styles and fonts that were obtained from the server.
        /// </summary>
        protected abstract void SetMediaAndControlStyles(Dictionary<string, Medium> mediaDictionary, ControlStyle[] controlStyles, Dictionary<string, FontInfo> combinedFonts, object userState);

        /// <summary>
        /// Provides the classification items that were obtained from the server.
        /// </summary>
        protected abstract void SetClassificationItems(string code, List<ClassificationItem> classificationItems, object userState);

        public void GetSurveyInfo(string serverPark = "LocalDevelopment")
        {
            // Unlike InitPark, no tokens are passed to the load balancer here. The result reaches
            // SurveyInfoCompleted through loadBalancerLogic_GetSurveyInfoCompleted.
            LoadBalancerLogic loadBalancerLogic = this.CreateLoadBalancerLogic();
            loadBalancerLogic.GetSurveyInfoCompleted += new EventHandler<PritaNor.Blaise.Runtime.ClientLogic.GetSurveyInfoCompletedEventArgs>(loadBalancerLogic_GetSurveyInfoCompleted);
            loadBalancerLogic.GetSurveyInfoAsync(serverPark, null);
        }

        /// <summary>
        /// Should be called when the screen size has changed
        /// </summary>
        public virtual void ScreenSizeChanged (int newWidth, int newHeight, bool forceVisitServer = false)
        {
            // Acts only while a layout set group is active and the page is not the survey end
            // page, because a server visit there would bring back the question page.
            if (RenderState != null && !string.IsNullOrEmpty(RenderState.LayoutModelState.LayoutSetGroupName) 
                && RenderState.LayoutModelState.ActivePageKind != PageKind.SurveyEnd)
            {
                // Finds the active group by case-insensitive name. The result may be null, in
                // which case VisitServerOnScreenSizeChange returns false by default.
                var activeGroup = RenderState.LayoutModelState.LayoutSetGroupInfo.FirstOrDefault(g => StringComparer.OrdinalIgnoreCase.Equals(g.Name, RenderState.LayoutModelState.LayoutSetGroupName));

                // if survey ended, this will revert to the question page, which is undesirable - so don't do it
                bool forced = forceVisitServer;
                // Starts as the caller's force flag. If it stays false, the branch at the end
                // rerenders the current page locally instead of calling the server.
                if (forceVisitServer || VisitServerOnScreenSizeChange(activeGroup))
                {
                    // only for significant changes (separating phone and desktop mainly if forceVisitServer is false)
                    if((Math.Abs(newWidth-_lastWidth) + Math.Abs(newHeight-_lastHeight)) > 50)
                    {
                        SetDeviceFeaturesAction setDeviceFeatures = new SetDeviceFeaturesAction();
                        ClientFeatures features = new ClientFeatures();
                        // FillDeviceFeatures runs first and the new size is written afterwards, so
                        // an override cannot replace the size sent with this action.
                        FillDeviceFeatures(features);
                        features.Height = newHeight;
                        features.Width = newWidth;

                        setDeviceFeatures.Features = features.ToDictionary();

                        // Records the new size before deciding, so the next call compares against
                        // it whether or not the server is visited.
                        _lastHeight = newHeight;
                        _lastWidth = newWidth;

                        // check some basics to prevent resetting to question page
                        if (!forceVisitServer && activeGroup != null)
                        {
                            LayoutSetInfo desiredSet = this.GetApplicableLayoutSet(activeGroup, features);
                            forced = desiredSet == null || !desiredSet.Name.Equals(RenderState.LayoutModelState.ActualLayoutSetName, StringComparison.OrdinalIgnoreCase);
                        }

                        if (forced)
                        {
                            // Goes through ExecuteAction and the normal split path, so
                            // AllowExecuteActions can still block it while a reply is pending or a
                            // range error is shown.
                            ExecuteAction(setDeviceFeatures);
                        }
                    }
                }

                // Rerenders from the stored page, definitions and rules. The empty key value keeps
                // SetRenderState from reporting a key. When a forced request did not pass the size
                // threshold, neither a server call nor a rerender happens.
                if (!forced)
                {
                    // allow rerendering showing custom layout set for the new screen dimensions
                    ProcessDataEntryPage(RenderState, this._currentPage, this._propertyDefinitions, this._rules, "", this._shortcutDefinitions);
                }
            }
        }

        /// <summary>
        /// Gets the largest layoutset that applies to the specified client features
        /// </summary>
        /// <param name="activeGroup"></param>
        /// <param name="features"></param>
        /// <returns></returns>
        private LayoutSetInfo GetApplicableLayoutSet(LayoutSetGroupInfo activeGroup, ClientFeatures features)
        {
            // construct context on display page level
            Context localContext = new Context();
            // Exposes the features as the variable "Client", so layout set conditions can test
            // properties such as width and height.
            localContext.Variables.Add("Client", features);
            // Returns the first set, in group order, whose condition is absent or evaluates to
            // true. Whether that is the largest set depends on the order the group lists them in.
            foreach(var layoutSet in activeGroup.LayoutSets)
            {
                bool applies = layoutSet.GetCondition() == null;
                if(!applies)
                {
                    try
                    {
                        object o;
                        string error;
                        // A failed evaluation leaves applies false. A result that is not a bool
                        // throws on the cast, and the empty catch also treats that as not
                        // applying.
                        if(layoutSet.GetCondition().TryEval(localContext, new PropertyEvaluator(), out o, out error))
                        {
                            applies = (bool)o;
                        }
                    }
                    catch
                    {

                    }
                }

                if(applies)
                {
                    return layoutSet;
                }
            }

            // Falls back to the first set when none applies, and returns null only for a group
            // with no sets.
            if (activeGroup.LayoutSets.Count > 0)
            {
                return activeGroup.LayoutSets[0];
            }

            return null;
        }

        /// <summary>
        /// Sets the screen size (without initiating anything, use this when handling OnControlProcessingCompleted and no recalculation is desired.)
        /// </summary>
        /// <param name="height"></param>
        /// <param name="width"></param>
        protected void SetScreenSize(int height, int width)
        {
            // The parameters are height then width, the reverse of ScreenSizeChanged and
            // StartInterview. Nothing is sent or rerendered.
            _lastHeight = height;
            _lastWidth = width;
        }

        /// <summary>
        /// Gets the last screen height.
        /// </summary>
        public int LastScreenHeight
        {
            get 
            {
                return _lastHeight;
            }
            protected set
            {
                _lastHeight = value;
            }
        }

        /// <summary>
        /// Gets the last screen width.
        /// </summary>
        public int LastScreenWidth
        {
            get 
            {
                return _lastWidth;
            }
            protected set
            {
                _lastWidth = value;
            }
        }

        /// <summary>
        /// Gets the last indication of activity on the client.
        /// </summary>
        public DateTime LastLockTime
        {
            get 
            {
                return _lastLockTime;
            }
            protected set
            {
                _lastLockTime = value;
            }
        }

        /// <summary>
        /// Determines whether a new request must be made when the screen size changes.
        /// </summary>
        protected virtual bool VisitServerOnScreenSizeChange(LayoutSetGroupInfo activeGroup)
        {
            // The server is worth visiting only when the group offers more than one layout set to
            // choose between.
            return activeGroup != null && activeGroup.LayoutSets.Count > 1;
        }

        /// <summary>
        /// raises the ServerParkInitialized event
        /// </summary>
        /// <param name="succeeded"></param>
        protected virtual void NotifyParkInitialized(bool succeeded)
        {
            if (ServerParkInitialized != null)
            {
                // Passes only the success flag. On failure, ShowError is called right after this.
                ServerParkInitialized(this, new InitParkEventArgs(succeeded));
            }
        }

        /// <summary>Survey list
        /// 
        /// </summary>
        /// <param name="surveyInfo"></param>
        private void NotifyGetSurveyInfoCompleted(SurveyInfo[] surveyInfo)
        {
            if (SurveyInfoCompleted != null)
            {
                // A null array signals that fetching the survey info failed.
                SurveyInfoCompleted(this, new GetSurveyInfoCompletedEventArgs(surveyInfo));
            }
        }
        #endregion

        #region ServerCalls

        protected DataEntryLogic GetDataEntryLogic ()
        {
            // Creates the logic and attaches its seven handlers only once. It returns null while
            // no server park manager exists, and callers call members on the result directly, so
            // such a call throws. StartInterview catches that and shows it through ShowError.
            if (_dataEntryLogic == null && _serverParkLogicManager != null)
            {
                _dataEntryLogic = CreateDataEntryLogic (_serverParkLogicManager);

                _dataEntryLogic.PreferDataContractResults = this._preferDataContractResults;

                _dataEntryLogic.StartPageCompleted += new EventHandler<GetDataEntryResponseCompletedEventArgs> (_dataEntryLogic_StartPageCompleted);
                _dataEntryLogic.PageCompleted += new EventHandler<GetDataEntryResponseCompletedEventArgs> (_dataEntryLogic_PageCompleted);
                _dataEntryLogic.DataRowsResponseCompleted += new EventHandler<GetDataEntryResponseCompletedEventArgs>(_dataEntryLogic_DataRowsResponseCompleted);
                _dataEntryLogic.VoidResponseCompleted += new EventHandler<GetDataEntryResponseCompletedEventArgs>(_dataEntryLogic_VoidResponseCompleted);
                _dataEntryLogic.StreamResponseCompleted += new EventHandler<GetDataEntryResponseCompletedEventArgs>(_dataEntryLogic_StreamResponseCompleted);
                _dataEntryLogic.LoginRequired += new EventHandler<LoginRequiredEventArgs>(_dataEntryLogic_LoginRequired);
                _dataEntryLogic.LoginFailed += new EventHandler<EventArgs>(_dataEntryLogic_LoginFailed);
            }
            return _dataEntryLogic;
        }

        private void _dataEntryLogic_LoginFailed(object sender, EventArgs e)
        {
            // A failed login resets the attempt counter, so the next LoginRequired starts again at
            // attempt 0, and the failure is shown as an error.
            _loginAttempt = 0;
            NotifyLoginUnsuccesfull(false);
        }

        private void _dataEntryLogic_LoginRequired(object sender, LoginRequiredEventArgs e)
        {
            // default first of 4-attempt login action is: retry as it is; probably the cookie will be there already.
            e.Attempt = _loginAttempt++;

            RetrieveLoginInformation(e);
        }

        protected virtual DataEntryLogic CreateDataEntryLogic(ServerParkLogicManager manager)
        {
            // Override point for supplying a differently configured DataEntryLogic. It is called
            // once per controller by GetDataEntryLogic.
            return manager.CreateDataEntryLogic();
        }

        void _dataEntryLogic_StreamResponseCompleted(object sender, GetDataEntryResponseCompletedEventArgs e)
        {
            // Clears the waiting flag first, so new server actions are allowed even when the
            // stream call failed. Because the flag changes, this also clears
            // _valueChangedSinceServerCall.
            this.AwaitingServerUpdate = false;
            if (e.Error == null)
            {
                if (OnStreamResponseCompleted != null)
                {
                    StreamResponseCompletedEventArgs args = new StreamResponseCompletedEventArgs(e.StreamData, e.OutputFileName, e.SuccessMessage);

                    OnStreamResponseCompleted(this, args);
                    // A subscriber can set IsHandled to skip StreamResponseObtained. Without a
                    // subscriber, or when it leaves IsHandled false, the default handling runs.
                    if (args.IsHandled)
                    {
                        return;
                    }
                }
            }
            else
            {
                // Only faults go to the login handling. Other errors are not shown here, and
                // StreamResponseObtained still runs with the failed event args.
                if (e.Error is FaultException)
                {
                    HandleFaultException(e.Error as FaultException);
                }
            }

            this.StreamResponseObtained(sender, e);
        }

        /// <summary>
        /// lets the user experience the result of a call to the data entry logic REST httpPost operation:
        /// </summary>
        /// <param name="e"></param>
        protected virtual void StreamResponseObtained(object sender, GetDataEntryResponseCompletedEventArgs e)
        {
        }

        protected string GetOutputFileName(GetDataEntryResponseCompletedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OutputFileName))
            {
                // Falls back to "print.pdf" when the service gave no file name.
                return "print.pdf";
            }
            return e.OutputFileName;
        }

        void _dataEntryLogic_VoidResponseCompleted(object sender, GetDataEntryResponseCompletedEventArgs e)
        {
        }

        void _dataEntryLogic_DataRowsResponseCompleted(object sender, GetDataEntryResponseCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Only successful responses reach SetSearchResult. Errors that are not faults are
                // dropped without being shown.
                SetSearchResult(sender, e); // put search result or proceed to record selected/created
            }
            else
            {
                if (e.Error is FaultException)
                {
                    HandleFaultException(e.Error as FaultException);
                }
            }
        }

        /// <summary>
        /// extra method to overwrite, next to ResponseObtained() implementation: to have access to the search result (in DataRowsResponsecompleted event)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SetSearchResult(object sender, GetDataEntryResponseCompletedEventArgs e)
        {
        }

        protected ClassificationLogic GetClassificationLogic ()
        {
            if (_classificationLogic == null && _serverParkLogicManager != null)
            {
                // Created once and reused. Its single completion event delivers items through
                // SetClassificationItems.
                _classificationLogic = _serverParkLogicManager.CreateClassificationLogic ();

                _classificationLogic.ClassificationResponseCompleted += new EventHandler <GetClassificationResponseCompletedEventArgs> (_classificationLogic_ClassificationResponseCompleted);
            }
            return _classificationLogic;
        }

        void _classificationLogic_ClassificationResponseCompleted (object sender, GetClassificationResponseCompletedEventArgs e)
        {
            // Cancelled requests are ignored, and errors that are not faults are dropped silently.
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    SetClassificationItems (e.Code, e.RuntimeClassificationItems, e.UserState);
                }
                else
                {
                    if (e.Error is FaultException)
                    {
                        HandleFaultException(e.Error as FaultException);
                    }
                }
            }
        }

        protected ResourceLogic GetResourceLogic ()
        {
            if (_resourceLogic == null && _serverParkLogicManager != null)
            {
                _resourceLogic = _serverParkLogicManager.CreateResourceLogic();
                _resourceLogic.MediaResponseCompleted += new EventHandler<GetMediaResponseCompletedEventArgs> (_resourceLogic_MediaResponseCompleted);
                _resourceLogic.MediaUrlsResponseCompleted += new EventHandler<GetMediaUrlsResponseCompletedEventArgs>(_resourceLogic_MediaUrlsResponseCompleted);
                _resourceLogic.EmbeddedFontUrlsResponseCompleted += new EventHandler<GetEmbeddedFontUrlsResponseCompletedEventArgs>(_resourceLogic_EmbeddedFontUrlsResponseCompleted);
                _resourceLogic.EmbeddedFontsResponseCompleted += new EventHandler<GetEmbeddedFontsResponseCompletedEventArgs>(_resourceLogic_EmbeddedFontsResponseCompleted);
                _resourceLogic.MediaControlStyleResponseCompleted += new EventHandler<GetMediaControlStyleResponseCompletedEventArgs>(_resourceLogic_MediaControlStyleResponseCompleted);
            }
            return _resourceLogic;
        }

        void _resourceLogic_MediaControlStyleResponseCompleted(object sender, GetMediaControlStyleResponseCompletedEventArgs e)
        {
            // Cancelled or failed responses are ignored. Embedded fonts, when present, are
            // delivered before the media and control styles, so derived classes have them when
            // styles are applied.
            if (!e.Cancelled && e.Error == null)
            {
                if (e.EmbeddedFonts != null)
                {
                    SetEmbeddedFonts(e.EmbeddedFonts, e.UserState);
                }
                SetMediaAndControlStyles(e.MediaDictionary, e.ControlStyles, e.CombinedFonts, e.UserState);
            }
        }

        void _resourceLogic_MediaResponseCompleted (object sender, GetMediaResponseCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                SetMediaDictionary (e.MediaDictionary, e.UserState);
            }
        }

        void _resourceLogic_MediaUrlsResponseCompleted(object sender, GetMediaUrlsResponseCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                SetMediaUrls(e.Urls, e.UserState);
            }
        }

        void _resourceLogic_EmbeddedFontUrlsResponseCompleted(object sender, GetEmbeddedFontUrlsResponseCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                SetEmbeddedFontUrls(e.Urls, e.UserState);
            }
        }

        void _resourceLogic_EmbeddedFontsResponseCompleted(object sender, GetEmbeddedFontsResponseCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                SetEmbeddedFonts(e.EmbeddedFonts, e.UserState);
            }
        }

        protected AuditTrailLogic GetAuditTrailLogic()
        {
            // Audit logic exists only when the manager has an audit trail endpoint. Otherwise it
            // stays null and every SubmitEvents and SpecifyKeyValue call becomes a no-op.
            if (_auditTrailLogic == null && _serverParkLogicManager != null && _serverParkLogicManager.AuditTrailEndPoint != null)
            {
                _auditTrailLogic = _serverParkLogicManager.CreateAuditTrailLogic();
            }
            return _auditTrailLogic;
        }

        #endregion

        #region "Public"
        /// <summary>
        /// The control should clear it's contents
        /// </summary>
        protected virtual void ForgetControls()
        {
        }

        private void HandleFaultException(FaultException e)
        {
            // Only these two fault codes start the login flow, with fresh args that go through the
            // same attempt counter as a service-raised LoginRequired. Every other fault is ignored
            // here.
            if (e.Code.Name.Equals("action_requires_login") || e.Code.Name.Equals("refresh_token_invalid"))
            {
                var args = new LoginRequiredEventArgs();
                _dataEntryLogic_LoginRequired(this, args);
                // login HUB set cookie and retries: do not react anymore; _dataEntryLogic_StartPageCompleted will handle the good or bad result
                return;
            }
        }
       
        /// <summary>
        /// When StartPageCompleted is recieved (Page call from http://..../survey/surveyname/ ...resources/startpage?userid=...) , 
        /// respond with the page to be shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dataEntryLogic_StartPageCompleted (object sender, GetDataEntryResponseCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // A successful start response ends the login sequence, so the counter goes back to
                // 0.
                _loginAttempt = 0;

                // Processing normally calls SetRenderState, so the audit level and state read just
                // below usually come from the new page.
                ProcessDataEntryResponse(e);

                // handle start session audit
                AuditTrailLevel auditTrailLevel = AuditTrailLevel;
                RenderState renderState = RenderState;

                // When processing left RenderState unset, the level and state are taken from the
                // response's new state, so the session start can still be audited.
                if (RenderState == null && e.Error == null && !e.Cancelled && e.NewState != null)
                {
                    DataEntrySettingsInfo des = e.NewState.LayoutModelState.CurrentDataEntrySettings;
                    if(des != null && des.RuntimeSettings != null)
                    {
                        auditTrailLevel = des.RuntimeSettings.AuditTrailLevel;
                        renderState = e.NewState;
                    }
                }
                // add additional event(s?) (page) after the start event
                if (auditTrailLevel != AuditTrailLevel.None)
                {
                    StartSessionEvent startSessionEvent = new StartSessionEvent();
                    // renderState is non-null here, because a level other than None comes either
                    // from a set RenderState or from e.NewState with settings.
                    if(!string.IsNullOrEmpty(renderState.LayoutModelState.LanguageName))
                    {
                        startSessionEvent.Language = renderState.LayoutModelState.LanguageName;
                    }
                    // StartInterview passes a StartState as the user state, which carries the
                    // client features and runtime parameters into the start event.
                    if(e.UserState is StartState)
                    {
                        StartState ss =(StartState)e.UserState;
                        if(ss.Features != null)
                        {
                            startSessionEvent.SetClientFeatures(ss.Features);
                        }
                        // ExecuteStartSurveyAction puts the comma-joined key values under
                        // "KeyValue", so for such starts the event records that joined string.
                        if(ss.RuntimeParameters != null && ss.RuntimeParameters.ContainsKey("KeyValue"))
                        {
                            startSessionEvent.KeyValue = ss.RuntimeParameters["KeyValue"];
                        }
                    }
                    // Order matters: the start event, then the page event, then one flush using
                    // the explicit state, so both go out under the same session in one batch.
                    AddEvent(startSessionEvent);

                    AddPageEvent(auditTrailLevel, renderState);
                    SubmitEvents(renderState);
                }
                return;
            }
            else
            {
                // Faults go to the login handling. Any other error is shown, which also clears the
                // waiting flag.
                if (e.Error is FaultException)
                {
                    HandleFaultException(e.Error as FaultException);
                }
                else
                {
                    ShowError(e.Error);
                }
            }
        }

        /// <summary>
        /// handle the next page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dataEntryLogic_PageCompleted (object sender, GetDataEntryResponseCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // After the new page is processed, the page event uses the new state's audit level
                // and page, and the flush sends it together with any buffered events.
                ProcessDataEntryResponse (e);

                AddPageEvent();
                SubmitEvents();

                return;
            }
            else
            {
                if (e.Error is FaultException)
                {
                    HandleFaultException(e.Error as FaultException);
                }
                else
                {
                    ShowError(e.Error);
                }
            }
        }

        protected void AddPageEvent()
        {
            // Uses the current audit level and state. The overload exists for callers that have to
            // pass a level explicitly.
            AddPageEvent(AuditTrailLevel, RenderState);
        }

        // Value can be passed explicitly, when the datamodel contains several auditlevels.
        protected virtual void AddPageEvent(AuditTrailLevel level, RenderState renderState)
        {
            // Only Page level or higher records page events, and only for question pages. Custom,
            // end and aborted pages add nothing.
            if (level >= AuditTrailLevel.Page && renderState != null)
            {
                LayoutModelState lms = renderState.LayoutModelState;
                if (lms.ActivePageKind == PageKind.Question)
                {
                    UpdatePageEvent ape = new UpdatePageEvent();
                    ape.LayoutSetName = lms.ActualLayoutSetName;
                    if (!string.IsNullOrEmpty(lms.ParallelName))
                    {
                        ape.ParallelName = lms.ParallelName;
                    }
                    ape.PageIndex = lms.DisplayPageIndex;
                    AddEvent(ape);
                }
            }
        }

        // Check if the newState represents the same page as the current layoutmodel state of 'this' depController.
        protected bool IsSamePage(RenderState newState)
        {
            // Without both states there is nothing to compare, so the page counts as different.
            if (newState == null || RenderState == null)
            {
                return false;
            }
            LayoutModelState oldRenderState = RenderState.LayoutModelState;
            LayoutModelState newRenderState = newState.LayoutModelState;

            // Do not look at the activefieldname, etc.
            return (oldRenderState.PageIndex == newRenderState.PageIndex 
                && StringComparer.OrdinalIgnoreCase.Equals(oldRenderState.ParallelName, newRenderState.ParallelName)
                && StringComparer.OrdinalIgnoreCase.Equals(oldRenderState.ActualLayoutSetName, newRenderState.ActualLayoutSetName)
                && StringComparer.OrdinalIgnoreCase.Equals(oldRenderState.InstrumentId, newRenderState.InstrumentId));
        }

        /// <summary>
        /// Handle the response from the server.
        /// </summary>
        /// <param name="e"></param>
        private void ProcessDataEntryResponse (GetDataEntryResponseCompletedEventArgs e)
        {
            // Cancelled responses fall to the else branch, which passes e.Error, possibly null, to
            // ShowError.
            if (!e.Cancelled && e.Error == null)
            {
                try
                {
                    // Stored before anything else, so ScreenSizeChanged has the new root control
                    // even when later steps throw.
                    this._currentPage = e.Control;
                    // With a new instrument URL and a subscriber, the state is stored without a
                    // key and the page is not rendered. Control passes to the
                    // OnInstrumentURLChanged subscriber, and without one the response is handled
                    // as a normal page.
                    if (!string.IsNullOrEmpty(e.InstrumentURL) && OnInstrumentURLChanged != null)
                    {
                        SetRenderState (e.NewState, null);
                        OnInstrumentURLChanged (this, new InstrumentURLChangedEventArgs (e.InstrumentURL, e.WebDataEntryClient));
                    }
                    else
                    {
                        if (e.Control != null)
                        {
                            // Root controls that support it are maximized before the page is
                            // built.
                            IHasMaximize hasm = e.Control as IHasMaximize;
                            if(hasm != null)
                            {
                                hasm.Maximize();
                            }

                            // Copies the definitions into a list that can be stored. A missing
                            // collection stays null, and FinalizePage stores that null.
                            List<IComputablePropertyDefinition> computableProperties = e.ComputablePropertyDefinitions == null ? null : new List<IComputablePropertyDefinition>(e.ComputablePropertyDefinitions);
                            if(computableProperties != null)
                            {
                                foreach (var pd in computableProperties)
                                {
                                    // Only conditional property values are walked, and both their
                                    // branches are maximized regardless of which branch will
                                    // apply.
                                    MaximizeConditionalPropertyValue(pd.GetPropertyValue() as IConditionalPropertyValue);
                                }
                            }

                            
                            ProcessDataEntryPage (e.NewState, e.Control, computableProperties, e.LocalRules, e.KeyValue, e.Shortcuts);
                        }
                        else
                        {
                            // A response without a control means there is no page to show. The old
                            // controls are cleared, the state is stored, and the interview is
                            // treated as completed, which by default raises OnQuestionnaireEnd.
                            ClearPage ();
                            SetRenderState (e.NewState, null);
                            HandleInterviewCompleted ();
                        }
                    }
                    return;
                }
                catch (Exception ex)
                {
                    // Any exception thrown while building the page is wrapped in an
                    // ArgumentException with the original message and shown. The state set before
                    // the failure remains.
                    ShowError (new ArgumentException (String.Format ("DepController: Error processing obtained response from Data Entry Service. ({0})", ex.Message), ex));
                }
            }
            else
            {
                ShowError (e.Error);
            }
        }

        private static void MaximizeConditionalPropertyValue(IConditionalPropertyValue cpv)
        {
            if (cpv != null)
            {
                // Recurses through nested conditionals, so every reachable rich text value is
                // maximized.
                MaximizePropertyValue(cpv.GetThenValue());
                MaximizePropertyValue(cpv.GetElseValue());
            }
        }

        private static void MaximizePropertyValue(IPropertyValue pv)
        {
            IConditionalPropertyValue cpv = pv as IConditionalPropertyValue;
            if (cpv != null)
            {
                MaximizeConditionalPropertyValue(cpv);
                return;
            }

            IRichTextPropertyValue rtpv = pv as IRichTextPropertyValue;
            if (rtpv != null)
            {
                // Only rich text values whose content supports maximizing are affected. Other
                // value kinds are left as they are.
                IHasMaximize hasm = rtpv.GetValue() as IHasMaximize;
                if (hasm != null)
                {
                    hasm.Maximize();
                }
            }
        }

        /// <summary>
        /// When the page can is shown to the user, the control should clear the previous layoutmodel state. This method will be called 
        /// when no new page can be shown i.e. when accepting
        /// </summary>
        protected virtual void ClearPage()
        {
            // By default, clearing the page only forgets the controls.
            ForgetControls();
        }

        protected virtual void ProcessDataEntryPage (RenderState newState, IBaseControl newControl, IList<IComputablePropertyDefinition> propertyDefinitions, IRulesContainer localRules, string keyValue, IShortcutsContainer shortcutDefinitions)
        {
            bool isRootControlProcessed;
            // Old controls are forgotten before new ones are created from the response.
            ForgetControls();
            // Stores the new state and builds the root control. The out flag tells whether this
            // class should finalize the page now.
            var r = UpdateStateAndPage (newControl, newState, propertyDefinitions, localRules, shortcutDefinitions, keyValue, out isRootControlProcessed);

            // Roster page has already handled this
            if (isRootControlProcessed)
            {
                // Skipped when the override reports that root processing is not done, so a roster
                // implementation can call FinalizePage itself later.
                FinalizePage (r, true, propertyDefinitions, localRules, shortcutDefinitions);
            }

            if (newState != null)
            {
                // End and abort events are raised after the page is finalized, so subscribers see
                // the final page first.
                switch(newState.LayoutModelState.ActivePageKind)
                {
                    case PageKind.SurveyEnd:
                        QuestionnaireEnd();
                        break;

                    case PageKind.SurveyAborted:
                        QuestionnaireAborted();
                        break;
                }
            }
        }

        protected virtual void FinalizePage (object control, bool setFocus = true, IList<IComputablePropertyDefinition> propertyDefinitions = null, IRulesContainer localRules = null, IShortcutsContainer shortcutDefinitions = null)
        {
            // Kept for LocalPageUpdate and for the local rerender in ScreenSizeChanged. A null
            // argument clears them.
            this._propertyDefinitions = propertyDefinitions;
            this._rules = localRules;
            this._shortcutDefinitions = shortcutDefinitions;

            if (this.OnControlProcessingCompleted != null)
            {
                // Subscribers get the same definitions that were just stored.
                this.OnControlProcessingCompleted (this, new PageProcessingEventArgs(propertyDefinitions, localRules, shortcutDefinitions));
            }

            // force local update (computables and local rules)
            if (this._valueChangedSinceServerCall)
            {
                // Replays local computation for answers changed while the server was busy.
                // RenderState must be non-null when this flag is set.
                this.LocalPageUpdate (this.RenderState.LayoutModelState.ActiveFieldName, true);
            }

            // Clearing the flag allows server actions again. If it was true, this also resets
            // _valueChangedSinceServerCall.
            this.AwaitingServerUpdate = false;
            FinalizeControls(control, setFocus);
        }

        /// <summary>
        /// Implement editing that is started in FinalizePage. Control is the (root) control instance that was given as list parameter in UpdateStateAndPage.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="setFocus"></param>
        protected virtual void FinalizeControls(object control, bool setFocus)
        {
            // just continue after the start of the questionnaire (showing question page, hide progressbar)
        }

        protected internal IShortcutsContainer ShortcutDefinitions
        {
            get
            {
                // Read-only view of the shortcuts stored by the last FinalizePage.
                return _shortcutDefinitions;
            }
        }

        /// <summary>
        /// Send when the Serverpark logic is completed.
        /// Implement NotifyParkInitialized to handle the response event. Default is to call server park for next  step in application...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void loadBalancerLogic_GetSurveyInfoCompleted(object sender , PritaNor.Blaise.Runtime.ClientLogic.GetSurveyInfoCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                // give SurveyInfo back
                NotifyGetSurveyInfoCompleted(e.SurveyInfo);
            }
            else
            {
                // Subscribers receive null first, then the error is shown.
                NotifyGetSurveyInfoCompleted(null);
                ShowError(e.Error);
            }
        }
        private void _loadBalancerLogic_GetServerParkLogicManagerCompleted(object sender, GetServerParkLogicManagerCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                // Only the first successful manager is kept, and only then is
                // ServerParkInitialized raised. Later completions of concurrent InitPark calls
                // change nothing.
                if (this._serverParkLogicManager == null)
                {
                    this._serverParkLogicManager = e.ServerParkLogicManager;
                    NotifyParkInitialized(true);
                }
                else
                {
                    // Another instrument call is in progress....
                    // The ServerPark is ALREADY initialized.
                }
            }
            else
            {
                // Failure is reported before the error is shown.
                NotifyParkInitialized(false);
                ShowError(e.Error);
            }
        }

        /// <summary>
        /// If desired, a derivation of <see cref = "ServerParkLogicManager"/> of the <see cref = "BaseDepController"/> must be replaced by 
        /// a call to this method after initialization of the server park.
        /// </summary>
        public virtual void SetServerParkManager (ServerParkLogicManager manager)
        {
            if (manager == null)
            {
                // A null manager is rejected, because every Get...Logic factory relies on it.
                throw new ArgumentNullException("manager");
            }

            // Replaces the manager. Logic objects created earlier keep the manager they came from,
            // because they are created only once.
            this._serverParkLogicManager = manager;
        }

        /// <summary>
        /// The control should show the error
        /// </summary>
        /// <param name="e"></param>
        protected virtual void ShowError(Exception e)
        {
            // Clears the waiting flag, so the user can act again after any failure.
            this.AwaitingServerUpdate = false;

            if(OnControlProcessingCompleted != null)
            {
                // show empty page
                OnControlProcessingCompleted(this, new PageProcessingEventArgs(null, null, null));
            }
            // the  surveycontrol/ applicationcontroller can do someting with the error...
        }

        /// <summary>
        /// The control should process the HandleInterviewCompleted
        /// </summary>
        protected virtual void HandleInterviewCompleted()
        {
            // By default, completion is the same as reaching the end of the questionnaire.
            this.QuestionnaireEnd ();
        }

        protected virtual void QuestionnaireEnd ()
        {
            // The end event is flushed immediately, before subscribers run.
            if (AuditTrailLevel != AuditTrailLevel.None)
            {
                EndQuestionnaireEvent qee = new EndQuestionnaireEvent();
                AddEvent(qee);
                SubmitEvents();
            }
            
            if (this.OnQuestionnaireEnd != null)
            {
                OnQuestionnaireEnd(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Should update the RenderState
        /// </summary>
        /// <param name="newPage"></param>
        /// <param name="newState"></param>
        /// <param name="propertyDefinitions"></param>
        /// <param name="rules"></param>
        /// <returns>the control that was created for the roster layout in this method or null</returns>
        protected virtual object UpdateStateAndPage (IBaseControl newPage, RenderState newState, IList<IComputablePropertyDefinition> propertyDefinitions, IRulesContainer localRules, IShortcutsContainer shortcutDefinitions, string keyValue, out bool isRootControlProcessed )
        {
            // The state is set with the key value first, so the root control is built against the
            // new state.
            SetRenderState (newState, keyValue);
            isRootControlProcessed = true; // by default in this class
            // The base implementation returns null, so FinalizePage receives a null control unless
            // an override supplies one.
            return ProcessRootControl(newPage);
        }

        /// <summary>
        /// Processes the given control
        /// </summary>
        /// <param name="newPage"></param>
        /// <returns>a control that may be stored for further processing</returns>
        protected virtual object ProcessRootControl(IBaseControl newPage)
        {
            // The base class ignores whether a subscriber handled the event, so the result matters
            // only to overrides.
            NotifyCreatePageControls(newPage, ControlAction.Create);

            return null;
        }

        /// <summary>
        /// Notifies PageComplete that controls for a page are to be created. It is up to the controller implementation to refrain from
        /// basic create page logic. Consider setting IsHandled to true, in the personal implementation of 'OnPageComplete' .
        /// </summary>
        /// <returns>Whether the event was handled</returns>
        protected bool NotifyCreatePageControls(IBaseControl newPage, ControlAction action)
        {
            if (BeforeCreatePageControls != null)
            {
                CreatePageControlsEventArgs args = new CreatePageControlsEventArgs(newPage, ControlAction.Create);

                BeforeCreatePageControls(this, args);
                // Returns the subscriber's IsHandled, or false when no one is subscribed.
                return args.IsHandled;
            }
            return false;
        }

        public virtual void StartInterview(Guid instrumentId, Dictionary<string, string> runtimeParameters, string cultureId, int screenWidth, int screenHeight, string instrumentName, char fieldSeparator='=')
        {
            // The size is stored before the features are built, because GetClientFeatures reads
            // these fields.
            this._lastHeight = screenHeight;
            this._lastWidth = screenWidth;

            try
            {
                ClientFeatures features = GetClientFeatures();
                // The StartState comes back as the user state in
                // _dataEntryLogic_StartPageCompleted, where it fills the start session event.
                StartState state = new StartState();
                state.Features = features;
                state.RuntimeParameters = runtimeParameters;
                // The lock id is always sent on start, unlike later calls, which send it only when
                // ApplyRecordLocking is true. Before the first page there are no runtime settings
                // to check.
                this.GetDataEntryLogic ().GetStartResponseAsync (instrumentId, runtimeParameters, cultureId, features, state, fieldSeparator, instrumentName, GetLockID());

                // Restarts the lock continuation clock once the start request is issued.
                ResetLastLockTime();
            }
            catch (FaultException)
            {
                // Fault and access-denied exceptions reach the caller. Any other failure,
                // including a missing server park manager, is shown through ShowError instead.
                throw;
            }
            catch (SecurityAccessDeniedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ShowError (new ArgumentException (String.Format ("DepController: StartInterview failed. ({0})", ex.Message), ex));
            }
        }

        public virtual void Login(string userName, string password)
        {
            if (this._serverParkLogicManager != null)
            {
                // Does nothing silently when no server park manager is set.
                this._serverParkLogicManager.Login(userName, password);
            }
        }

        protected internal ClientFeatures GetClientFeatures()
        {
            ClientFeatures result = new ClientFeatures ();
            // The stored size is set before FillDeviceFeatures, so an override may change it,
            // unlike in ScreenSizeChanged.
            result.Height = this._lastHeight;
            result.Width = this._lastWidth;
            
            FillDeviceFeatures(result); 

            return result;
        }

        public void InterruptSession()
        {
            // Only an interview that is active is interrupted. The abort is raised locally right
            // after the request is sent, without waiting for the service to answer.
            if (IsInterviewSessionActive)
            {
                this.GetDataEntryLogic().InterruptSession(this.RenderState, null, GetLockIDIfNeeded());
                this.QuestionnaireAborted();
            }
        }

        /// <summary>
        /// whether an interview is active in the DEP
        /// </summary>
        public bool IsInterviewSessionActive
        {
            get
            {
                // A configuring page counts as active. Only end and aborted pages, or a missing
                // state, count as inactive.
                if (RenderState != null)
                {
                    PageKind pk = RenderState.LayoutModelState.ActivePageKind;
                    if (pk != PageKind.SurveyEnd && pk != PageKind.SurveyAborted)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool CanNavigate
        {
            get
            {
                // Navigation needs an active field. Without one, no page kind allows it.
                if (RenderState != null && !string.IsNullOrEmpty(RenderState.LayoutModelState.ActiveFieldName))
                {
                    switch (RenderState.LayoutModelState.ActivePageKind)
                    {
                        case PageKind.SurveyAborted:
                        case PageKind.SurveyConfiguring:
                        case PageKind.SurveyEnd:
                            return false; // no navigation commands on those pages

                        default:
                            return true; // all others; regardless of client/runtime settings
                    }
                }
                return false; // cannot navigate if no set page
            }
        }

        protected virtual void QuestionnaireAborted ()
        {
            // The interrupt event is flushed before OnQuestionnaireAborted is raised.
            if (AuditTrailLevel != AuditTrailLevel.None)
            {
                InterruptSessionEvent ise = new InterruptSessionEvent();
                AddEvent(ise);
                SubmitEvents();
            }

            if (this.OnQuestionnaireAborted != null)
            {
                OnQuestionnaireAborted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fills the Features of the DeviceInformation
        /// </summary>
        /// <param name="features"></param>
        protected internal virtual void FillDeviceFeatures (ClientFeatures features)
        {
        }

        private void SetFieldVisited(DataField field, bool notify)
        {
            // Only fields that come from the route and are asked can be marked visited. Null and
            // other fields are ignored.
            if (field != null && 
                field.Origin == FieldOrigin.Route
                && IsAsked(field))
            {
                field.SetIsVisited (true, notify);
            }
        }

        public void ExecuteAction(Action action)
        {
            if (action != null)
            {
                // Wraps a single action in a list and sends it through ExecuteActions with no
                // sender or control id. Null actions are ignored.
                List<Action> list = new List<Action>(1);
                list.Add(action);
                this.ExecuteActions(null, list, null);
            }
        }

        #region Locking

        /// <summary>
        /// Gets the identification used for record locking.
        /// </summary>
        protected abstract string GetLockID();

        private void ResetLastLockTime ()
        {
            // Uses local time, consistent with the comparison in LockContinuationNeeded.
            _lastLockTime = DateTime.Now;
        }

        private string GetLockIDIfNeeded()
        {
            string locked = null;
            // Returns null when record locking is off, so the service receives no lock id.
            if (ApplyRecordLocking)
            {
                locked = GetLockID();
            }
            return locked;
        }

        private bool LockContinuationNeeded()
        {
            if(ApplyRecordLocking)
            {
                // Elapsed time since the last reset. Without record locking, continuation is never
                // requested.
                TimeSpan ts = DateTime.Now.Subtract(_lastLockTime);
                if(ts.TotalSeconds > _lockContinuationSecondsDifference)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #endregion

        #region ExecuteAction

        internal static bool RequiresFeatures(ActionKind kind)
        {
            switch (kind)
            {
                // These kinds make ExecuteServerActions attach client features. Features are also
                // attached whenever more than one server action is sent.
                case ActionKind.CurrentPage:
                case ActionKind.NextPage:
                case ActionKind.StartSurvey:
                case ActionKind.ShowCustomPage:
                case ActionKind.SetLanguage:
                case ActionKind.SetLayoutSet:
                    return true;

                default:
                    return false;
            }
        }

        protected virtual void UpdateVisitedFields(IEnumerable<Action> actions)
        {
            // Visits each action in order, including branches reached through conditional actions.
            foreach (var action in actions)
            {
                UpdateVisitedFields(action);
            }
        }

        protected virtual bool ApplyUpdateVisitedFields
        {
            get
            {
                // True by default, which makes CurrentPage and GotoGroup mark every asked field on
                // the page as visited.
                return true;
            }
        }

        protected virtual void UpdateVisitedFields(Action action)
        {
            // CurrentPage and GotoGroup mark the whole page, or only the active field when
            // ApplyUpdateVisitedFields is false. Forward moves mark the active field with
            // notification. Backward moves also mark it visited, but without notification. The
            // state's fields must be present.
            switch (action.Kind)
            {
                case ActionKind.CurrentPage:
                case ActionKind.GotoGroup:
                    if (ApplyUpdateVisitedFields)
                    {
                        // IsAsked is checked here and again inside SetFieldVisited, which also
                        // requires the route origin.
                        foreach (var f in this.RenderState.Fields)
                        {
                            if (this.IsAsked(f))
                            {
                                SetFieldVisited(f, true);
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(this.RenderState.LayoutModelState.ActiveFieldName) && this.RenderState.Fields.Count > 0)
                        {
                            // GetField may return null, which SetFieldVisited ignores.
                            DataField f = this.RenderState.Fields.GetField(this.RenderState.LayoutModelState.ActiveFieldName);
                            SetFieldVisited(f, true);
                        }
                    }
                    break;
                case ActionKind.NextField:
                case ActionKind.NextPage:
                case ActionKind.GotoField:
                    if (!string.IsNullOrEmpty(this.RenderState.LayoutModelState.ActiveFieldName) && this.RenderState.Fields.Count > 0)
                    {
                        DataField f = this.RenderState.Fields.GetField(this.RenderState.LayoutModelState.ActiveFieldName);
                        SetFieldVisited(f, true);
                    }
                    break;

                case ActionKind.PreviousField:
                case ActionKind.PreviousPage:
                    if (!string.IsNullOrEmpty(this.RenderState.LayoutModelState.ActiveFieldName) && this.RenderState.Fields.Count > 0)
                    {
                        DataField f = this.RenderState.Fields.GetField(this.RenderState.LayoutModelState.ActiveFieldName);
                        SetFieldVisited(f, false);
                    }
                    break;

                case ActionKind.Conditional:
                    ConditionalAction conditionalAction = action as ConditionalAction;
                    // Uses the condition's current value to pick which branch's actions to walk.
                    if (conditionalAction.Condition.TypedValue)
                    {
                        UpdateVisitedFields(conditionalAction.ThenBranch.TypedValue);
                    }
                    else
                    {
                        UpdateVisitedFields(conditionalAction.ElseBranch.TypedValue);
                    }
                    break;

                default:
                    break;
            }
        }   

        public void ExecuteActions (object sender, ActionsEventHandler eventHandler)
        {
            // A null handler is ignored. The control id is taken from the sender only when it
            // implements IHasActions.
            if (eventHandler != null)
            {
                IHasActions ha = sender as IHasActions;
                string controlID = null;
               
                if(ha != null)
                {
                    controlID = ha.ID;
                }

                ExecuteActions (sender, eventHandler.Actions, controlID);
            }
        }

        protected bool AllowExecuteActions(List<Action> localActions, List<Action> serverActions)
        {
            // Batches that are purely local always run. Any batch with a server action is blocked
            // while a reply is pending or an asked field shows a range error.
            if (serverActions.Count == 0)
            {
                // no server calls
                return true;
            }

            return !this.AwaitingServerUpdate && !this.PageHasRangeError; // this prevents the consumer to selecting other options after logically ending the interview (and while waiting for data entry service response)
        }

        /// <summary>
        /// Currently entered data has a validation issue (Range out of limits).
        /// </summary>
        public bool PageHasRangeError
        {
            get
            {
                if (RenderState != null)
                {
                    // Only the first error of each asked field is inspected. A range check error
                    // in second place does not block.
                    foreach (DataField dataField in this.RenderState.Fields)
                    {
                        if (this.IsAsked(dataField) && dataField.Errors.Count > 0)
                        {
                            if(dataField.Errors[0].ErrorKind == ErrorKind.RangeCheck)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        protected virtual bool IsAsked(DataField field)
        {
            // By default, a field counts as asked only when its route status is Ask.
            return field.RouteStatus == RouteStatus.Ask;
        }

        protected virtual IEnumerable<string> GetAskedFieldNames()
        {
            // Null by default. The value is sent with page, print and record selection requests.
            return null;
        }

        /// <summary>
        /// Hook that runs before every page or record selection request, after visited fields are
        /// updated.
        /// </summary>
        protected virtual void BeforeCallServer()
        {
        }

        /// <summary>
        /// Actions will be executed on the client when possible and, otherwise, sent to the data entry service. 
        /// Consider overriding VerifyActions to change the behaviour per action kind. Consider overriding it again to call methods 
        /// in the base implementation in order to make specific controller calls available...
        /// Default is to split the list in a group of server and clients actions and call the server for the first server action on the list.
        /// Locally executable actions (i.e. gotofield) wil be executed afterwards.
        /// </summary>
        public virtual void ExecuteActions (object sender, IEnumerable<Action> actions, string controlID = null)
        {
            // Raised before the split, even when actions is null.
            if (BeforeExecuteActions != null)
            {
                BeforeExecuteActions(this, new ExecuteActionsEventArgs(actions, controlID));
            }

            if (actions != null)
            {
                List<Action> localActions;
                // Splits the actions and applies VerifyActions, so overrides have already moved
                // actions between the lists before anything runs.
                List<Action> serverActions = GetServerActions (actions, out localActions);
                // A blocked batch is dropped as a whole, local actions included.
                if (!AllowExecuteActions(localActions, serverActions))
                {
                    return;
                }
                
                // Local actions run before the server call, so local assignments are part of the
                // state that is sent.
                if(localActions.Count > 0)
                {
                    ExecuteLocalActions (sender, localActions);
                }

                ExecuteServerActions(serverActions, controlID);
            }
        }

        protected void ExecuteServerActions(List<Action> serverActions, string controlID = null)
        {
            // Empty lists do nothing, which keeps local-only batches from touching the server.
            if (serverActions.Count > 0)
            {
                // The flag frames the marking pass only. It is true solely during
                // UpdateVisitedFields.
                _updatingVisitedFields = true;
                UpdateVisitedFields(serverActions);
                _updatingVisitedFields = false;

                BeforeCallServer();

                // Only the first action is checked for null. All server actions are sent in one
                // request except in the single-action cases below.
                Action action = serverActions[0];
                if (action != null)
                {
                    // Set before the request, so AllowExecuteActions rejects further server
                    // batches until a handler or ShowError clears it.
                    this.AwaitingServerUpdate = true;

                    // At Page level or higher, the whole batch is recorded as one event, joined
                    // with semicolons, for example "A;B" for two actions.
                    if ((int)AuditTrailLevel >= (int)AuditTrailLevel.Page)
                    {
                        // some duplication with currentpageaction and next page
                        StringBuilder actionlist = new StringBuilder();
                        for (int i = 0; i < serverActions.Count; i++)
                        {
                            if (i > 0)
                            {
                                actionlist.Append(';');
                            }
                            actionlist.Append(serverActions[i].ToString());
                        }
                        ActionEvent ae = new ActionEvent();
                        ae.Action = actionlist.ToString();
                        this.AddEvent(ae);
                    }

                    ClientFeatures features = null;
                    // Features are gathered only for multi-action batches or kinds that need them.
                    // Otherwise null is sent.
                    if (serverActions.Count > 1 || RequiresFeatures(action.Kind))
                    {
                        features = GetClientFeatures();
                    }

                    // Evaluated before the request, so the same answer decides both
                    // preserveRecordLock and the clock reset below.
                    bool lcn = LockContinuationNeeded();

                    if (serverActions.Count == 1 && serverActions[0].Kind == ActionKind.Print)
                    {
                        // A single print action takes the stream path, without features or lock
                        // id. The stream completion handler clears the waiting flag.
                        GetDataEntryLogic().GetStreamResponseAsync(RenderState, serverActions[0], GetAskedFieldNames(), null);
                    }
                    else if (serverActions.Count == 1 && serverActions[0].Kind == ActionKind.SetDeviceFeatures)
                    {
                        // Fire and forget: the void completion handler does nothing, so the
                        // waiting flag is cleared right away instead.
                        GetDataEntryLogic().SendVoidResponseAsync(RenderState, serverActions[0]);
                        AwaitingServerUpdate = false;
                    }
                    else
                    {
                        // Every other batch asks for a new page. The lock is preserved when more
                        // than 60 seconds have passed since the last reset.
                        GetDataEntryLogic().GetPageResponseAsync(RenderState, serverActions, GetAskedFieldNames(), features, controlID: controlID, lockID: GetLockIDIfNeeded(), preserveRecordLock: lcn);
                    }

                    // The clock is reset only when continuation was requested, so it measures time
                    // since the last continuation or the interview start.
                    if (lcn)
                    {
                        ResetLastLockTime();
                    }
                }
            }
        }

        protected bool UpdatingVisitedFields
        {
            get
            {
                // Lets overrides of UpdateVisitedFields or SetIsVisited side effects tell the
                // pre-request marking pass from other calls.
                return _updatingVisitedFields;
            }
        }

        /// <summary>
        /// Executes the StartSurveyAction
        /// </summary>
        /// <param name="startSurveyAction"></param>
        private void ExecuteStartSurveyAction(StartSurveyAction startSurveyAction)
        {
            // execute the startsurvey action
            string instrumentID = startSurveyAction.InstrumentIDProperty;
            Guid outGuid;
            // Nothing happens when the instrument id is missing or not a valid GUID.
            if (!string.IsNullOrEmpty(instrumentID) && Guid.TryParse(instrumentID, out outGuid))
            {
                // Keys are case-insensitive, so names that differ only in case collapse into one
                // entry.
                Dictionary<string, string> runTimeParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                
                // Set keyvalue as runtimeparameter (hack)
                if(startSurveyAction.KeyValue.TypedValue.Count > 0)
                {
                    List<string> keys = new List<string>();
                    foreach(var kvip in startSurveyAction.KeyValue.TypedValue)
                    {
                        keys.Add(kvip.ValueAsString.TypedValue);
                    }
                    runTimeParameters.Add("KeyValue", string.Join(",", keys));
                }

                // Set RuntimeParameters
                if(startSurveyAction.RuntimeParameters.TypedValue.Count > 0)
                {
                    foreach(var rtp in startSurveyAction.RuntimeParameters.TypedValue)
                    {
                        if(!string.IsNullOrEmpty(rtp.NameProperty))
                        {
                            // Uses the indexer, so later parameters overwrite earlier ones. A
                            // parameter named "KeyValue" in any case replaces the joined keys.
                            // Parameters without a name are skipped.
                            runTimeParameters[rtp.NameProperty] = rtp.ValueAsString.TypedValue;
                        }
                    }
                }

                // Set Fields as runtimeparameter (hack)
                if(startSurveyAction.Fields.TypedValue.Count > 0)
                {
                    List<string> fields = new List<string>();
                    foreach(var fv in startSurveyAction.Fields.TypedValue)
                    {
                        // Each field becomes name=value and the pairs are joined with commas. For
                        // example, Count with 3 and Size with 2 give "Count=3,Size=2".
                        fields.Add(fv.NameProperty + "=" + fv.ValueAsString.TypedValue);
                    }
                    runTimeParameters.Add("Fields", string.Join(",", fields));
                }

                // Starts the new interview in the thread's current culture and at the last known
                // screen size, with an empty instrument name.
                StartInterview(outGuid, runTimeParameters, Thread.CurrentThread.CurrentCulture.Name, 
                    this._lastWidth, this._lastHeight, string.Empty);
            }
        }

        /// <summary>
        /// Executes a list of local actions
        /// </summary>
        /// <param name="localActions"></param>
        protected virtual void ExecuteLocalActions (object sender, List<Action> localActions)
        {
            // Only the kinds listed below are handled. Any other local action added by
            // VerifyActions is ignored.
            foreach(var action in localActions)
            {
                switch(action.Kind)
                {
                    case ActionKind.ToggleVisibility:

                        ToggleVisibilityAction toggleVisibilityAction = action as ToggleVisibilityAction;
                        // Visibility toggles need a sender and both a control name and a root id.
                        // Otherwise the action is skipped without an audit event.
                        if(sender != null && !string.IsNullOrEmpty(toggleVisibilityAction.ControlName.TypedValue) && !string.IsNullOrEmpty(toggleVisibilityAction.RootID.TypedValue))
                        {
                            ExecuteLocalAction(sender, toggleVisibilityAction);
                            // Answer level or higher records the toggle with its control name.
                            if((int)this.AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                            {
                                ToggleVisibilityEvent tve = new ToggleVisibilityEvent();
                                tve.ControlName = toggleVisibilityAction.ControlName.TypedValue;
                                AddEvent(tve);
                            }
                        }
                        break;

                    case ActionKind.GotoUri:

                        GotoUriAction gotoUriAction = action as GotoUriAction;

                        // protection against invalid action data
                        if(!string.IsNullOrEmpty(gotoUriAction.Uri.TypedValue))
                        {
                            ExecuteLocalAction(sender, gotoUriAction);

                            if((int)this.AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                            {
                                GotoUriEvent gotoEvent = new GotoUriEvent();
                                gotoEvent.Uri = gotoUriAction.Uri.TypedValue;

                                AddEvent(gotoEvent);
                            }
                        }
                        break;

                    case ActionKind.AssignField:
                        AssignFieldAction assignFieldAction = action as AssignFieldAction;

                        // do not use the returned object or value of the assignment...
                        DataField field = RenderState.Fields.GetField(assignFieldAction.FieldName.TypedValue);
                        ExecuteAssignValueAction(field, assignFieldAction);
                        break;
                    case ActionKind.AssignFieldProperty:
                        AssignFieldPropertyAction assignFieldPropertyAction = action as AssignFieldPropertyAction;
                        DataField assigneeField = RenderState.Fields.GetField(assignFieldPropertyAction.FieldName.TypedValue);
                        // The property is looked up only when the field exists. A missing field or
                        // property leaves null, so nothing is assigned.
                        FieldProperty assigneeProperty = null;
                        if(assigneeField != null)
                        {
                            assigneeProperty = assigneeField.FieldProperties.GetProperty(assignFieldPropertyAction.FieldPropertyName.TypedValue);
                        }
                        ExecuteAssignValueAction(assigneeProperty, assignFieldPropertyAction);
                        break;

                    case ActionKind.SetControlProperty:

                        SetControlPropertyAction setControlPropertyAction = action as SetControlPropertyAction;
                        // Needs a sender, a control name and a property name. Otherwise it is
                        // skipped.
                        if (sender != null && !string.IsNullOrEmpty(setControlPropertyAction.ControlName.TypedValue) && !string.IsNullOrEmpty(setControlPropertyAction.PropertyName.TypedValue))
                        {
                            ExecuteLocalAction(sender, setControlPropertyAction);
                        }

                        break;

                    case ActionKind.Custom:

                        // The cast result is passed as is. The base handler ignores it.
                        ExecuteLocalAction(sender, action as CustomAction);
                        break;

                    case ActionKind.GotoField:
                        ExecuteLocalAction(sender, action as GotoFieldAction);
                        break;
                }
            }
        }

        private void ExecuteAssignValueAction(IDataValueObject datavalueObject, AssignValueAction assignAction)
        {
            if (datavalueObject != null)
            {
                try
                {
                    // A value without its default computes a data value and assigns it directly.
                    // Otherwise the value's string form is assigned, as the comments below
                    // describe.
                    if (!assignAction.Value.HasDefaultValue)
                    {
                        // use datavalue logic (raw value is available here)
                        IDataValue dataValue = assignAction.GetDataValue();
                        if(dataValue != null)
                        {
                            datavalueObject.DataValue.Assign(dataValue);
                        }
                    }
                    else
                    {
                        // assumption is that unsuccesful calculation of raw value will sometimes not return the displayname when there 
                        // is an assign action present.

                        // use displayname logic (raw value comes via the blaise code editname logic)
                        string assignValue = assignAction.ValueAsString.TypedValue;

                        datavalueObject.DataValue.Assign(assignValue);
                    }
                    // Answer level or higher records the assignment only after it succeeds. Any
                    // exception is swallowed, so a failed assignment leaves the value and the
                    // audit trail unchanged.
                    if ((int)this.AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                    {
                        // not intended for server...
                        ActionEvent ae = new ActionEvent();
                        ae.Action = assignAction.ToString();
                        AddEvent(ae);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Raised by RetrieveLoginInformation. The handler receives the args with the current
        /// attempt number.
        /// </summary>
        public event EventHandler<LoginRequiredEventArgs> LoginRequired;

        public virtual void NotifyLoginUnsuccesfull(bool isCancelled)
        {
            // Shown as an ArgumentException whose message tells cancellation apart from failure.
            // ShowError also clears the waiting flag.
            ShowError(new ArgumentException(isCancelled ? "Login cancelled" : "Login failed"));
        }

        /// <summary>
        /// Call when LogonRequired to get login credentials to the user
        /// </summary>
        /// <param name="e"></param>
        protected virtual void RetrieveLoginInformation(LoginRequiredEventArgs e)
        {
            //raise the LoginRequired from this place
            if (LoginRequired != null)
            {
                // Without a subscriber, the login request is dropped.
                this.LoginRequired(this, e);
            }
        }

        /// <summary>
        /// Perform a toggle visibility action that is bound to the specified control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="toggleVisibilityAction"></param>
        protected abstract void ExecuteLocalAction (object sender, ToggleVisibilityAction toggleVisibilityAction);

        /// <summary>
        /// Perform a goto uri action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="gotoUriAction"></param>
        protected abstract void ExecuteLocalAction (object sender, GotoUriAction gotoUriAction);

        /// <summary>
        /// Perform an action that is bound to the specified control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="setPropertyAction"></param>
        protected virtual void ExecuteLocalAction (object sender, SetControlPropertyAction setPropertyAction)
        {
        }

        /// <summary>
        /// Perform an action that is bound to the specified control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="customAction"></param>
        protected virtual void ExecuteLocalAction (object sender, CustomAction customAction)
        {
        }

        /// <summary>
        /// Perform a goto fieldaction  in specified control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="gotoFieldAction"></param>
        protected virtual void ExecuteLocalAction (object sender, GotoFieldAction gotoFieldAction)
        {
        }

        /// <summary>
        /// Splits an actionlist in actions tied to the GUI and actions to be performed on the server
        /// </summary>
        /// <param name="actions"></param>
        /// <param name="localActions"></param>
        /// <returns></returns>
        protected List<Action> GetServerActions(IEnumerable<Action> actions, out List<Action> localActions)
        {
            // Both lists are fresh for every call. SplitActions fills them in input order, and
            // VerifyActions may then change them.
            List<Action> serverActions = new List<Action>();
            localActions = new List<Action>();

            SplitActions(actions, serverActions, localActions);
            VerifyActions (serverActions, localActions);

            return serverActions;
        }

        /// <summary>
        /// Allows derived classes to add local/server actions based on data entry logic service override. This is a good place for making sure custom datamodel/datamodell-survey implementations
        /// are in control. The control will first of all move all the gui actions (Toggle, MoveLocal, and GotoUri) to localActions.
        /// </summary>
        /// <param name="serverActions"></param>
        /// <param name="localActions"></param>
        protected virtual void VerifyActions (List<Action> serverActions, List<Action> localActions)
        {
        }

        /// <summary>
        /// Splits an Actionlist into local actions and serveractions
        /// </summary>
        /// <param name="actions"></param>
        /// <param name="serverActions"></param>
        /// <param name="localActions"></param>
        private void SplitActions(IEnumerable<Action> actions, List<Action> serverActions, List<Action> localActions)
        {
            // Each action is classified in order, and conditional actions recurse back into this
            // method.
            foreach (var act in actions)
            {
                SplitAction(act,serverActions,localActions);
            }
        }

        /// <summary>
        /// Allows derived classes to change classification of actions. By default, local and server actions are separated.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="serverActions"></param>
        /// <param name="localActions"></param>
        protected virtual void SplitAction (Action action, List<Action> serverActions, List<Action> localActions)
        {
            // local sends the action itself to the local list. handled means its content was
            // already distributed, so the action itself is dropped.
            bool local = false;
            bool handled = false;
            switch (action.Kind)
            {
                case ActionKind.ToggleVisibility:
                case ActionKind.GotoUri:
                case ActionKind.SetControlProperty:
                case ActionKind.Custom:
                    // These kinds only affect the UI and never reach the server.
                    local = true;
                    break;

                case ActionKind.AssignField:
                case ActionKind.AssignFieldProperty:
                    AssignValueAction a = action as AssignValueAction;
                    // A field name given by an expression is recomputed from current data before
                    // the lookup.
                    if(a.FieldName.UseExpression)
                    {
                        a.FieldName.ClearComputedValue();
                    }

                    // An assignment stays local only when its field is on the current page.
                    // Otherwise the service performs it. RenderState must be set.
                    local = RenderState.Fields.IndexOf(a.FieldName.TypedValue) >= 0;
                    break;

                // resolve conditional action here
                case ActionKind.Conditional:
                    ConditionalAction ca = action as ConditionalAction;
                    // A condition given by an expression is recomputed now and its chosen branch
                    // is split recursively. The conditional action itself is not sent.
                    if(ca.Condition.UseExpression)
                    {
                        ca.Condition.ClearComputedValue();

                        if(ca.Condition.TypedValue)
                        {
                            SplitActions(ca.ThenBranch.TypedValue, serverActions, localActions);
                        }
                        else
                        {
                            SplitActions(ca.ElseBranch.TypedValue, serverActions, localActions);
                        }
                        handled = true;
                    }
                    else
                    {
                        // A fixed condition splits its chosen branch into scratch lists. If the
                        // branch holds any local action, both parts are merged and the conditional
                        // is dropped. If it holds none, the whole conditional goes to the server
                        // unchanged.
                        List<Action> found = new List<Action>();
                        List<Action> possible = new List<Action>();

                        if (ca.Condition.TypedValue)
                        {
                            SplitActions(ca.ThenBranch.TypedValue, found, possible);
                        }
                        else
                        {
                            SplitActions(ca.ElseBranch.TypedValue, found, possible);
                        }

                        if(possible.Count > 0)
                        {
                            localActions.AddRange(possible);
                            serverActions.AddRange(found);
                            handled = true;
                        }
                    }

                    break;
            }
            // Local wins. Only unhandled actions that are not local fall through to the server
            // list.
            if (local)
            {
                localActions.Add(action);
            }
            else if (!handled)
            {
                serverActions.Add(action);
            }
        }

        protected virtual int LookupPageSize
        {
            get
            {
                // Default page size for lookups, which derived classes may override.
                return 15;
            }
        }


        protected void RequestChildItems(string code, DataField field, object userState)
        {
            if (field != null)
            {
                // The classification type is taken from the field's value type and may be null.
                // Answer level or higher records the expand request with its code.
                this.GetClassificationLogic().GetChildItemsAsync(this.RenderState, code, field.ValueType as ClassificationPseudoType, userState);
                if ((int)AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                {
                    ClassifyEvent de = new ClassifyEvent();
                    de.Code = code;
                    de.Action = "Expand";
                    AddEvent(de);
                }
            }
        }

        protected void RequestAncestorItems(string code, DataField field, object userState)
        {
            if (field != null)
            {
                try
                {
                    // The ancestor request is recorded as "GetAncestors" at Answer level or
                    // higher, after it has been issued.
                    this.GetClassificationLogic().GetAncestorItemsAsync(this.RenderState, code, field.ValueType as ClassificationPseudoType, userState);
                    if ((int)AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                    {
                        ClassifyEvent de = new ClassifyEvent();
                        de.Code = code;
                        de.Action = "GetAncestors";
                        AddEvent(de);
                    }
                }
                catch (FaultException)
                {
                    throw;
                }
            }
        }
        public void SelectExternalRecord(RenderState renderState, string lookupFieldName, IEnumerable<string> externalFieldNames, IEnumerable<IDataValue> externalFieldValues)
        {
            // Both the names and the values are needed. Otherwise nothing is sent.
            if (externalFieldNames != null && externalFieldValues != null)
            {
                IEnumerable<IFieldData> list = SearchResultConvert.ToFieldDataList(externalFieldNames, externalFieldValues);
                // Without a lookup field name, the controller's own active field is used, not the
                // one from the renderState argument.
                ISelectRecordAction action = GetDataEntryLogic().CreateISelectRecordAction(renderState, (!string.IsNullOrEmpty(lookupFieldName)) ? lookupFieldName : RenderState.LayoutModelState.ActiveFieldName, list, this.GetAskedFieldNames());
                BeforeCallServer();
                try
                {
                    // Unlike ExecuteServerActions, this neither sets the waiting flag nor checks
                    // AllowExecuteActions. The reply arrives through PageCompleted.
                    GetDataEntryLogic().GetPageResponseAsync(action, renderState);
                    if ((int)AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                    {
                        SelectRecordEvent sre = new SelectRecordEvent();
                        // Each selected field's name and value is copied into the audit event, in
                        // the order of the converted list.
                        foreach (IFieldData fd in list)
                        {
                            ExternalFieldData efd = new ExternalFieldData();
                            efd.FieldName = fd.Name;
                            efd.SetValue(fd.Value);
                            sre.FieldValues.Add(efd);
                        }
                        AddEvent(sre);
                    }
                }
                catch (FaultException)
                {
                    throw;
                }
            }
        }
        public void RequestSearch(LayoutModelState state, string datamodelFileName, string externalDataFileName, string activeKey, string searchTerm, int maxResults, IEnumerable<string> fieldFilter, object userState, int? startIndex = 0)
        {
            // A search term and both file names are all required. Otherwise no request is made and
            // nothing is audited.
            if (!string.IsNullOrEmpty (searchTerm) && !string.IsNullOrEmpty (datamodelFileName) && !string.IsNullOrEmpty (externalDataFileName))
            {
                GetDataEntryLogic ().GetSearchResult (state, datamodelFileName, externalDataFileName, activeKey, searchTerm, maxResults, startIndex, fieldFilter, userState);
                if ((int)AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                {
                    LookupEvent le = new LookupEvent();
                    le.SearchTerm = searchTerm;
                    le.ActiveKey = activeKey;
                    AddEvent(le);
                }
            }
        }

        protected void RequestSearchFromStartIndex(DataField field, string searchTerm, string activeKey, int maxResults, object userState, int? startIndex = null)
        {
            // Needs a term, a field and its lookup information. The file names and field filter
            // come from that lookup information.
            if(!string.IsNullOrEmpty(searchTerm) && field != null && field.LookupInformation != null)
            {
                this.GetDataEntryLogic().GetSearchResult (this.RenderState.LayoutModelState, field.LookupInformation.UsedDatamodelFileName, field.LookupInformation.ExternalDataFileName, activeKey, searchTerm, maxResults, startIndex, field.LookupInformation.FieldFilter, userState);
                if ((int)AuditTrailLevel >= (int)AuditTrailLevel.Answer)
                {
                    LookupEvent le = new LookupEvent ();
                    le.SearchTerm = searchTerm;
                    le.ActiveKey = activeKey;
                    // The start index is recorded only when one was given.
                    if(startIndex.HasValue)
                    {
                        le.StartIndex = startIndex.Value;
                    }
                    AddEvent (le);
                }
            }
        }

        /// <summary>
        /// Gets a medium from the server.
        /// </summary>
        /// <param name="mediumName"></param>
        /// <param name="mediumType"></param>
        /// <param name="userstate"></param>
        protected void RequestMedium(string mediumName, MediumType mediumType, object userstate)
        {
            // Does nothing before a state exists. The instrument, resource language and resource
            // set are all taken from the current state.
            if (this.RenderState != null)
            {
                LayoutModelState state = this.RenderState.LayoutModelState;
                this.GetResourceLogic().GetMediumAsync(state.InstrumentGuid.ToString(), mediumName, mediumType
                    , state.ResourceLanguageName, state.ResourceSetName, userstate: userstate);
            }
        }

        /// <summary>
        /// Gets a medium from the server (based on another renderstate (for review).
        /// </summary>
        /// <param name="mediumName"></param>
        /// <param name="mediumType"></param>
        /// <param name="userstate"></param>
        protected void RequestMedium(string instrumentId, string mediumName, MediumType mediumType, string languageId, string resourceSetName, object userstate)
        {
            // The caller supplies every identifier, so this works without a current state.
            this.GetResourceLogic().GetMediumAsync(instrumentId, mediumName, mediumType, languageId, resourceSetName, userstate: userstate);
        }

        /// <summary>
        /// Shows the state that is provided as parameter
        /// </summary>
        /// <param name="renderState"></param>
        public void GetPage(RenderState renderState)
        {
            if (renderState != null)
            {
                // The state is stored first, because the actions below read RenderState when they
                // are sent.
                this.SetRenderState(renderState, null);
                switch (renderState.LayoutModelState.ActivePageKind)
                {
                    case PageKind.SurveyConfiguring:
                    case PageKind.CustomForeword:
                    case PageKind.SurveyEnd:
                    case PageKind.CustomAfterword:
                    case PageKind.SurveyAborted:
                        // Configuring, custom, end and aborted pages are shown by name through a
                        // ShowCustomPage action. An empty name means nothing is requested.
                        ShowCustomPage(renderState.LayoutModelState.CustomPageName);
                        break;
                    default:
                        // Other pages ask the server for the current page only when an active
                        // field exists.
                        if (!string.IsNullOrEmpty(renderState.LayoutModelState.ActiveFieldName))
                        {
                            this.ExecuteAction(new CurrentPageAction());
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Perform a gotofield
        /// </summary>
        /// <param name="fieldName"></param>
        public virtual void GotoField (string fieldName)
        {
            GotoField(fieldName, false);
        }

        protected void GotoField(string fieldName, bool forceCallServer )
        {
            if (!string.IsNullOrEmpty(fieldName))
            {
                GotoFieldAction gotoFieldAction = new GotoFieldAction();
                gotoFieldAction.FieldName.SetTypedExplicit(fieldName);

                // A forced call skips BeforeExecuteActions, splitting, VerifyActions and the
                // AllowExecuteActions gate, and goes straight to the server.
                if(forceCallServer)
                {
                    List<Action> actions = new List<Action>();
                    actions.Add(gotoFieldAction);
                    ExecuteServerActions(actions);

                }
                else
                {
                    // Otherwise the action is split like any other. The split sends a GotoField
                    // action to the server, and ExecuteLocalActions also handles it if
                    // VerifyActions moves it to the local list.
                    ExecuteAction(gotoFieldAction);
                }
            }
        }

        public void GotoEnumValue(string fieldName, int value)
        {
            // Only the field name is used to build the action. The value argument does not affect
            // it.
            if(!string.IsNullOrEmpty(fieldName))
            {
                GotoFieldAction gotoFieldAction = new GotoFieldAction();
                gotoFieldAction.FieldName.SetTypedExplicit(fieldName);

                ExecuteAction(gotoFieldAction);
            }
        }

        public void GotoFieldStatus(string fieldName, string statusName)
        {
            // Both names must be present, but only the field name goes into the action.
            if (!string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(statusName))
            {
                GotoFieldAction gotoFieldAction = new GotoFieldAction();
                gotoFieldAction.FieldName.SetTypedExplicit(fieldName);

                ExecuteAction(gotoFieldAction);
            }
        }

        protected void ShowCustomPage(string pageKindName)
        {
            if (!string.IsNullOrEmpty(pageKindName))
            {
                // Reaches the server through ExecuteAction, so it is blocked while a reply is
                // pending or a range error is shown.
                ShowCustomPageAction customPageAction = new ShowCustomPageAction();
                customPageAction.PageKindName.SetTypedExplicit(pageKindName);

                ExecuteAction(customPageAction);
            }
        }

        #endregion

        #region Controller methods that reflect the process of an interview
        /// <summary>
        /// indicates that an answer has been given and the controller now
        /// is waiting for a new layoutmodel state.
        /// </summary>
        protected virtual bool AwaitingServerUpdate
        {
            get
            {
                lock (_lock)
                {
                    // Read under the lock, so a value written by a completion callback is seen in
                    // full.
                    return _awaitingServerUpdate;
                }
            }
            set
            {
                lock (_lock)
                {
                    // Guard against the _lock on async callbacks 
                    if (value != _awaitingServerUpdate)
                    {
                        _awaitingServerUpdate = value;

                        _valueChangedSinceServerCall = false;
                    }
                }
            }
        }

        protected virtual void LocalPageUpdate (string newFieldName, bool valueChanged = false)
        {
            if (valueChanged)
            {
                // Only a change sets the flag. A plain focus move leaves an earlier true value in
                // place.
                this._valueChangedSinceServerCall = true;
            }

            // Indicate the rendered page should be updated
            this.RenderState.LayoutModelState.ActiveFieldName = newFieldName;
            UpdateComputableProperties();

            if (_rules != null)
            {
                // Local rules run only when the last finalized page supplied them.
                ExecuteLocalRules (valueChanged, _rules);
            }
        }

        internal protected void UpdateComputableProperties()
        {
            if (_propertyDefinitions != null)
            {
                // Recomputes each stored definition in order. Without stored definitions, nothing
                // happens.
                foreach (var d in _propertyDefinitions)
                {
                    UpdateComputableProperty (d);
                }
            }
        }

        /// <summary>
        /// Empty by default. Overrides receive the stored rules and whether the update came from a
        /// changed value.
        /// </summary>
        protected virtual void ExecuteLocalRules (bool valueChanged, IRulesContainer rules)
        {
        }

        /// <summary>
        /// Empty by default. Overrides compute one property for the current state.
        /// </summary>
        protected virtual void UpdateComputableProperty (IComputablePropertyDefinition propertyDefinition)
        {
        }
        #endregion

        #region Audit Trail logic

        private KeyboardEvent GetCurrentKeyboardEvent()
        {
            if (this._events != null && _events.Count > 0)
            {
                // Only the most recent buffered event counts. Once another event follows, the
                // keyboard sequence ends.
                return _events[_events.Count - 1].Event as KeyboardEvent;
            }
            return null;
        }

        protected void CompleteKeyStrokes()
        {
            // Keystrokes are completed only at Keyboard level.
            if(AuditTrailLevel == AuditTrailLevel.Keyboard)
            {
                KeyboardEvent kbe = GetCurrentKeyboardEvent();
                if(kbe != null)
                {
                    // Completes the pending strokes, as done before any later event is added or
                    // the buffer is flushed.
                    kbe.UpdateKeyStrokes();
                }
            }
        }

        protected void AddEvent(AuditTrailEvent ev)
        {
            if(ev == null)
            {
                return;
            }

            // Rebuilt down to the millisecond. This drops sub-millisecond ticks and gives the
            // value an Unspecified DateTime kind.
            var n = DateTime.Now;
            TimedAuditTrailEvent nev = new TimedAuditTrailEvent();
            // strip off fractions and put them back
            nev.TimeStamp = new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second, n.Millisecond);

            nev.Event = ev;
            // The first event creates the buffer. Every later one first completes a trailing
            // keyboard event.
            if (_events == null)
            {
                _events = new List<TimedAuditTrailEvent>();
            }
            else
            {
                CompleteKeyStrokes();
            }
            _events.Add(nev);
        }

        protected void AddKeyStroke(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // Consecutive keystrokes go into the same keyboard event while it is the last one.
                // After any other event, a new keyboard event starts.
                KeyboardEvent kbe = GetCurrentKeyboardEvent();
                if (kbe == null)
                {
                    kbe = new KeyboardEvent();
                    AddEvent(kbe);
                }
                kbe.AddStroke(key);
            }
        }

        /// <summary>
        /// Gets whether audit trail events are submitted asynchronously.
        /// </summary>
        protected virtual bool AllowAsync
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Emit events to the audit trail endpoint and clear the current content of the event list (if any).
        /// </summary>
        protected void SubmitEvents()
        {
            // Uses the current state for instrument and session ids. The buffer is kept when no
            // state exists.
            SubmitEvents(RenderState);
        }

        protected void SubmitEvents(RenderState state)
        {
            if (_events != null && state != null)
            {
                // Pending keystrokes are completed before the buffer is sent.
                CompleteKeyStrokes();

                if (AllowAsync)
                {
                    // The asynchronous path gives the buffer list itself to a worker. Without
                    // audit logic, the events are dropped, because the buffer is still cleared
                    // below.
                    AuditTrailLogic atl = GetAuditTrailLogic();
                    if (atl != null)
                    {
                        LayoutModelState lms = state.LayoutModelState;
                        // The worker gets the instrument and rule session of the state passed in,
                        // which may be the previous state during a session switch.
                        AuditTrailWorker atw = new AuditTrailWorker(this._events, atl, lms.InstrumentGuid, lms.RuleSessionId);
                        atw.RunAsync(); // Creates new thread
                    }
                }
                else
                {
                    // The synchronous path converts each event to text. Events that are null or
                    // whose ToString throws are skipped.
                    List<EventInfo> converted = new List<EventInfo>();
                    foreach (TimedAuditTrailEvent ev in _events)
                    {
                        try
                        {
                            if(ev.Event != null)
                            {
                                converted.Add(new EventInfo() { TimeStamp = ev.TimeStamp, Content = ev.Event.ToString() });
                            }
                        }
                        catch (Exception )
                        {
                        }
                    }
                    // AllowAsync is false on this path, so the overload below sends through
                    // AddEventsAsync.
                    SubmitEvents(converted, state); 
                }
                // Whenever a state was given, the buffer is cleared, whether or not anything was
                // sent.
                _events = null;
            }
        }

        /// <summary>
        /// SubmitEvents for subclasses that add specific event types. This method should call SubmitEvents(IList&lt;EventInfo&gt;, RenderState) with the 'Event' property replaced by the Content property.
        /// </summary>
        /// <param name="events"></param>
        protected void SubmitEvents(IList<EventInfo> events)
        {
            SubmitEvents(events, RenderState);
        }

        protected void SubmitEvents(IList<EventInfo> events, RenderState state)
        {

            // Empty or null lists and a missing state send nothing.
            if (events != null && events.Count > 0 && state != null)
            {
                AuditTrailLogic atl = GetAuditTrailLogic();
                if (atl != null)
                {
                    // Chooses between a worker and the logic's own async call, using the same
                    // AllowAsync setting as SubmitEvents(RenderState).
                    if (AllowAsync)
                    {
                        LayoutModelState lms = state.LayoutModelState;
                        AuditTrailWorker atw = new AuditTrailWorker(events, atl, lms.InstrumentGuid, lms.RuleSessionId);
                        atw.RunAsync(); // Creates new thread
                    }
                    else
                    {
                        atl.AddEventsAsync(state, events);
                    }
                }
            }
        }

        protected void SpecifyKeyValue(string keyValue)
        {
            // Without audit logic, the key value is not reported. The current state identifies the
            // session.
            AuditTrailLogic atl = GetAuditTrailLogic();
            if (atl != null)
            {
                atl.SpecifyKeyValueAsync(RenderState, keyValue);
            }
        }




        #endregion
    }
}
