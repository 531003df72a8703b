/*
 * Turns a launch request (an intent's data uri, a "Url" extra holding a uri, or plain string
 * extras, tried in that order) into a SurveyInfo and a RuntimeParameterDictionary. It then
 * prepares the server manager database file and communication address for the survey's run mode
 * and asks the controller to initialize the server park. The result arrives through the
 * ServerParkInitialized event, whose handler starts SurveyActivity from the shared static state
 * (Surveyinfo, Parameters, LaunchContext and the stored callback), so StartSurvey must have set
 * that state first. Other helpers classify the requested action, install a survey package, map
 * modes and states to resource strings, vibrate, and hand control back when an activity finishes.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Net;


using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Shared.Util;

using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;

using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public static class Util
    {
        /// <summary>
        /// Receives whether the server park initialized; it is called after SurveyActivity has been
        /// started on success, and also on failure.
        /// </summary>
        public delegate void NotifyInitParkResult(bool succeeded);

        /// <summary>
        /// Set by StartSurvey and read by the park-initialized handler. Because it is static, only
        /// one survey start can be in flight at a time.
        /// </summary>
        public static SurveyInfo Surveyinfo = null;
        /// <summary>
        /// Filled from the launch request by FillRuntimeParameters or StartSurvey(intent). It is
        /// copied into the SurveyActivity intent once and then set to null.
        /// </summary>
        public static RuntimeParameterDictionary Parameters = null;

        /// <summary>
        /// Replaced on every StartSurvey call, so only the latest caller is notified.
        /// </summary>
        private static NotifyInitParkResult _notifyInitParkCallback = null;

        /// <summary>
        /// The activity that started the survey. It serves as the context for starting
        /// SurveyActivity and for showing errors, and FinishActivity falls back to it.
        /// </summary>
        public static Activity LaunchContext { get; set; }

        /// <summary>
        /// Records the survey and the callback in static fields and swaps the server manager
        /// database file to suit survey.RunMode. It sets the communication address, subscribes the
        /// event handlers and calls InitPark. The outcome is asynchronous and comes through
        /// Instance_ServerParkInitialized.
        /// </summary>
        public static void StartSurvey(Activity activity, SurveyInfo survey, NotifyInitParkResult notifyResult)
        {

            if (survey == null)
            {
                // Thrown before any static state is touched, so a null survey leaves the previous
                // start's state intact.
                throw new ApplicationException("Survey parameter null");
            }

            _notifyInitParkCallback = notifyResult;

            // The default is overwritten two lines below by survey.ServerPark, so InitPark
            // receives whatever park the survey names, even null.
            string serverParkName = "LocalDevelopment"; // Default

            // Must be set before InitPark, because ShowError and the success handler both read
            // LaunchContext.
            LaunchContext = activity;

            Surveyinfo = survey;
            serverParkName = survey.ServerPark;

            Globals.DepControllerAndroid.RunMode = survey.RunMode;
            Globals.DepControllerAndroid.ActiveSurveyInfo = survey;

            var serverConfig = ServerConfigBase.Instance;
            string serverManagerFileName = null;
            // Passing null yields the default database file name. The ".central" copy next to it
            // holds the default file while a survey-specific file is swapped in; for a default
            // file F the backup is F.central.
            string serverManagerFileOld = serverConfig.GetServerManagerDatabaseFileName(null);
            string serverManagerFileBackup = serverManagerFileOld + ".central";

            switch (survey.RunMode)
            {
                // Local master mode swaps in the survey's own database file but, unlike the local
                // runtime modes, leaves LoadBalancerLogic.CommunicationAddress unchanged.
                case RunMode.LocalMaster:

                    // Now check if we're doing local stuff
                    serverManagerFileName = IsSingleFileName(survey.Name) ? serverConfig.GetServerManagerDatabaseFileName(survey.Name) : null;
                    if (serverManagerFileName != null && System.IO.File.Exists(serverManagerFileName))
                    {
                        if (System.IO.File.Exists(serverManagerFileOld))
                        {
                            // Each swap first copies the current default over the backup. After
                            // two local starts in a row, the backup therefore holds the first
                            // survey's file rather than the earlier default.
                            if (System.IO.File.Exists(serverManagerFileBackup))
                            {
                                System.IO.File.Delete(serverManagerFileBackup);
                            }
                            System.IO.File.Copy(serverManagerFileOld, serverManagerFileBackup, true);
                        }
                        // The survey's file now becomes the default file that the controller
                        // opens.
                        System.IO.File.Copy(serverManagerFileName, serverManagerFileOld, true);
                    }
                    break;
                case RunMode.LocalRuntime:
                case RunMode.LocalTraining:
                    // Same swap as local master mode; these modes additionally point the
                    // communication address at survey.Url.
                    serverManagerFileName = IsSingleFileName(survey.Name) ? serverConfig.GetServerManagerDatabaseFileName(survey.Name) : null;
                    if (serverManagerFileName != null && System.IO.File.Exists(serverManagerFileName))
                    {
                        if (System.IO.File.Exists(serverManagerFileOld))
                        {
                            if (System.IO.File.Exists(serverManagerFileBackup))
                            {
                                System.IO.File.Delete(serverManagerFileBackup);
                            }
                            System.IO.File.Copy(serverManagerFileOld, serverManagerFileBackup, true);
                        }
                        System.IO.File.Copy(serverManagerFileName, serverManagerFileOld, true);
                    }
                    LoadBalancerLogic.CommunicationAddress = survey.Url;
                    break;
                case RunMode.ThinClient:
                    // Thin client mode puts back the default file saved by an earlier local start.
                    // The backup is not deleted, so later thin client starts restore it again.
                    if (System.IO.File.Exists(serverManagerFileBackup))
                    {
                        if (System.IO.File.Exists(serverManagerFileOld))
                        {
                            System.IO.File.Delete(serverManagerFileOld);
                        }
                        System.IO.File.Copy(serverManagerFileBackup, serverManagerFileOld, true);
                    }

                    ConfigurationManager.HostAddress = survey.Host;

                    // A port of 0 keeps the previously configured external port. FillSurveyInfo
                    // produces 0 when the Port text fails to parse.
                    if (survey.Port != 0)
                    {
                        ConfigurationManager.ExternalCommunicationPort = survey.Port;
                    }


                    LoadBalancerLogic.CommunicationAddress = string.Format(ConfigurationManager.ExternalBinding + "://{0}:{1}", ConfigurationManager.HostAddress, ConfigurationManager.ExternalCommunicationPort);


                    break;

            }


            // Removing before adding keeps exactly one subscription, however many times
            // StartSurvey runs, so the handler fires once per initialization.
            Globals.DepControllerAndroid.ServerParkInitialized -= Instance_ServerParkInitialized;
            Globals.DepControllerAndroid.ServerParkInitialized += Instance_ServerParkInitialized;

            try
            {
                // Instance_OnError unsubscribes itself after the first error, so it is re-attached
                // here on every start.
                Globals.DepControllerAndroid.OnError -= Instance_OnError;
                Globals.DepControllerAndroid.OnError += Instance_OnError;
                Globals.DepControllerAndroid.InitPark(serverParkName, BlaiseTokens.Current);
            }
            catch (Exception ex)
            {
                // Exceptions thrown synchronously by InitPark are shown against LaunchContext;
                // errors reported later go through Instance_OnError.
                ShowError(ex);
            }
        }

        /// <summary>
        /// True only for a bare file name. "surveyA" passes. "dir/a" fails because GetFileName
        /// returns "a", which differs from the input. ".", "..", empty strings and names with
        /// invalid characters also fail.
        /// </summary>
        private static bool IsSingleFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            return name == System.IO.Path.GetFileName(name)
                && name != "." && name != ".."
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Detaches itself so a single failed start shows its error once, and passes no context to
        /// the error screen.
        /// </summary>
        private static void Instance_OnError(object sender, ErrorEventsArgs e)
        {
            Globals.DepControllerAndroid.OnError -= Instance_OnError;

            ErrorActivity.ShowErrorMessage(e, null);
        }

        /// <summary>
        /// Accepts two uri shapes: host "com.blaise.dataentry" with the action as the path, as in
        /// //com.blaise.dataentry/StartSurvey, or the action itself as the host, as in
        /// //StartSurvey. All comparisons ignore case, and unknown actions give None.
        /// </summary>
        public static InvokeActionType GetAction(Android.Net.Uri uri)
        {
            if (uri == null || uri.Host == null)
            {
                return InvokeActionType.None;
            }

            if (string.Compare(uri.Host, "com.blaise.dataentry", true) == 0)
            {
                if (!string.IsNullOrEmpty(uri.Path))
                {
                    // Drops the leading slash, so "/UploadCases" becomes "UploadCases". A longer
                    // path such as "/StartSurvey/x" matches nothing and gives None.
                    var actionValue = uri.Path.Remove(0, 1);

                    if (string.Compare(actionValue, "StartApp", true) == 0)
                    {
                        return InvokeActionType.StartApp;
                    }
                    else if (string.Compare(actionValue, "StartSurvey", true) == 0)
                    {
                        return InvokeActionType.StartSurvey;
                    }
                    else if (string.Compare(actionValue, "InstallSurvey", true) == 0)
                    {
                        return InvokeActionType.InstallSurvey;
                    }
                    else if (string.Compare(actionValue, "UploadCases", true) == 0)
                    {
                        return InvokeActionType.UploadCases;
                    }
                    else if (string.Compare(actionValue, "RemoveSurvey", true) == 0)
                    {
                        return InvokeActionType.RemoveSurvey;
                    }
                    else if (string.Compare(actionValue, "UpdateSettings", true) == 0)
                    {
                        return InvokeActionType.UpdateSettings;
                    }
                    else if (string.Compare(actionValue, "DownloadCases", true) == 0)
                    {
                        return InvokeActionType.DownloadCases;
                    }
                    else
                    {
                        return InvokeActionType.None;
                    }
                }

                // A matching host with no path returns None here and never falls through to the
                // host-as-action checks below.
                return InvokeActionType.None;
            }

            if (string.Compare(uri.Host, "StartApp", true) == 0)
            {
                return InvokeActionType.StartApp;
            }
            else if (string.Compare(uri.Host, "StartSurvey", true) == 0)
            {
                return InvokeActionType.StartSurvey;
            }
            else if (string.Compare(uri.Host, "InstallSurvey", true) == 0)
            {
                return InvokeActionType.InstallSurvey;
            }
            else if (string.Compare(uri.Host, "UploadCases", true) == 0)
            {
                return InvokeActionType.UploadCases;
            }
            else if (string.Compare(uri.Host, "RemoveSurvey", true) == 0)
            {
                return InvokeActionType.RemoveSurvey;
            }
            else if (string.Compare(uri.Host, "UpdateSettings", true) == 0)
            {
                return InvokeActionType.UpdateSettings;
            }
            else if (string.Compare(uri.Host, "DownloadCases", true) == 0)
            {
                return InvokeActionType.DownloadCases;
            }
            else
            {
                return InvokeActionType.None;
            }
        }

        /// <summary>
        /// The sources are checked in order: the data uri, then a "Url" extra parsed as a uri, then
        /// an "Action" extra. A present but unusable Url never falls back to the Action extra.
        /// </summary>
        public static InvokeActionType GetAction(Intent intent)
        {
            if (intent == null)
            {
                return InvokeActionType.None;
            }

            if (intent.Data != null)
            {
                return GetAction(intent.Data);
            }

            var url = intent.GetStringExtra("Url");

            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    var uri = Android.Net.Uri.Parse(url);

                    if (uri != null)
                    {
                        return GetAction(uri);
                    }
                }
                catch
                {
                }
            }
            else
            {
                var action = intent.GetStringExtra("Action");

                // A missing Action extra is null, which compares unequal to every name, so the
                // result is None.
                if (string.Compare(action, "StartApp", true) == 0)
                {
                    return InvokeActionType.StartApp;
                }
                else if (string.Compare(action, "StartSurvey", true) == 0)
                {
                    return InvokeActionType.StartSurvey;
                }
                else if (string.Compare(action, "InstallSurvey", true) == 0)
                {
                    return InvokeActionType.InstallSurvey;
                }
                else if (string.Compare(action, "UploadCases", true) == 0)
                {
                    return InvokeActionType.UploadCases;
                }
                else if (string.Compare(action, "RemoveSurvey", true) == 0)
                {
                    return InvokeActionType.RemoveSurvey;
                }
                else if (string.Compare(action, "UpdateSettings", true) == 0)
                {
                    return InvokeActionType.UpdateSettings;
                }
                else if (string.Compare(action, "DownloadCases", true) == 0)
                {
                    return InvokeActionType.DownloadCases;
                }
                else
                {
                    return InvokeActionType.None;
                }
            }

            return InvokeActionType.None;
        }

        /// <summary>
        /// Reads Host and Port from the same three sources, in the same order as GetAction. It
        /// returns true when at least one of the two is non-empty, and false when both are missing
        /// or the Url fails to parse.
        /// </summary>
        public static bool UpdateSettings(Activity activity, Intent intent)
        {
            string host = null;
            string port = null;

            if (intent.Data != null)
            {
                var uri = intent.Data;
                host = uri.GetQueryParameter("Host");
                port = uri.GetQueryParameter("Port");
            }
            else
            {
                var url = intent.GetStringExtra("Url");

                if (!string.IsNullOrEmpty(url))
                {
                    try
                    {
                        var uri = Android.Net.Uri.Parse(url);

                        if (uri != null)
                        {
                            host = uri.GetQueryParameter("Host");
                            port = uri.GetQueryParameter("Port");
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    host = intent.GetStringExtra("Host");
                    port = intent.GetStringExtra("Port");
                }
            }

            if (string.IsNullOrEmpty(host) && string.IsNullOrEmpty(port))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Requires a survey Id and Name, otherwise returns false. It looks up the survey's server
        /// park, copies the park's run mode to the controller, and returns false for thin client
        /// parks without installing anything. For other parks it runs an InstallSurveyTask and
        /// returns true.
        /// </summary>
        public static bool DownloadPackage(Activity activity, SurveyInfo surveyInfo, bool executeAsync)
        {
            if (string.IsNullOrEmpty(surveyInfo.Id) || string.IsNullOrEmpty(surveyInfo.Name))
            {
                return false;
            }

            // An unknown park name ends in an exception rather than a false result, so callers
            // must handle both.
            var server = AdminLogic.ServerManager.GetServerParkDefinition(surveyInfo.ServerPark);

            if (server == null)
            {
                throw new System.ArgumentNullException(string.Format("Serverpark {0} not found on host {1}",
                                                        surveyInfo.ServerPark, surveyInfo.RemoteHost));
            }

            if (server != null)
            {
                var serverParkRunMode = server as IHasRunMode;
                if (serverParkRunMode != null)
                {
                    // The controller's run mode follows the park definition here, not
                    // survey.RunMode.
                    Globals.DepControllerAndroid.RunMode = serverParkRunMode.RunMode;
                }

                if (serverParkRunMode.RunMode == RunMode.ThinClient) { return false; }

                if (surveyInfo != null)
                {
                    InstallSurveyTask task = new InstallSurveyTask(activity, surveyInfo);
                    // The caller's flag picks which of the task's two entry points runs.
                    if (executeAsync)
                    {
                        task.ExecuteAsync();
                    }
                    else
                    {
                        task.Execute();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the recognised query parameters into surveyInfo; absent parameters become null.
        /// Port defaults to 8033 and RunMode to ThinClient, and RemoteHost mirrors Host. If data or
        /// surveyInfo is null, nothing is written, not even the defaults.
        /// </summary>
        public static void FillSurveyInfo(SurveyInfo surveyInfo, Android.Net.Uri data)
        {
            int port = 8033; // Default

            RunMode runMode = RunMode.ThinClient;

            if (data != null && surveyInfo != null)
            {
                surveyInfo.Host = data.GetQueryParameter("Host");
                surveyInfo.ServerPark = data.GetQueryParameter("ServerPark");
                surveyInfo.Id = data.GetQueryParameter("InstrumentId");
                surveyInfo.Name = data.GetQueryParameter("InstrumentName");
                surveyInfo.KeyValue = data.GetQueryParameter("KeyValue");
                surveyInfo.AssignMode = data.GetQueryParameter("AssignMode");
                surveyInfo.Fields = data.GetQueryParameter("Fields");
                surveyInfo.Language = data.GetQueryParameter("Language");
                surveyInfo.LayoutSet = data.GetQueryParameter("LayoutSet");
                surveyInfo.LayoutSetGroup = data.GetQueryParameter("LayoutSetGroup");
                if (!string.IsNullOrEmpty(data.GetQueryParameter("Port")))
                {
                    // A failed parse sets port to 0, so "Port=abc" stores 0. StartSurvey then
                    // keeps the previously configured port.
                    int.TryParse(data.GetQueryParameter("Port")
                                , out port);
                }
                surveyInfo.Port = port;
                if (!string.IsNullOrEmpty(data.GetQueryParameter("RunMode")))
                {
                    // The parse is case-sensitive. A failure such as "localruntime" leaves
                    // default(RunMode) in runMode, not ThinClient, while a numeric string is
                    // accepted as is.
                    Enum.TryParse<RunMode>(data.GetQueryParameter("RunMode")
                                                , out runMode);
                }
                surveyInfo.RunMode = runMode;

                surveyInfo.StartParallel = data.GetQueryParameter("StartParallel");

                // RemoteHost is what DownloadPackage names in its park-not-found error.
                surveyInfo.RemoteHost = surveyInfo.Host;
            }
        }
        /// <summary>
        /// Counterpart that reads the same keys and defaults from string extras. It is used only
        /// when the intent has neither a data uri nor a Url extra.
        /// </summary>
        private static void FillSurveyInfo(SurveyInfo surveyInfo, Intent intent)
        {
            int port = 8033; // Default

            RunMode runMode = RunMode.ThinClient;

            if (intent != null && surveyInfo != null)
            {

                surveyInfo.Host = intent.GetStringExtra("Host");
                surveyInfo.ServerPark = intent.GetStringExtra("ServerPark");
                surveyInfo.Id = intent.GetStringExtra("InstrumentId");
                surveyInfo.Name = intent.GetStringExtra("InstrumentName");
                surveyInfo.KeyValue = intent.GetStringExtra("KeyValue");
                surveyInfo.AssignMode = intent.GetStringExtra("AssignMode");
                surveyInfo.Fields = intent.GetStringExtra("Fields");
                surveyInfo.Language = intent.GetStringExtra("Language");
                surveyInfo.LayoutSet = intent.GetStringExtra("LayoutSet");
                surveyInfo.LayoutSetGroup = intent.GetStringExtra("LayoutSetGroup");
                if (!string.IsNullOrEmpty(intent.GetStringExtra("Port")))
                {
                    int.TryParse(intent.GetStringExtra("Port")
                                , out port);
                }
                surveyInfo.Port = port;
                if (!string.IsNullOrEmpty(intent.GetStringExtra("RunMode")))
                {
                    Enum.TryParse<RunMode>(intent.GetStringExtra("RunMode")
                                                , out runMode);
                }
                surveyInfo.RunMode = runMode;

                surveyInfo.StartParallel = intent.GetStringExtra("StartParallel");

                surveyInfo.RemoteHost = surveyInfo.Host;
            }
        }

        /// <summary>
        /// Fills surveyInfo and the static Parameters from the first usable source and copies any
        /// KeyValue parameter into Globals.KeyValue. It starts nothing and reports only whether an
        /// instrument Id was found. Both intent and surveyInfo must be non-null.
        /// </summary>
        public static Boolean FillRuntimeParameters(Activity activity, Intent intent, SurveyInfo surveyInfo)
        {
            if (intent.Data != null)
            {
                Android.Net.Uri uri = intent.Data;

                FillSurveyInfo(surveyInfo, uri);
                Parameters = new RuntimeParameterDictionary(intent.Data);
                if (Parameters.ContainsKey("KeyValue"))
                {
                    Globals.KeyValue = Parameters["KeyValue"];
                }
            }
            else
            {
                var url = intent.GetStringExtra("Url");

                if (!string.IsNullOrEmpty(url))
                {
                    // If the Url fails to parse, surveyInfo stays unfilled and Parameters keeps
                    // the value from an earlier call; the Id check below then usually returns
                    // false.
                    try
                    {
                        var uri = Android.Net.Uri.Parse(url);

                        if (uri != null)
                        {
                            FillSurveyInfo(surveyInfo, uri);
                            Parameters = new RuntimeParameterDictionary(uri);
                            if (Parameters.ContainsKey("KeyValue"))
                            {
                                Globals.KeyValue = Parameters["KeyValue"];
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    FillSurveyInfo(surveyInfo, intent);
                    Parameters = new RuntimeParameterDictionary(intent);
                    // Globals.KeyValue changes only when a KeyValue parameter is present;
                    // otherwise the previous value stays.
                    if (Parameters.ContainsKey("KeyValue"))
                    {
                        Globals.KeyValue = Parameters["KeyValue"];
                    }
                }
            }

            // Check if we have enough data...
            if (string.IsNullOrEmpty(surveyInfo.Id))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same gathering as FillRuntimeParameters, applied to a fresh SurveyInfo in state Unknown,
        /// followed by the SurveyInfo overload when an Id was found. True only means initialization
        /// was requested; success is reported through the callback.
        /// </summary>
        public static bool StartSurvey(Activity activity, Intent intent, NotifyInitParkResult notifyInitParkResult)
        {
            var surveyInfo = new SurveyInfo(SurveyState.Unknown);

            if (intent.Data != null)
            {
                Android.Net.Uri uri = intent.Data;

                FillSurveyInfo(surveyInfo, uri);
                Parameters = new RuntimeParameterDictionary(intent.Data);
                if (Parameters.ContainsKey("KeyValue"))
                {
                    Globals.KeyValue = Parameters["KeyValue"];
                }
            }
            else
            {
                var url = intent.GetStringExtra("Url");

                if (!string.IsNullOrEmpty(url))
                {
                    try
                    {
                        var uri = Android.Net.Uri.Parse(url);

                        if (uri != null)
                        {
                            FillSurveyInfo(surveyInfo, uri);
                            Parameters = new RuntimeParameterDictionary(uri);
                            if (Parameters.ContainsKey("KeyValue"))
                            {
                                Globals.KeyValue = Parameters["KeyValue"];
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    FillSurveyInfo(surveyInfo, intent);
                    Parameters = new RuntimeParameterDictionary(intent);
                    if (Parameters.ContainsKey("KeyValue"))
                    {
                        Globals.KeyValue = Parameters["KeyValue"];
                    }
                }
            }

            // Check if we have enough data...
            if (string.IsNullOrEmpty(surveyInfo.Id))
            {
                return false;
            }
            else
            {
                StartSurvey(activity, surveyInfo, notifyInitParkResult);
                return true;
            }
        }

        private static void ShowError(Exception ex)
        {
            // Uses LaunchContext, so the error is shown against the activity of the current survey
            // start.
            ErrorActivity.ShowErrorMessage(new ErrorEventsArgs(ex), LaunchContext);
        }

        /// <summary>
        /// On success, starts SurveyActivity with the survey's identity and then the saved runtime
        /// parameters. The stored callback is invoked in both outcomes, after the activity start on
        /// success.
        /// </summary>
        private static void Instance_ServerParkInitialized(object sender, InitParkEventArgs e)
        {
            if (e.Succeeded)
            {
                var context = (Android.Content.Context)LaunchContext;

                var intent = new Intent(context, typeof(SurveyActivity));
                intent.PutExtra("InstrumentId", Surveyinfo.Id);
                intent.PutExtra("InstrumentName", Surveyinfo.Name);
                intent.PutExtra("Host", Surveyinfo.Host);
                intent.PutExtra("ServerPark", Surveyinfo.ServerPark);
                // The enum name is stored, which FillSurveyInfo(intent) can parse back with
                // Enum.TryParse.
                intent.PutExtra("RunMode", Surveyinfo.RunMode.ToString());

                if (Parameters != null)
                {
                    // Parameters are added after the fixed extras, so a parameter named, for
                    // example, "Host" overwrites the value taken from Surveyinfo.
                    Parameters.FillIntent(intent);
                    // Cleared so a later start without new parameters does not pass on stale ones.
                    Parameters = null;
                }

                context.StartActivity(intent);
            }

            if (_notifyInitParkCallback != null)
            {
                _notifyInitParkCallback(e.Succeeded);
            }
        }

        /// <summary>
        /// Each of the four known run modes maps to its own format string; any other value gives an
        /// empty string.
        /// </summary>
        public static string RunModeToString(Android.Content.Context context, RunMode runMode)
        {
            if (runMode == RunMode.ThinClient)
            {
                return context.GetString(Resource.String.msgRemoteFormat);
            }
            else if (runMode == RunMode.LocalRuntime)
            {
                return context.GetString(Resource.String.msgLocalFormat);
            }
            else if (runMode == RunMode.LocalMaster)
            {
                return context.GetString(Resource.String.msgMasterFormat);
            }
            else if (runMode == RunMode.LocalTraining)
            {
                return context.GetString(Resource.String.msgTrainingFormat);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A survey on the server reads as installed in thin client mode and as downloadable
        /// otherwise. A survey on the client reads as available, and every other state, including
        /// Unknown, reads as needing an update.
        /// </summary>
        public static string SurveyStateToString(Android.Content.Context context, SurveyInfo surveyInfo)
        {
            if (surveyInfo.SurveyState == SurveyState.InstalledOnServer)
            {
                if (surveyInfo.RunMode == RunMode.ThinClient)
                {
                    return context.GetString(Resource.String.msgInstalled);
                }
                else
                {
                    return context.GetString(Resource.String.msgDownload);
                }
            }
            else if (surveyInfo.SurveyState == SurveyState.InstalledOnClient)
            {
                return context.GetString(Resource.String.msgAvailable);
            }

            return context.GetString(Resource.String.msgUpdate);
        }

        public static void Vibrate(VibrationLength length = VibrationLength.Normal)
        {
        }

        /// <summary>
        /// Returns early when vibration is disabled or the duration is 0. Lookup or vibration
        /// errors are swallowed so the caller is never interrupted.
        /// </summary>
        public static void Vibrate(int msecs)
        {
            if (!Globals.UseVibration || msecs == 0)
            {
                return;
            }
            try
            {
                var vibrator = Android.App.Application.Context.GetSystemService("vibrator") as Android.OS.Vibrator;

                if (vibrator != null)
                {
                    vibrator.Vibrate(msecs);
                }
            }
            catch
            {
            }
        }

        public static void CloseToast(Activity activity, Android.Widget.Toast toast)
        {
            // Cancelling runs on the UI thread, and a null toast is tolerated.
            activity.RunOnUiThread(() =>
            {
                if (toast != null)
                {
                    toast.Cancel();
                    toast = null;
                }
            });
        }

        /// <summary>
        /// Picks an activity to post work to the UI thread: the argument, then LaunchContext, then
        /// Globals.Context if it is an Activity, then a new Activity. Only the activity passed in
        /// is finished; the fallbacks just supply the thread.
        /// </summary>
        public static void FinishActivity(Activity activity)
        {
            var act = activity;

            if (act == null)
            {
                act = LaunchContext;
            }
            if (act == null && Globals.Context is Activity)
            {
                act = (Activity)Globals.Context;
            }
            if (act == null)
            {
                act = new Activity();
            }

            act.RunOnUiThread(() =>
            {
                if (activity != null)
                {
                    activity.Finish();
                }

                // With a calling app identifier set, control goes back to that app through its
                // launch intent. Otherwise the code either finishes LaunchContext or reopens
                // MainActivity.
                if (!string.IsNullOrEmpty(Globals.AppIdentifier))
                {
                    if (Globals.Context == null)
                    {
                        // The package manager is read from Globals.Context, so it is filled from
                        // LaunchContext when unset.
                        Globals.Context = LaunchContext;
                    }
                    Android.Content.PM.PackageManager pm = Globals.Context.PackageManager;
                    Globals.ActionType = InvokeActionType.None;


                    // Null when the package has no launch intent, in which case nothing is
                    // started.
                    Intent intent = pm.GetLaunchIntentForPackage(Globals.AppIdentifier);

                    if (intent != null)
                    {
                        // Record data is attached only when a key value and a routed record both
                        // exist. The record is then cleared so it is sent back only once.
                        if (Globals.KeyValue != null && Globals.RouteDataRecord != null)
                        {
                            var recordData = DataRecordLogic.GetRecordData(Globals.RouteDataRecord);
                            if (!string.IsNullOrEmpty(recordData))
                            {
                                intent.PutExtra("RecordData", recordData);
                            }
                            Globals.RouteDataRecord = null;
                        }
                        Globals.Context.StartActivity(intent);
                    }
                }
                else
                {
                    if (Globals.ReturnToCallingApp)
                    {
                        Globals.BackPressed = false;
                        // Finishing the launching activity returns to whatever started it.
                        LaunchContext.Finish();
                    }
                    else if (LaunchContext == null)
                    {
                        Intent intent = new Intent(Application.Context, typeof(MainActivity));
                        // Starting an activity from the application context rather than an
                        // activity requires the NewTask flag.
                        intent.AddFlags(ActivityFlags.NewTask);
                        Application.Context.StartActivity(intent);
                    }
                }
            });
        }
    }
}
