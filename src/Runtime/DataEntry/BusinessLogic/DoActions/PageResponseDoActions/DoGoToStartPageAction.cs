/*
 * Starts an interview for a start-page request. The client's reported features are checked, the
 * interview state is filled from the instrument definition service and validated, and the data
 * entry settings and a web start URL are resolved. A rules session is then started. With key
 * values, the rules reply goes to key-value handling. Without them, the rules state is copied back
 * and the start parallel page is built, switching to an intro page when the instrument has one.
 * The action's InterviewState object is shared by every step and changed along the way, so it must
 * be initialized before it is checked or turned into a rules state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.Rules;
using DataEntrySettings = PritaNor.Blaise.Instrument.Settings.DataEntrySettings;
using Language = PritaNor.Blaise.Runtime.DataContract.Common.Language.Language;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
	internal partial class DoGoToStartPageAction : BaseDoAction<IGoToStartPageAction, StartResponse>, IDoAction2<IPageResponse>, IHasUseDirectAccess, IHasRunsInClient, IDoPageResponseAction3
	{
		#region Constructor

		internal DoGoToStartPageAction(IGoToStartPageAction action) : base(action)	{}
        #endregion

        #region Methods
        /// <summary>
        /// Fills the interview state from a freshly initialized instrument definition state and
        /// returns whether the instrument has an intro page; throws for a null state.
        /// </summary>
        private bool InitState(InterviewState interviewState)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            // initialize the Instrument State
            var instrumentDefinitionSvc = ProxyManager.CreateInstrumentDefinitionServiceClientProxy();
            var initialDefinitionState = CreateInstrumentDefinitionState(interviewState);
            // A layout set named by the client replaces the definition's default only when it is
            // non-empty.
            if (!string.IsNullOrEmpty(this.Action.DesiredLayoutSetName))
            {
                initialDefinitionState.LayoutSetName = this.Action.DesiredLayoutSetName;
            }
            var initResponse = instrumentDefinitionSvc.InitializeInstrumentDefinitionState2(initialDefinitionState, true, Action.Features, this.Action.CultureID);
            var definitionState = initResponse.State;
            interviewState.InstrumentId = definitionState.InstrumentId;
            interviewState.InstrumentName = definitionState.InstrumentName;
            interviewState.LanguageName = definitionState.LanguageName;

            interviewState.LayoutSetGroupName = definitionState.LayoutSetGroupName;
            interviewState.ActualLayoutSetName = definitionState.LayoutSetName;

            interviewState.ParallelName = definitionState.ParallelName;
            interviewState.DataEntrySettingsName = definitionState.DataEntrySettingsName;
            interviewState.IsCati = definitionState.IsCati;
            // The style from the definition service only fills an empty style; a style already on
            // the interview state is kept.
            if (!string.IsNullOrEmpty(initResponse.StyleName) && string.IsNullOrEmpty(interviewState.StyleName))
            {
                interviewState.StyleName = initResponse.StyleName;
            }

            // The server park is written only when it already matches ignoring case, so only its
            // casing changes: "Main" on the state and "MAIN" in the definition leaves "MAIN" on
            // the state.
            if ((!string.IsNullOrEmpty(definitionState.ServerPark)) && definitionState.ServerPark.Equals(interviewState.ServerPark, StringComparison.OrdinalIgnoreCase))
            {
                interviewState.ServerPark = definitionState.ServerPark;
            }
            // ExecuteAction uses this flag to decide whether to switch the response to the intro
            // page at the end.
            return initResponse.HasIntroPage;
        }
       #endregion

        #region IDoAction2 Members

        /// <summary>
        /// Creates a response with an empty page and runs the start with no previous session id.
        /// </summary>
        public override StartResponse ExecuteAction()
        {
            var response = new StartResponse {Page = new InterviewPage()};
            ExecuteAction(response);
            return response;
        }
       #endregion
        #region Additional Methods

        /// <summary>
        /// Fills the two out values only for a web client when doanything is true; otherwise both
        /// stay null and the result is true. For example, StartPageFileName "C:\surveys\start.html"
        /// and SurveyRoot "Surveys" give "/Surveys/start.html", because Path.GetFileName drops the
        /// directory. A web client with no start page file sets result 305 and a system error text
        /// on the response and returns false.
        /// </summary>
        internal bool UpdateInstrumentUrl(IInstrumentConfiguration configuration, IPageResponse response, bool isWebClient,          // OUT !
            bool doanything, out string instrumentURL, out string webDataEntryClient) {
            instrumentURL = null;
            webDataEntryClient = null;
            if (isWebClient & doanything) {
                if (!string.IsNullOrEmpty(configuration.StartPageFileName)) {
                    var fileName = Path.GetFileName(configuration.StartPageFileName);
                    instrumentURL = "/" + configuration.SurveyRoot + "/" + fileName;
                    webDataEntryClient = configuration.WebDataEntryClient;
                } else {
                    response.GetResult().SetResult(305);
                    response.GetResult().ErrorMessage = GetSystemErrorText("errNonWebSurvey");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts without a session whose server variables should be moved.
        /// </summary>
        public void ExecuteAction(IPageResponse response)
        {
            ExecuteAction(response, null);
        }

        /// <summary>
        /// Starts the interview: the client is checked, the state is filled from the instrument
        /// definition, login and settings are checked, and the response gets the start page. With
        /// key values a rules session is started for the key, which resumes a saved session or
        /// loads or creates the record; without them the session's parallel opens at its start field.
        /// sessionStateId names the session whose server variables move to the new session.
        /// </summary>
        internal void ExecuteAction(IPageResponse response, string sessionStateId)
        {
            // The response holds the same state object, so every later change to interviewState is
            // visible through the response.
            var interviewState = Action.State;
            response.InterviewState = interviewState;

            string errorMessage;
            bool isWebClient;
            // When the client features fail, InitState is skipped and the feature error goes
            // straight to the response.
            int resultCode = CheckClientFeatures(Action.Features, out errorMessage, out isWebClient);
            bool hasIntroPage = false;
            if (resultCode == 0)
            {
                hasIntroPage = InitState(interviewState);
                // The state is validated only after InitState has copied the definition values
                // into it.
                resultCode = CheckInterviewState(interviewState, true, out errorMessage, RunsInClient);
            }
            // A non-zero code from either check is copied with its message into the response, and
            // nothing else is filled.
            if (resultCode != 0)
            {
                response.GetResult().SetResult(resultCode);
                response.GetResult().ErrorMessage = errorMessage;
                return;
            }

            IInstrumentConfiguration configuration;
            // The configuration returned here supplies the start page file, survey root and web
            // client used for the URL.
            var dataEntrySettings = GetDataEntrySettings(interviewState, out configuration);
            string instrumentURL;
            string webDataEntryClient;
            // False means the 305 result has already been written to the response.
            if (!UpdateInstrumentUrl(configuration, response, isWebClient, true, out instrumentURL, out webDataEntryClient))
            {
                return;
            }
            // Only responses that implement IHasInstrumentURL receive the URL; for other responses
            // it is discarded.
            var hasInstrumentURL = response as IHasInstrumentURL;
            if (hasInstrumentURL != null)
            {
                hasInstrumentURL.InstrumentURL = instrumentURL;
                hasInstrumentURL.WebDataEntryClient = webDataEntryClient;
            }

            // A rules session is started for the key values, or, without them, for a new form
            // that gets the start fields. A start parallel named by the client wins over the one the
            // session opens (a keyed datamodel's key parallel PRIMARY, where the key is entered).
            string parallelName = string.IsNullOrEmpty(Action.StartParallelName) ? null : Action.StartParallelName;
            // An empty key value collection is treated the same as null, so the request takes the
            // new-form path.
            bool hasKeyValues = Action.KeyValues != null && Action.KeyValues.Any();
            var startSessionAction = new KeyValueResponseAction201606
            {
                ActionType = PritaNor.Blaise.Runtime.DataContract.Rules.Actions.ActionType.StartSession,
                State = CreateRulesState(interviewState),
                ActiveMode = interviewState.LayoutSetGroupName,
                KeyValues = hasKeyValues ? Action.KeyValues : null,
                RawFields = !hasKeyValues && Action.AssignMode != FieldsAssignMode.DoNotAssignFields ? Action.StartFields : null,
                TryObtainSession = true
            };
            // Start fields are sent only on the path without key values, and only when the assign
            // mode allows assigning them.
            var keyValueResponse = CreateRulesProxy().ExecuteKeyValueAction201606(startSessionAction);
            if (hasKeyValues)
            {
                // The state is refreshed here only when the call succeeded and did not report
                // obtained session data.
                if (keyValueResponse.GetResult().IsSucceeded && !keyValueResponse.SessionDataObtained)
                {
                    FillStateFromRulesState(interviewState, keyValueResponse.RulesState);
                }
                // The key-value path ends here for both success and failure; the rules reply and
                // the start parameters are passed on to build the response.
                FillKeyValueDeterminedResponse(interviewState, keyValueResponse, response, Action.StartFields, Action.AssignMode,
                    parallelName, hasIntroPage, sessionStateId, Action.Features);
                return;
            }
            // Without key values, a failed session start copies the rules result to the response
            // and stops.
            if (!keyValueResponse.GetResult().IsSucceeded)
            {
                response.GetResult().SetResult(keyValueResponse.GetResult());
                return;
            }
            FillStateFromRulesState(interviewState, keyValueResponse.RulesState);
            // This uses the RuleSessionId on the state, so it must run after the state has been
            // filled from the rules reply.
            MoveServerVariables(sessionStateId, interviewState.RuleSessionId);
            // A start parallel sent by the client is used in place of the parallel the session put
            // on the state.
            FillStartParallelResponse(interviewState, parallelName ?? interviewState.ParallelName, dataEntrySettings.StartFieldAction,
                null, null, PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FormStatus.Unknown, null, response, hasIntroPage, UseDirectAccess);
            if (hasIntroPage)
            {
                SwitchToIntroPageIfNeeded(response, Action.Features);
            }
        }

        /// <summary>
        /// Returns 0 when features are null or acceptable, and 401 with a system error text for
        /// Internet Explorer older than 9. isWebClient is true for the HTML platform. The version
        /// is the text between "MSIE " and the next dot: OS "Windows NT 6.1; MSIE 8.0" gives "8",
        /// which is below 9 and so rejected, while "MSIE 10.0" gives 10 and passes. "MSIE" at
        /// position 0 and unparsable versions are not rejected.
        /// </summary>
        private int CheckClientFeatures(Dictionary<string, string> features, out string errorMessage, out bool isWebClient)
		{
			errorMessage = null;
		    isWebClient = false;
			var result = 0;
			if (features == null) return result;
            var clientFeatures = ClientFeatures.CreateFromDictionary(features);
		    isWebClient = clientFeatures.Platform == DevicePlatform.HTML;
			if (clientFeatures.Platform == DevicePlatform.HTML && clientFeatures.Browser == DeviceBrowser.InternetExplorer)
			{
				var curOS = clientFeatures.OS;
				if (!string.IsNullOrEmpty(curOS))
				{
					var msie = curOS.IndexOf("MSIE");
					if (msie > 0)
					{
						var point = curOS.IndexOf('.', msie);
						int IEVersion;
						if (point > msie && int.TryParse(curOS.Substring(msie+5, point - msie - 5), out IEVersion)
							&&IEVersion > 0 && IEVersion < 9)
						{
							errorMessage = GetSystemErrorText("txtBrowserNotSupported");
							return 401;
						}
					}
				}
			}

			return result;
		}

        /// <summary>
        /// Copies data entry settings into client settings and throws ArgumentException for null
        /// settings. The page refresh mode is converted between the two enum types by member name,
        /// so Enum.Parse throws if the name has no match in the runtime enum.
        /// </summary>
        private static ClientSettings GetClientSettings(DataEntrySettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("No dataentrysettings obtained");
            }
            return new ClientSettings
                {
                    HideSpecialAnswerFirstTime = settings.HideSpecialAnswerFirstTime,
                    HideSpecialAnswerWhenResponse = settings.HideSpecialAnswerWhenResponse,
                    PageRefreshMode = (PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.PageRefreshMode)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.PageRefreshMode), Enum.GetName(typeof(PritaNor.Blaise.Instrument.Settings.PageRefreshMode), settings.PageRefreshMode)),
                    SolveErrorsImmediately = settings.ErrorsReachabilityInfluence == ErrorsReachabilityInfluence.MustBeSolvedImmediately
                };
        }

        /// <summary>
        /// Gets every language the instrument definition service reports for the instrument id.
        /// </summary>
        private static IEnumerable<Language> GetLanguages(string instrumentId)
        {
            return ProxyManager.CreateInstrumentDefinitionServiceClientProxy().GetAllInstrumentDefinitionLanguages(instrumentId);
        }

        /// <summary>
        /// Builds a first-field-on-route request from the interview state; throws for a null state.
        /// </summary>
        private static FirstFieldOnRouteAction CreateFirstFieldOnRouteAction(InterviewState interviewState, InterviewData interviewData)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }
            var action = new FirstFieldOnRouteAction
                {
                    State = CreateRulesState(interviewState),
             
                };
            // With no interview data or no fields, the request carries only the rules state.
            if (interviewData != null && interviewData.Fields != null)
            {
                if (interviewData.SuppressedChecks != null)
                {
                    action.SuppressedChecks = interviewData.SuppressedChecks;
                }
                // With a current field, the fields sent are built from that field's page
                // definition; otherwise all interview fields are sent unchanged.
                if (!string.IsNullOrEmpty(interviewState.CurrentFieldName))
                {
                    var currentFieldPageDefinition = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
                    action.Fields = GetFieldDataList(interviewState, interviewData, currentFieldPageDefinition);
                }
                else
                {
                    action.Fields = interviewData.Fields;
                }
            }
            return action;
        }

		#endregion

    }
}
