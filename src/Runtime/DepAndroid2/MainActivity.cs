/*
 * Lists the surveys known to AdminLogic and runs the action a user or an external link picks for
 * one of them: start, install, upload, download cases, remove, delete data, details or browse.
 * OnStart takes one of three paths: it resumes after a survey, asks before quitting a running
 * interview, or passes the launching Intent to HandleOnStart, which dispatches on
 * Globals.ActionType and usually ends by showing the list. Loading runs LoadAdministration, then
 * Handle_IsReachable, then either a local load or Connect, and on success ends in
 * Handle_OnAdminLogicLoaded filling the adapter. State is shared through static Globals, and
 * progress reports from AdminLogic and install tasks reach the screen through
 * Handle_DisplayProgress on the UI thread.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using ServerManagerComponent = PritaNor.Blaise.ServerManagerComponent;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.InstrumentDefinition.XmlSerializers;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.AndroidConversion;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;

#endregion

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    using Configuration = Android.Content.Res.Configuration;

    // Registers the activity as the launcher entry. It is also a VIEW target for http links to one
    // host and for custom-scheme links whose host names an action. The hosts StartSurvey,
    // InstallSurvey, RemoveSurvey, DownloadCases and UploadCases match the cases HandleOnStart
    // switches on. A request whose action has no case there only refreshes the list.
    [Activity(MainLauncher = true, Icon = "@drawable/blaiseblue",
        Theme = "@style/AppTheme", Name = "com.blaise.depandroid.MainActivity")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "http", DataHost = "com.blaise.dataentry", DataPathPattern = ".*")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "com.blaise.dataentry", DataHost = "StartApp")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "com.blaise.dataentry", DataHost = "StartSurvey")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "com.blaise.dataentry", DataHost = "InstallSurvey")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "com.blaise.dataentry", DataHost = "RemoveSurvey")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "com.blaise.dataentry", DataHost = "DownloadCases")]
    [IntentFilter(new[] {"android.intent.action.VIEW"},
        Categories = new[] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"},
        DataScheme = "com.blaise.dataentry", DataHost = "UploadCases")]
    public class MainActivity : AppCompatActivity, ActionMode.ICallback, DownLoadCasesDialog.IDownloadCasesDialogListener
    {
        // Read by Handle_NotifyInitParkResult. When false, a successfully started survey also
        // finishes this activity, so leaving the survey does not come back to the list. Because it
        // is static, the value holds across activity instances.
        public static bool ReturnToListOnSurveyExit = true;

        // Its adapter is a SurveyListAdapter whose Values array is indexed by the same positions
        // the click, long-click and context-menu handlers receive. A null adapter means no surveys
        // are shown.
        internal ListView _listView;
        // Guards FillSurveyAdapter against re-entry while it swaps the adapter. Being static, the
        // guard is shared by all instances of this activity.
        private static bool isFillingSurveys = false;
        // Created in OnCreate and used for status messages. Handle_OnAdminLogicLoaded calls Cancel
        // on it once the list is loaded.
        private ActiveToast ActiveToast;
        // Set by StartCAB and cleared by CancelCAB, which finishes the mode before dropping the
        // reference.
        private ActionMode _actionMode;
        // Max is set to 100 in OnCreate. Handle_DisplayProgress shows the bar for values below 100
        // and hides it at 100 or more.
        private ProgressBar _progressBar;
        private Toolbar surveyContextToolbar;
        // True from Handle_IsReachable until one of these happens: the load finishes, the
        // connection or login fails, or the login dialog opens. While it is true, the refresh item
        // only shows a notice and ExecuteRefresh returns without loading.
        private bool _isConnecting;

        // The survey each toolbar, context-menu and action-mode command acts on. It is set by
        // tapping, long-pressing or opening the context menu on a row, and by StartCAB.
        // FillSurveyAdapter uses it to reselect the row after a reload.
        private SurveyInfo _selectedSurveyInContext = null;

        // Wires up views and event handlers once per activity instance. Loading the survey list is
        // left to OnStart, which runs after it.
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.main);
            SetTitle(Resource.String.app_title);
            ActiveToast = new ActiveToast();

            Context context = ApplicationContext;
            String version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

            // The main toolbar becomes the support action bar, so OnCreateOptionsMenu and
            // OnOptionsItemSelected serve its settings and refresh items.
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
            SupportActionBar.Title = "Blaise Data Entry";

            // A second toolbar carries the commands for the selected survey. AdaptToolbar sets its
            // title and hides the items that survey does not allow.
            surveyContextToolbar = FindViewById<Toolbar>(Resource.Id.toobar_surveyInContext);
            surveyContextToolbar.InflateMenu(Resource.Menu.context_menu);
            surveyContextToolbar.MenuItemClick += (sender, e) =>
            {
                // Same commands as the context menu and action mode, always applied to
                // _selectedSurveyInContext as chosen by the last row tap.
                switch (e.Item.ItemId)
                {
                    case Resource.Id.menu_StartSurvey:
                        StartSurvey(_selectedSurveyInContext);
                        break;
                    case Resource.Id.menu_InstallSurvey:
                        // When GetLocalDataCount returns a value, even zero, the reinstall dialog
                        // is shown; it removes the local survey before installing. A null count
                        // installs directly.
                        if (AdminLogic.GetLocalDataCount(_selectedSurveyInContext) != null)
                        {
                            CanInstallSurveyDialog(_selectedSurveyInContext);
                        }
                        else
                        {
                            // The install task reports its progress through
                            // Handle_DisplayProgress. ExecuteWithCheck is used here and in the
                            // menus; ExecuteAsync is used only after a reinstall confirmation.
                            var install = new InstallSurveyTask(this, _selectedSurveyInContext);
                            install.OnDisplayProgressMessage += Handle_DisplayProgress;
                            install.ExecuteWithCheck();
                        }
                        break;
                    case Resource.Id.menu_UploadSurvey:
                        UploadSurveyData(_selectedSurveyInContext);
                        break;
                    case Resource.Id.menu_DownloadData:
                        ShowDownloadCasesDialog();
                        break;
                    case Resource.Id.menu_RemoveSurvey:
                        CanRemoveSurveyDialog(_selectedSurveyInContext);
                        break;
                    case Resource.Id.menu_DeleteSurveyData:
                        CanDeleteSurveyDataDialog(_selectedSurveyInContext);
                        break;
                    case Resource.Id.menu_SurveyDetails:
                        StartActivity(SurveyDetails.CreateIntent(this, _selectedSurveyInContext));
                        break;
                    case Resource.Id.menu_browse_instrument:
                        StartActivity(BrowserActivity.CreateIntent(this, _selectedSurveyInContext));
                        break;
                }
            };

            _listView = FindViewById(Resource.Id.mylistview) as ListView;
            // Removing before adding leaves one subscription per handler, even if this code runs
            // again for the same instance and view.
            _listView.ItemClick -= Handle_ListViewItemClick;
            _listView.ItemLongClick -= Handle_ListViewItemLongClick;
            _listView.ItemSelected -= Handle_ItemSelected;
            _listView.ItemClick += Handle_ListViewItemClick;
            _listView.ItemLongClick += Handle_ListViewItemLongClick;
            _listView.ItemSelected += Handle_ItemSelected;
            RegisterForContextMenu(_listView);

            _progressBar = FindViewById(Resource.Id.progressBar) as ProgressBar;
            // Progress values sent to the bar are percentages. Handle_IsReachable and the login
            // dialog send 1 to show it, and Handle_OnAdminLogicLoaded sends 100 to hide it.
            _progressBar.Max = 100;

            // Runs before OnStart starts loading, so the load sequence sees the stored settings.
            // OnActivityResult repeats this after the settings screen closes.
            Globals.ReadSettings(ApplicationContext);

            // AdminLogic.Instance is reached statically and can outlive this activity, so each
            // handler is removed before it is added. OnDestroy removes the progress and loaded
            // handlers again.
            AdminLogic.Instance.OnDisplayProgress -= Handle_DisplayProgress;
            AdminLogic.Instance.OnAdminLogicLoaded -= Handle_OnAdminLogicLoaded;
            AdminLogic.Instance.OnDisplayProgress += Handle_DisplayProgress;
            AdminLogic.Instance.OnAdminLogicLoaded += Handle_OnAdminLogicLoaded;
            AdminLogic.Instance.OnDeleteCompleted -= Instance_OnDeleteCompleted;
            AdminLogic.Instance.OnDeleteCompleted += Instance_OnDeleteCompleted;

            // Get current network state and record it.
            var monitor = new NetworkStatusMonitor();
            monitor.UpdateNetworkStatus();
            // The state is captured only once, here. controller_OnQuestionnaireEnd later reads
            // Globals.NetworkState to decide whether to upload, so a connectivity change after
            // creation is not seen there.
            Globals.NetworkState = monitor.State;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Checks the orientation of the screen
            SetContentView(Resource.Layout.main);
        }

        #region Android.DepController events

        // Forwards only Hide requests, and only when the current screen in Globals.Context is a
        // SurveyActivity. Other visibility values and null arguments are ignored.
        private void controller_OnSetVisibilityKeyboard(object sender, VisibilityEventArgs e)
        {
            if (e != null)
            {
                var visibilityType = e.VisibilityType;
                if (visibilityType == VisibilityType.Hide)
                {
                    // Touch on KeyBoard visibility Hide
                    if (Globals.Context is SurveyActivity)
                    {
                        (Globals.Context as SurveyActivity).CloseSoftKeyboard();
                    }
                }
            }
        }

        // Shows or hides the survey screen's activity indicator when Globals.Context is a
        // SurveyActivity. Any other visibility value or a null argument changes nothing.
        private void controller_OnSetVisibilityActivityIndicator(object sender, VisibilityEventArgs e)
        {
            if (e != null)
            {
                var visibilityType = e.VisibilityType;
                if (visibilityType == VisibilityType.Show)
                {
                    if (Globals.Context is SurveyActivity)
                    {
                        (Globals.Context as SurveyActivity).ShowActivityIndicator();
                    }
                }
                else
                {
                    if (visibilityType == VisibilityType.Hide)
                    {
                        if (Globals.Context is SurveyActivity)
                        {
                            (Globals.Context as SurveyActivity).HideActivityIndicator();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Abort of Occurred/Activated an interrupt/multimode set QuestionnaireFinished to True, so survey should stop
        /// If the LastPageShowed is LayoutPage (= Cati.Interview, activating an interrupt) then don't finish activity...(stay at this page)
        /// Will return to FinishReason() 
        /// </summary>
        private void controller_OnQuestionnaireAborted(object sender, EventArgs e)
        {
            var state = Globals.DepControllerAndroid.RenderState;
            try
            {
                // When RenderState or its LayoutModelState is null, nothing is finished, but the
                // controller is still released below.
                if ((state != null) && (state.LayoutModelState != null) &&
                    (state.LayoutModelState.ActivePageKind != PageKind.LayoutPage))
                {
                    // Globals.Context is passed as an Activity, which is null when the stored
                    // context is not one.
                    Util.FinishActivity(Globals.Context as global::Android.App.Activity);
                }
            }
            finally
            {
                // Runs even if finishing throws. The four controller handlers are therefore always
                // detached, and Globals.DepControllerAndroid cleared, before any exception leaves
                // this method.
                DisposeDepController();
            }
        }

        /// <summary>
        /// End of survey (normal way) set QuestionnaireFinished to True, so survey should stop
        /// Will return to FinishReason()
        /// </summary>
        private void controller_OnQuestionnaireEnd(object sender, EventArgs e)
        {
            // Captured into a local, so the queued upload below keeps this survey object whatever
            // later happens to Globals.DepControllerAndroid.
            var surveyInfo = Globals.DepControllerAndroid.ActiveSurveyInfo;

            try
            {
                // Uploads only when all three hold: the survey asks to sync when connected, it is
                // installed on the client, and the state captured in OnCreate is mobile data or
                // Wi-Fi. Otherwise no upload is started here.
                if ((surveyInfo.SyncDataWhenConnected == true) &&
                    (surveyInfo.SurveyState == SurveyState.InstalledOnClient))
                {
                    // sync data.
                    if ((Globals.NetworkState == NetworkState.ConnectedData) ||
                        (Globals.NetworkState == NetworkState.ConnectedWifi))
                    {
                        // The upload runs on a thread-pool thread, so finishing the survey screen
                        // does not wait for it. Handle_DisplayProgress can be called from there
                        // because it posts its work to the UI thread.
                        ThreadPool.QueueUserWorkItem(o =>
                        {
                            if (surveyInfo != null)
                            {
                                try
                                {
                                    AdminLogic.Instance.UploadData(surveyInfo);
                                }
                                catch (Exception exc)
                                {
                                    Handle_DisplayProgress(this,
                                        new ProgressMessageEventArgs {Message = exc.Message, Exception = exc, DisplayKind = MessageDisplayKind.Dialog});
                                }
                            }
                        });
                    }
                }

                var state = Globals.DepControllerAndroid.RenderState;

                // On the end page the survey screen stays open, and with a missing render state
                // nothing is finished. Any exception from these steps is shown as a dialog instead
                // of propagating.
                if ((state != null) && (state.LayoutModelState != null) &&
                    (state.LayoutModelState.ActivePageKind != PageKind.EndPage))
                {
                    Util.FinishActivity(Globals.Context as global::Android.App.Activity);
                }
            }
            catch (Exception exc)
            {
                Handle_DisplayProgress(this,
                    new ProgressMessageEventArgs {Message = exc.Message, Exception = exc, DisplayKind = MessageDisplayKind.Dialog});
            }
        }

        #endregion

        /// <summary>
        ///     Initialize the XML-serializers in the layer RunTime.InstrumentDefinition
        /// </summary>
        private void InitXmlSerializers()
        {
            // BackgroundWorker runs Worker_DoWork off the UI thread. No completion handler is
            // attached, so the caller does not wait for the work.
            var worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerAsync();
        }

        // Copies from the stream's current position to its end into a new array. The source stream
        // is left open for the caller.
        public byte[] ReadAllBytes(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Deserializes the gzip-compressed page definition asset but does not keep the
            // resulting object; the work only runs these serializers once in the background.
            var xmlSerializer = PageDefinitionSerializer.GetXmlSerializer();

            // The whole asset is buffered into memory before decompression. Disposing the
            // GZipStream also disposes the MemoryStream beneath it.
            Stream input = Assets.Open("PageDefinition.bin");
            using (var Ms = new MemoryStream(ReadAllBytes(input)))
            {
                using (var GZs = new GZipStream(Ms, CompressionMode.Decompress))
                {
                    xmlSerializer.Deserialize(GZs);
                }
            }

            var xmlSerializerCustom = CustomPageDefinitionSerializer.GetXmlSerializer();
        }

        /// <summary>
        ///     Method called after OnStart() and after user chose DO NOT INTERRUPT option in any Android ShowQuitSurveyDialog,
        ///     will analyse Intent for a surveyname and RuntimeParams
        ///     If any (all necessary) analysis will proceed to trigger of StartRemoteTask
        /// </summary>
        /// <param name="intent"></param>
        private void HandleOnStart(Intent intent)
        {
            // The whole body runs on the UI thread. It touches views, shows toasts and may be
            // entered from the OK button in ShowQuitSurveyDialog.
            RunOnUiThread(() =>
            {
                // The caller identifies itself through the AppIdentifier extra. Without it,
                // CallingActivity supplies the package name, which Android sets only when this
                // activity was started for a result.
                Globals.AppIdentifier = Intent.GetStringExtra("AppIdentifier");
                Globals.ReturnToCallingApp = false;
                if (string.IsNullOrEmpty(Globals.AppIdentifier))
                {
                    ComponentName caller = CallingActivity;
                    if (caller != null)
                    {
                        Globals.AppIdentifier = caller.PackageName;
                    }
                }
                // An external request is recognised by either a caller identity or link data.
                // Plain launcher starts skip straight to showing the list.
                if (!string.IsNullOrEmpty(Globals.AppIdentifier) || Intent.Data != null)
                {
                    // A running interview is interrupted before the new request is acted on.
                    if ((Globals.DepControllerAndroid != null) && (Globals.DepControllerAndroid.IsActiveSurvey))
                    {
                        if (Globals.DepControllerAndroid != null)
                            Globals.DepControllerAndroid.InterruptSession();
                    }

                    // Removing the extra stops a later HandleOnStart on the same Intent from
                    // seeing this caller again.
                    Intent.RemoveExtra("AppIdentifier");
                    Globals.ActionType = Util.GetAction(Intent);
                    // A blank survey is filled from the link or the extras. When
                    // FillRuntimeParameters returns false, no action is dispatched and the list is
                    // shown as usual.
                    var surveyInfo = new SurveyInfo(SurveyState.Unknown);
                    string mess;
                    if (Util.FillRuntimeParameters(this, Intent, surveyInfo))
                    {
                        // Switches server when the request names a host that is not localhost and
                        // differs, ignoring case, from the current one. For example, with current
                        // host server1, a link host SERVER1 changes nothing, while server2
                        // replaces the address and reloads the administration.
                        if (!String.IsNullOrEmpty(surveyInfo.Host) &&
                            (String.Compare(surveyInfo.Host, ConfigurationManager.HostAddress, true) != 0) &&
                            (String.Compare(surveyInfo.Host, "localhost", true) != 0))
                        {
                            ConfigurationManager.HostAddress = surveyInfo.Host;
                            // A host named by the link gets the password only when the user types it in the log-on dialog.
                            Globals.Password = null;
                            LoadAdministration();
                        }
                        Globals.ActionType = Util.GetAction(Intent);
                        //get optional returntocallingapp parameter
                        string returnToCallingAppStr = null;
                        // ReturnToCallingApp comes only from the link's query string.
                        // bool.TryParse accepts true or false in any letter case and yields false
                        // for anything else, so ReturnToCallingApp=yes does not return to the
                        // caller.
                        if (Intent.Data != null)
                        {
                            returnToCallingAppStr = Intent.Data.GetQueryParameter("ReturnToCallingApp");
                        }
                        if (!string.IsNullOrEmpty(returnToCallingAppStr))
                        {
                            bool.TryParse(returnToCallingAppStr, out Globals.ReturnToCallingApp);
                        }

                        int count;
                        int recordsAffected;
                        switch (Globals.ActionType)
                        {
                            // Starts only when no interview is active; with one active, the method
                            // returns doing nothing. A successful start also returns at once, so
                            // neither the return-to-caller step nor the list refresh runs. A
                            // failed start falls through to both.
                            case InvokeActionType.StartSurvey:
                                if ((Globals.DepControllerAndroid == null) || !Globals.DepControllerAndroid.IsActiveSurvey)
                                {
                                    Globals.Context = this;
                                    CreateDepController();

                                    if (Util.StartSurvey(this, Intent, Handle_NotifyInitParkResult))
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                                break;
                            case InvokeActionType.InstallSurvey:
                                Globals.Context = this;

                                try
                                {
                                    // Install loads the server parks for the host and port named
                                    // by the request before the package is fetched. Errors appear
                                    // as a long toast and the flow continues.
                                    AdminLogic.ServerManager.LoadServerParks(surveyInfo.RemoteHost, surveyInfo.Port);
                                    if (Util.DownloadPackage(this, surveyInfo, false))
                                    {
                                        mess = string.Format(GetString(Resource.String.installSurveyComplete), surveyInfo.Name);
                                        RunOnUiThread(() => { ActiveToast.Display(mess, ToastLength.Short); });
                                    }
                                }
                                catch (Exception exc)
                                {
                                    Toast.MakeText(this, exc.Message, ToastLength.Long).Show();
                                }
                                break;
                            // Removal works from the locally stored park definitions, without the
                            // server. The administration is reloaded only when the app is not
                            // about to return to its caller.
                            case InvokeActionType.RemoveSurvey:
                                Globals.Context = this;
                                AdminLogic.ServerManager.LoadLocalServerParkDefinitions();
                                RemoveSurveyLocal(surveyInfo, !Globals.ReturnToCallingApp);
                                mess = GetString(Resource.String.deleteSurveyTxtCompleted);
                                RunOnUiThread(() => { ActiveToast.Display(mess, ToastLength.Short); });

                                break;
                            case InvokeActionType.DownloadCases:
                                Globals.Context = this;
                                AdminLogic.ServerManager.LoadLocalServerParkDefinitions();
                                // The record filter comes from the link's query string. It falls
                                // back to the RecordFilter extra when there is no link or the
                                // query value is empty.
                                string recordFilter ;
                                if (Intent.Data != null)
                                {
                                    recordFilter = Intent.Data.GetQueryParameter("RecordFilter");
                                    if (String.IsNullOrEmpty(recordFilter))
                                    {
                                        recordFilter = Intent.GetStringExtra("RecordFilter");
                                    }
                                }
                                else
                                {
                                    recordFilter = Intent.GetStringExtra("RecordFilter");
                                }
                                
                                // Both counts start at zero, so the result toast still has values
                                // when the download throws. That toast is shown after an error
                                // too.
                                recordsAffected = 0;
                                count = 0;
                                try
                                {
                                    count = AdminLogic.Instance.DownloadCases(surveyInfo, recordFilter, false, out recordsAffected);
                                }
                                catch (Exception exc)
                                {
                                    Toast.MakeText(this, exc.Message, ToastLength.Long).Show();
                                }
                                RunOnUiThread(() => { ActiveToast.Display(GetString(Resource.String.downloadResult), ToastLength.Long, count, recordsAffected); });
                                break;
                            case InvokeActionType.UploadCases:
                                Globals.Context = this;
                                // Upload first loads the server parks for the named host and port.
                                // The toast afterwards names the survey and is shown whether or
                                // not the upload succeeded.
                                AdminLogic.ServerManager.LoadServerParks(surveyInfo.RemoteHost, surveyInfo.Port);
                                try
                                {
                                    count =  AdminLogic.Instance.UploadData(surveyInfo);
                                }
                                catch (Exception exc)
                                {
                                    Toast.MakeText(this, exc.Message, ToastLength.Long).Show();
                                }
                                RunOnUiThread(() => { ActiveToast.Display(String.Format(GetString(Resource.String.uploadResult), surveyInfo.Name), ToastLength.Long); });
                                break;
                        }
                        // Returning to the caller ends this activity without loading the list.
                        // BackPressed and AppIdentifier are reset so the next start is treated
                        // neither as a return from a survey nor as coming from the same caller.
                        if (Globals.ReturnToCallingApp)
                        {
                            Globals.BackPressed = false;
                            Globals.AppIdentifier = null;
                            Finish();
                            return;
                        }
                    }
                }
                // Reached in three cases: plain starts, requests whose parameters could not be
                // filled, and actions that stay in the app.
                Globals.DepControllerAndroid = null;
                _progressBar.Visibility = ViewStates.Gone;

                // With no surveys cached, the administration is loaded. Otherwise the cached list
                // is redrawn by calling the loaded handler directly with null arguments, which
                // that handler does not read.
                if ((AdminLogic.Instance.Surveys.Count == 0))
                {
                    LoadAdministration();
                }
                else
                {
                    Handle_OnAdminLogicLoaded(this, null);
                }
            });
        }

        // Runs on every start, including the return from a survey screen. It picks one path:
        // resuming after back, asking before replacing an active interview, or handling the
        // Intent.
        protected override void OnStart()
        {
            base.OnStart();
            Intent currentIntent = Intent;

            _listView.Enabled = true;

            // Back from a survey: the progress bar is hidden, the flag reset, the list reloaded
            // only if it has no adapter, and the controller released. On this path the Intent is
            // not handled again and the unhandled-exception hook is not attached.
            if (Globals.BackPressed)
            {
                if (_progressBar != null) _progressBar.Visibility = ViewStates.Gone;
                Globals.BackPressed = false;
         
                if (_listView.Adapter==null)
                {
                    ExecuteRefresh();
                }

                DisposeDepController();
                return;
            }
            // Attached here and detached in OnStop, so the hook is active only while the activity
            // is started.
            LinkToEvents();

            //Active controller exist and action is not start a new survey.
            if (Globals.DepControllerAndroid != null && (Globals.DepControllerAndroid.IsActiveSurvey)
                && Intent.Data != null)
            {
                ShowQuitSurveyDialog(Intent);
            }
            else
            {
                HandleOnStart(Intent);
            }
        }

        // Detaches this instance from the static AdminLogic.Instance, so its progress and loaded
        // events no longer call into a destroyed activity.
        protected override void OnDestroy()
        {
            AdminLogic.Instance.OnDisplayProgress -= Handle_DisplayProgress;
            AdminLogic.Instance.OnAdminLogicLoaded -= Handle_OnAdminLogicLoaded;
            base.OnDestroy();
        }



        protected override void OnStop()
        {
            UnLinkEvents();
            base.OnStop();
        }

       
        // A long press starts the survey at once when its actions include Start, and does nothing
        // more otherwise. The position indexes the adapter's Values. Errors such as a missing
        // adapter end in a toast.
        void Handle_ListViewItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                _selectedSurveyInContext = (_listView.Adapter as SurveyListAdapter).Values[e.Position];

                var availbeSurveyActions = _selectedSurveyInContext.GetAvailableSurveyActions(false, false);
                if (availbeSurveyActions.HasFlag(AvailableSurveyActions.Start))
                {
                   StartSurvey(_selectedSurveyInContext);
                }                
            }
            catch (Exception exc)
            {
                Toast.MakeText(Application.Context, GetString(Resource.String.errorCabNotAvailable) + ":" + exc.Message, ToastLength.Long).Show();
            }
        }

        // A tap only selects the survey and updates the context toolbar. Starting needs the
        // toolbar or a long press.
        void Handle_ListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
           
          ActivateContextmenu(e.Position, e.View);
        }


        void Handle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
           
        }


        void Handle_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // Marking the exception handled lets the app continue instead of ending the process,
            // and ErrorActivity shows the error instead.
            e.Handled = true;
            ErrorActivity.ShowErrorMessage(new ErrorEventsArgs(e.Exception), null);
        }

        // Called by AdminLogic when a load ends, and by HandleOnStart with null arguments to
        // redraw from the cache. The work is posted to the UI thread because the event can come
        // from another thread.
        void Handle_OnAdminLogicLoaded(object sender, AdminLogicLoadEventArgs e)
        {
            // Clearing the flag here lets the refresh item work again.
            _isConnecting = false;
            RunOnUiThread(() =>
            {
                var p = new ProgressMessageEventArgs();
                p.DisplayKind = MessageDisplayKind.Progress;
                // Progress 100 hides the bar through Handle_DisplayProgress.
                p.Progress = 100;
                Handle_DisplayProgress(this, p);
                ActiveToast.Cancel();

                // Re-subscribing keeps exactly one progress handler, even if an earlier
                // subscription was removed.
                AdminLogic.Instance.OnDisplayProgress -= Handle_DisplayProgress;
                AdminLogic.Instance.OnDisplayProgress += Handle_DisplayProgress;

                // fill surveyList
                var surveys = AdminLogic.Instance.Surveys.FindAll(x=>x.SurveyState == SurveyState.InstalledOnClient || x.SurveyState == SurveyState.InstalledOnServer);
                // Only surveys installed on the client or on the server are listed; surveys in any
                // other state are hidden. An empty result clears the list in FillSurveyAdapter.
                if (surveys != null)
                {
                    FillSurveyAdapter(surveys.ToArray());
                }
            });
        }

        // Stores the survey as the selection even when it is null, which clears it, and returns
        // false in that case. Otherwise it opens the action mode with this activity as its
        // callback and scrolls to the survey.
        public bool StartCAB(SurveyInfo survey)
        {
            _selectedSurveyInContext = survey;
            if (survey == null)
                return false;

            _actionMode = StartActionMode(this);
            SelectSurveyInList(_selectedSurveyInContext);
            return true;
        }

        // GetPosition gives a negative value when the survey is not in the adapter, and then
        // nothing changes.
        public void SelectSurveyInList(SurveyInfo survey)
        {
            var x = _listView.Adapter as SurveyListAdapter;
            if (x != null)
            {
                var pos = x.GetPosition(survey);
                if (pos >= 0)
                {
                    _listView.SetSelection(pos);
                    _listView.RequestFocus();
                }
            }
        }

        // The action mode is finished only on API level 14 or newer. Below that, the field is left
        // as it is.
        private void CancelCAB()
        {
            if ((int) Android.OS.Build.VERSION.SdkInt >= 14)
            {
                if (_actionMode != null)
                {
                    _actionMode.Finish();
                    _actionMode = null;
                }
            }
        }

        // Asks GetAvailableSurveyActions with (false, false) for the toolbar, whereas the context
        // menu and action mode ask with (true, true). An invalid position or a missing adapter
        // ends in a toast.
        private void ActivateContextmenu(int position, View view, bool dontStart = false)
        {
            try
            {
                _selectedSurveyInContext = (_listView.Adapter as SurveyListAdapter).Values[position];

                var availbeSurveyActions = _selectedSurveyInContext.GetAvailableSurveyActions(false, false);

                AdaptToolbar(availbeSurveyActions,_selectedSurveyInContext);
            }
            catch (Exception exc)
            {
                Toast.MakeText(Application.Context, GetString(Resource.String.errorCabNotAvailable) + ":" + exc.Message, ToastLength.Long).Show();
            }
        }

        // With a null survey every item is hidden and the title emptied; RemoveSurveyLocal resets
        // the toolbar this way. Otherwise each item follows its flag and Details is always shown.
        // Upload and Delete data also need a local data count above zero, with a null count
        // treated as 0. So a survey with the UploadData flag and a null count shows no Upload
        // item.
        private void AdaptToolbar(AvailableSurveyActions availableActions, SurveyInfo surveyInfo)
        {
            if (surveyInfo == null)
            {
                surveyContextToolbar.Title = string.Empty;
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_InstallSurvey).SetVisible(false);
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_StartSurvey).SetVisible(false);
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_UploadSurvey).SetVisible(false);
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_DeleteSurveyData).SetVisible(false);
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_DownloadData).SetVisible(false);
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_RemoveSurvey).SetVisible(false);
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_browse_instrument).SetVisible(false);                
                surveyContextToolbar.Menu.FindItem(Resource.Id.menu_SurveyDetails).SetVisible(false);
                return;
            }

            var haveLocalData = (AdminLogic.GetLocalDataCount(surveyInfo) ?? 0) > 0;


            surveyContextToolbar.Title = surveyInfo.Name;
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_InstallSurvey).SetVisible(availableActions.HasFlag(AvailableSurveyActions.Install));
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_StartSurvey).SetVisible(availableActions.HasFlag(AvailableSurveyActions.Start));
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_UploadSurvey).SetVisible(availableActions.HasFlag(AvailableSurveyActions.UploadData) && haveLocalData);
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_DeleteSurveyData).SetVisible(availableActions.HasFlag(AvailableSurveyActions.DeleteData) && haveLocalData);
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_DownloadData).SetVisible(availableActions.HasFlag(AvailableSurveyActions.DownloadCases));
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_RemoveSurvey).SetVisible(availableActions.HasFlag(AvailableSurveyActions.Remove));
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_browse_instrument).SetVisible(availableActions.HasFlag(AvailableSurveyActions.BrowseData));
            surveyContextToolbar.Menu.FindItem(Resource.Id.menu_SurveyDetails).SetVisible(true);
        }


        // Callback from Util.StartSurvey, with its work posted to the UI thread. On success the
        // activity finishes only when ReturnToListOnSurveyExit is false. On failure the list is
        // enabled again with a vibration and a toast. Exceptions inside are ignored.
        private void Handle_NotifyInitParkResult(bool succeeded)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (succeeded)
                    {
                        if (!ReturnToListOnSurveyExit)
                        {
                            Finish();
                        }                      
                    }
                    else
                    {                       
                        // show the surveylist
                        _listView.Enabled = true;
                        Util.Vibrate(VibrationLength.Long);
                        Toast.MakeText(this, GetString(Resource.String.errorCabNotAvailable), ToastLength.Long).Show();
                    }
                }
                catch
                {
                }
            });
        }

        // Clears the list and starts the serializer work. It then treats the server as reachable
        // only when not running offline and Wi-Fi is available, so mobile data alone counts as
        // unreachable. _isConnecting is reset here and set again by Handle_IsReachable.
        private void LoadAdministration()
        {
            _isConnecting = false;

            _listView.Adapter = null;
            InitXmlSerializers();

            if (Globals.RunOffline)
            {
                Handle_IsReachable(false);
                return;
            }

            if (!Network.IsWifiAvailable())
            {
                Handle_IsReachable(false);
                return;
            }

            Handle_IsReachable(true);
        }

        

        // Reached from Handle_IsReachable only for a remote host. A failed probe shows its
        // message, or a default text, and opens the settings screen for a result, so
        // OnActivityResult rereads the settings. A successful probe with a user name but no
        // password opens the login dialog instead of connecting.
        private void Connect()
        {
            _progressBar.Visibility = ViewStates.Gone;
            Exception exc = null;
            var x = AdminLogic.ProbeConnection(ConfigurationManager.HostAddress, ConfigurationManager.ExternalCommunicationPort,
                ConfigurationManager.ConnectionTimeout, out exc);

            if (x)
            {
                if (!string.IsNullOrEmpty(Globals.UserName) && (Globals.Password == null))
                {
                    ShowLoginDialog();
                }
                else
                {                   
                    // On Success the app loads from the server, and Handle_OnAdminLogicLoaded
                    // later clears _isConnecting. Failure and LoginFailed only show a message and
                    // clear the flag here.
                    switch (
                        AdminLogic.ServerManager.Connect(ConfigurationManager.ExternalBinding, ConfigurationManager.HostAddress,
                            ConfigurationManager.ExternalCommunicationPort, Globals.UserName, Globals.Password))
                    {
                        case ServerManagerComponent.ConnectionResult.Success:

                            ActiveToast.Display(GetString(Resource.String.connectedToServerManager), ToastLength.Long);
                            AdminLogic.Instance.Load(ConfigurationManager.HostAddress, ConfigurationManager.ExternalCommunicationPort,
                                ConfigurationManager.ManagementCommunicationPort, ConfigurationManager.ConnectionTimeout);
                            break;
                        case ServerManagerComponent.ConnectionResult.Failure:
                            ActiveToast.Display(GetString(Resource.String.exceptionCannotReachServerManager), ToastLength.Short);
                            _isConnecting = false;
                            break;
                        case ServerManagerComponent.ConnectionResult.LoginFailed:
                            ActiveToast.Display(GetString(Resource.String.exceptionLoginFailed), ToastLength.Short);
                            _isConnecting = false;
                            break;
                    }
                }
            }
            else
            {
                if ((exc != null) && !string.IsNullOrEmpty(exc.Message))
                {
                    ActiveToast.Display(exc.Message, ToastLength.Short);
                }
                else
                {
                    ActiveToast.Display(GetString(Resource.String.exceptionCannotReachServerManager), ToastLength.Short);
                }
                Intent intent = new Intent(this, typeof (UserSettingsActivity));
                StartActivityForResult(intent, Constants.MENU_OPTIONS_RESULT);
            }
        }

        // Either branch clears AdminLogic and shows the bar at 1 before loading. The local load is
        // chosen when no host is set, the host is this machine, the server is unreachable, or
        // RunOffline is on. It passes 2 where the Connect path passes ConnectionTimeout, plus an
        // extra false.
        internal void Handle_IsReachable(bool isReachable)
        {
            _isConnecting = true;
            if (isReachable)
            {
                // The log-on notice is shown only when a host, a user name and a non-null password
                // are all set.
                if (!string.IsNullOrEmpty(ConfigurationManager.HostAddress) && !string.IsNullOrEmpty(Globals.UserName) &&
                    (Globals.Password != null))
                {
                    string mess = String.Format(GetString(Resource.String.loginServerManager), ConfigurationManager.HostAddress,
                        ConfigurationManager.ExternalCommunicationPort);

                    RunOnUiThread(() => { ActiveToast.Display(mess, ToastLength.Short); });
                }
            }

            AdminLogic.Instance.Clear();
            RunOnUiThread(() =>
            {
                var p = new ProgressMessageEventArgs();
                p.DisplayKind = MessageDisplayKind.Progress;
                p.Progress = 1;
                Handle_DisplayProgress(this, p);
            });

            // only connect when online and the host is not the local machine; otherwise read the local configuration.
            if (String.IsNullOrEmpty(ConfigurationManager.HostAddress) || Network.IsLocalmachine(ConfigurationManager.HostAddress) || !isReachable || Globals.RunOffline)
            {
                AdminLogic.Instance.Load(ConfigurationManager.HostAddress, ConfigurationManager.ExternalCommunicationPort,
                    ConfigurationManager.ManagementCommunicationPort, 2, false);
            }
            else
            {
                Connect();
            }
        }

        #region Options (ContextMenu)

        // Builds the long-press menu for a row; the header adds the host in brackets when the
        // survey has one. Items are removed when their flag is missing, except that Upload and
        // Delete data stay while local data exists. A null count compares as false, so with no
        // flag and a null count both are removed. Details is never removed.
        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            var info = (AdapterView.AdapterContextMenuInfo) menuInfo;

            if (v.Id == Resource.Id.mylistview)
            {
                _selectedSurveyInContext = (_listView.Adapter as SurveyListAdapter).Values[info.Position];

                if (_selectedSurveyInContext != null)
                {
                    if (string.IsNullOrEmpty(_selectedSurveyInContext.Host))
                    {
                        menu.SetHeaderTitle(_selectedSurveyInContext.Name);
                    }
                    else
                    {
                        menu.SetHeaderTitle(_selectedSurveyInContext.Name + " (" + _selectedSurveyInContext.Host + ")");
                    }
                    MenuInflater inflater = MenuInflater;
                    inflater.Inflate(Resource.Menu.context_menu, menu);
                    bool hLocalData = AdminLogic.GetLocalDataCount(_selectedSurveyInContext) > 0;

                    var availbeSurveyActions = _selectedSurveyInContext.GetAvailableSurveyActions(true,true);
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Install))
                    {
                        menu.RemoveItem(Resource.Id.menu_InstallSurvey);
                    }
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Start))
                    {
                        menu.RemoveItem(Resource.Id.menu_StartSurvey);
                    }                   
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.UploadData) && !hLocalData)
                    {
                        menu.RemoveItem(Resource.Id.menu_UploadSurvey);
                    }                                       
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.DeleteData) && !hLocalData)
                    {
                        menu.RemoveItem(Resource.Id.menu_DeleteSurveyData);
                    }
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.DownloadCases))
                    {
                        menu.RemoveItem(Resource.Id.menu_DownloadData);
                    }
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Remove))
                    {
                        menu.RemoveItem(Resource.Id.menu_RemoveSurvey);
                    }                   
                    if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.BrowseData))
                    {
                        menu.RemoveItem(Resource.Id.menu_browse_instrument);
                    }                    
                }
                else
                {
                    ActiveToast.Display("No available menu for this survey", ToastLength.Short);
                }
            }
        }

        #endregion

        #region DepController & ContextMenu events

        // Detaches all four handlers that CreateDepController attached, then drops the global
        // reference, so a controller still running no longer calls into this activity. With no
        // controller it does nothing.
        private void DisposeDepController()
        {
            // Dispose
            if (Globals.DepControllerAndroid != null)
            {
                Globals.DepControllerAndroid.OnQuestionnaireEnd -= controller_OnQuestionnaireEnd;
                Globals.DepControllerAndroid.OnQuestionnaireAborted -= controller_OnQuestionnaireAborted;
                Globals.DepControllerAndroid.OnSetVisibilityActivityIndicator -= controller_OnSetVisibilityActivityIndicator;
                Globals.DepControllerAndroid.OnSetVisibilityKeyboard -= controller_OnSetVisibilityKeyboard;
                Globals.DepControllerAndroid = null;
            }
        }

        // DisposeDepController always leaves the global reference null. The check below therefore
        // always passes, and a fresh controller with this activity's handlers is created.
        private void CreateDepController()
        {
            DisposeDepController();
            if (Globals.DepControllerAndroid == null)
            {
                var controller = new DepControllerAndroid(this, null);
                Globals.DepControllerAndroid = controller;
                controller.OnQuestionnaireEnd += controller_OnQuestionnaireEnd;
                controller.OnQuestionnaireAborted += controller_OnQuestionnaireAborted;
                controller.OnSetVisibilityActivityIndicator += controller_OnSetVisibilityActivityIndicator;
                controller.OnSetVisibilityKeyboard += controller_OnSetVisibilityKeyboard;
            }
        }

        // Scripted runs and Wi-Fi connections start at once; otherwise the user confirms first.
        // Either way nothing starts while Globals.DepControllerAndroid is already set, so a second
        // start request during an interview is ignored.
        private void StartSurvey(SurveyInfo survey)
        {
            if ((survey.RunMode == RunMode.CatiScript) || Network.IsWifiAvailable())
            {
                if (Globals.DepControllerAndroid == null)
                {
                    CreateDepController();
                    Util.StartSurvey(this, survey, Handle_NotifyInitParkResult);
                }
            }
            else
            {
                var builder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
                builder.SetTitle(GetString(Resource.String.startSurveyContext) + " " + survey.Name);
                builder.SetMessage(GetString(Resource.String.confirmRunningWithoutWifi));
                builder.SetPositiveButton(GetString(Resource.String.labelYES), (o, e) =>
                {
                    if (Globals.DepControllerAndroid == null)
                    {
                        CreateDepController();
                        Util.StartSurvey(this, survey, Handle_NotifyInitParkResult);
                    }
                });
                builder.SetNegativeButton(GetString(Resource.String.labelNo), (o, e) => ActiveToast.Display(GetString(Resource.String.cancelDeleteSurveyTxt), ToastLength.Short));
                builder.SetCancelable(true);
                builder.SetIcon(survey.GetIconResId());
                builder.Create().Show();
            }
        }

        // Unlike the survey toolbar, Install here always runs the install task without checking
        // for local data first. The base implementation's result is returned for each item.
        public override bool OnContextItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_StartSurvey:
                   
                    StartSurvey(_selectedSurveyInContext);

                    break;
                case Resource.Id.menu_InstallSurvey:
                    var install = new InstallSurveyTask(this, _selectedSurveyInContext);
                    install.OnDisplayProgressMessage += Handle_DisplayProgress;
                    install.ExecuteWithCheck();
                    break;
                case Resource.Id.menu_UploadSurvey:
                    UploadSurveyData(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_DownloadData:
                    ShowDownloadCasesDialog();
                    break;
                case Resource.Id.menu_RemoveSurvey:
                    CanRemoveSurveyDialog(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_DeleteSurveyData:
                    CanDeleteSurveyDataDialog(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_SurveyDetails:
                    StartActivity(SurveyDetails.CreateIntent(this, _selectedSurveyInContext));
                    break;
                case Resource.Id.menu_browse_instrument:
                    StartActivity(BrowserActivity.CreateIntent(this, _selectedSurveyInContext));
                    break;
            }
            return base.OnContextItemSelected(item);
        }

        #endregion

        // Requires Wi-Fi. The upload then runs synchronously on the calling thread, which for the
        // menu handlers here is the UI thread, and its record count goes into the result toast.
        // Errors end in a long toast.
        private void UploadSurveyData(SurveyInfo survey)
        {
            if (!Network.IsWifiAvailable())
            {
                Toast.MakeText(this, GetString(Resource.String.suspendedNotOnWifi), ToastLength.Long).Show();
                return;
            }

            ActiveToast.Display(String.Format(GetString(Resource.String.uploadProgress) + " ...", survey.Name), ToastLength.Short);
            try
            {
                int count = AdminLogic.Instance.UploadData(survey);
                ActiveToast.Display(GetString(Resource.String.uploadResult), ToastLength.Short, count);
            }
            catch (Exception exc)
            {
                Toast.MakeText(this, exc.Message, ToastLength.Long).Show();
            }
        }

        // Offers only an OK button and cannot be cancelled, so the running interview is always
        // quit. The controller quits, the survey screen closes and the reference is cleared, and
        // only then is the Intent handled.
        private void ShowQuitSurveyDialog(Intent intent)
        {
            var builder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
            builder.SetTitle(GetString(Resource.String.quitSurvey));

            string message = GetString(Resource.String.activeInterviewMessage);
            builder.SetMessage(message);

            builder.SetPositiveButton(GetString(Resource.String.labelOk), (o, e) =>
               {                   
                        Globals.DepControllerAndroid.Quit();

                   if (Globals.Context is SurveyActivity)
                   {
                       (Globals.Context as SurveyActivity).Finish();
                   }
                   Globals.DepControllerAndroid = null; 
                   HandleOnStart(intent);
               
               });

            builder.SetCancelable(false);
            builder.SetIcon(Resource.Drawable.error);
            builder.Create().Show();
        }

        // Confirming removes the local survey and reloads the list, then installs with
        // ExecuteAsync rather than ExecuteWithCheck. Declining only shows a toast.
        private void CanInstallSurveyDialog(SurveyInfo surveyInfo)
        {
            var builder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
            builder.SetTitle(GetString(Resource.String.reInstallSurveyContext) + " " + surveyInfo.Name);
            string message = GetString(Resource.String.reInstallSurvey);

            builder.SetMessage(message);

            builder.SetPositiveButton(GetString(Resource.String.reInstallSurveyContext), (o, e) =>
            {
                RemoveSurveyLocal(surveyInfo, true);
                {
                    var install = new InstallSurveyTask(this, _selectedSurveyInContext);
                    install.OnDisplayProgressMessage += Handle_DisplayProgress;
                    install.ExecuteAsync();
                }
            });
            builder.SetNegativeButton(GetString(Resource.String.labelNo), (o, e) => ActiveToast.Display(GetString(Resource.String.cancelReInstall), ToastLength.Short));

            builder.SetCancelable(false);
            builder.SetIcon(Resource.Drawable.ic_warning_24dp);
            builder.Create().Show();
        }

        // Requires Wi-Fi. The typed text becomes the record filter for DownloadCases on the
        // selected survey, without overwriting existing data. An empty entry does nothing.
        private void ShowDownloadCasesDialog()
        {
            if (!Network.IsWifiAvailable())
            {
                Toast.MakeText(this, GetString(Resource.String.downloadNotPossibleOffline), ToastLength.Long).Show();
                return;
            }

            var promptBuilder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
            promptBuilder.SetTitle(Resource.String.downloadFilterStatement);
            View view = LayoutInflater.Inflate(Resource.Layout.prompts, null);
            EditText editText = view.FindViewById<EditText>(Resource.Id.edittext);
            promptBuilder.SetView(view);

            promptBuilder.SetPositiveButton(GetString(Resource.String.labelOk), (o, e) =>
            {
                if (!String.IsNullOrEmpty(editText.Text))
                {
                    DownloadCases(_selectedSurveyInContext, editText.Text, false);
                }
            });

            promptBuilder.SetNegativeButton(GetString(Resource.String.labelNo), (o, e) =>
            {
            });

            promptBuilder.SetCancelable(false);
            promptBuilder.SetIcon(Resource.Drawable.ic_open_in_browser_24dp);
            promptBuilder.Create().Show();
        }

        private void ShowStartDialog()
        {
            // this funcion is called when starting an app (show list)
            // it is in effect when you start running (2 sec) without a server
            // it could be that the user wants to start on a different server, or not
            // see [9d44b71c-356b-4077-a96d-9dcba9b93fa6]

            var promptBuilder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
            promptBuilder.SetTitle(GetString(Resource.String.setServerAddressCaption));
            View view = LayoutInflater.Inflate(Resource.Layout.starts, null);

            // set server name
            
            TextView hostEditText = view.FindViewById<TextView>(Resource.Id.edit_server_address);
            hostEditText.SetText(ConfigurationManager.HostAddress, TextView.BufferType.Normal);

            // set checkbox reflect current server setting
            // a user can select the checkbox.
            var checkbox = view.FindViewById<CheckBox>(Resource.Id.checkBox);           
            checkbox.Checked = Globals.RunOffline;
            // The choice is saved to preferences as soon as the box is clicked, before either
            // button is pressed.
            checkbox.Click += (sender, e) =>
            {
                // globas.runoffline is the new value of the offline slider
                Globals.RunOffline = checkbox.Checked;
                ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();
                editor.PutBoolean("prefRunOffline", Globals.RunOffline);
                editor.Apply();
            };
            promptBuilder.SetView(view);
            
            promptBuilder.SetPositiveButton(GetString(Resource.String.startSurveyOk), (o, e) =>
            {
                if (Globals.RunOffline)
                {
                    // in case the checkbox was selected. We'll do load adminstration
                    // offline, meaning that we read from the local file system.
                    LoadAdministration();
                }
                else
                {
                    ShowLoginDialog(); 
                }                                            
            });

            // Opens settings with StartActivity rather than for a result, so OnActivityResult does
            // not reread the settings when that screen closes.
            promptBuilder.SetNegativeButton(GetString(Resource.String.serverWarning), (o, e) =>
                { 
                    // go start the settings activity
                     Intent intent = new Intent(this, typeof (UserSettingsActivity));
                     StartActivity(intent);
                });

            promptBuilder.SetCancelable(false);
            promptBuilder.SetIcon(Resource.Drawable.notFromServer);
            promptBuilder.Create().Show();
        }

        // Each edit writes straight into ConfigurationManager.HostAddress, Globals.UserName or
        // Globals.Password as the user types. OK saves the user name to preferences, shows the bar
        // at 1 and reloads. No restores the previous user name and clears the password, while an
        // edited host address stays.
        private void ShowLoginDialog()
        {
            _isConnecting = false;
            var promptBuilder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);

            // store username if the users hits No.
            string oldUserName = Globals.UserName;
            // The password is cleared each time the dialog opens, so the user must type it again.
            Globals.Password = null;
            promptBuilder.SetTitle(GetString(Resource.String.logonServerManagerCaption));
            View view = LayoutInflater.Inflate(Resource.Layout.login, null);

            EditText hostEditText = view.FindViewById<EditText>(Resource.Id.edit_host);
            hostEditText.SetText(ConfigurationManager.HostAddress, TextView.BufferType.Normal);
            hostEditText.TextChanged += (sender, e) => { ConfigurationManager.HostAddress = hostEditText.Text; };

            EditText userEditText = view.FindViewById<EditText>(Resource.Id.edit_username);
            userEditText.SetText(Globals.UserName, TextView.BufferType.Normal);
            userEditText.TextChanged += (sender, e) => { Globals.UserName = userEditText.Text; };

            EditText pwEditText = view.FindViewById<EditText>(Resource.Id.edit_password);
            var password = Globals.Password.NormalString();

            pwEditText.SetText(password, TextView.BufferType.Normal);
            pwEditText.TextChanged += (sender, e) => { Globals.Password = pwEditText.Text.ConvertToSecureString(); };

            promptBuilder.SetView(view);

            promptBuilder.SetPositiveButton(GetString(Resource.String.labelOk), (o, e) =>
            {
                // on success dialog, set the new user name in to sp in xml              
                ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();
                editor.PutString("prefUserName", Globals.UserName);
                editor.Apply();

                {
                    Handle_DisplayProgress(this,
                        new ProgressMessageEventArgs
                        {
                            DisplayKind = MessageDisplayKind.Progress,
                            Progress = 1
                        });

                    LoadAdministration();
                }
            });

            promptBuilder.SetNegativeButton(GetString(Resource.String.labelNo), (o, e) =>
            {
                Globals.UserName = oldUserName;
                Globals.Password = null;
                _isConnecting = false;
            });

            promptBuilder.SetCancelable(false);
            promptBuilder.SetIcon(Resource.Drawable.blaisekey);
            //Let user explicitly enter a password (and let the password (field) get focus) if Sp. UserName was entered
            if (!String.IsNullOrEmpty(userEditText.Text))
            {
                pwEditText.RequestFocus();
            }
            promptBuilder.Create().Show();
        }

        // When there is local data, the confirmation adds a line with the finished-interview
        // count, using the singular word for exactly 1. A count of 3 gives the plural text, and a
        // null or 0 count adds nothing. Confirming removes the survey and reloads the list.
        private void CanRemoveSurveyDialog(SurveyInfo surveyInfo)
        {
            var builder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
            builder.SetTitle(GetString(Resource.String.deleteSurveyContext) + " " + surveyInfo.Name);
            string message = GetString(Resource.String.deleteSurveyConfirm);
            long? count = AdminLogic.GetLocalDataCount(surveyInfo);
            if (count != null && count > 0)
            {
                message = message + "\n" + String.Format(GetString(Resource.String.finishedInterviews), count,
                    (count == 1) ? GetString(Resource.String.interview) : GetString(Resource.String.intNterviews));                
            }
            builder.SetMessage(message);

            builder.SetPositiveButton(GetString(Resource.String.deleteButton), (o, e) => { RemoveSurveyLocal(surveyInfo, true); });
            builder.SetNegativeButton(GetString(Resource.String.labelNo), (o, e) => ActiveToast.Display(GetString(Resource.String.cancelDeleteSurveyTxtContext) + surveyInfo.Name + " " + GetString(Resource.String.cancelDeleteSurveyTxt) + ".", ToastLength.Short));

            builder.SetCancelable(false);
            builder.SetIcon(Resource.Drawable.ic_announcement_24dp);
            builder.Create().Show();
        }

        // The dialog appears only when the local data count is above zero; otherwise a toast says
        // the data cannot be deleted. Deletion success is reported through
        // Instance_OnDeleteCompleted, subscribed in OnCreate.
        private void CanDeleteSurveyDataDialog(SurveyInfo surveyInfo)
        {
            string message = String.Format(GetString(Resource.String.deleteSurveyDataConfirm), surveyInfo.Name);

            long? count = AdminLogic.GetLocalDataCount(surveyInfo);
            if (count != null && count > 0)
            {
                message = message + "\n" + String.Format(GetString(Resource.String.finishedInterviews), count);
                var builder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
                builder.SetTitle(GetString(Resource.String.deleteSurveyDataContext) + " " + surveyInfo.Name);
                builder.SetMessage(message);

                builder.SetPositiveButton(GetString(Resource.String.deleteSurveyDataConfirmOk), (o, e) =>
                {
                        AdminLogic.Instance.DeleteLocalData(surveyInfo);                                                              
                });

                builder.SetNegativeButton(GetString(Resource.String.labelNo),
                    (o, e) =>
                        ActiveToast.Display(GetString(Resource.String.cancelDeleteSurveyDataTxtContext) + surveyInfo.Name + " " + GetString(Resource.String.cancelDeleteSurveyTxt) + ".", ToastLength.Short));

                builder.SetCancelable(false);
                builder.SetIcon(Resource.Drawable.ic_announcement_24dp);
                builder.Create().Show();
            }
            else
            {
                ActiveToast.Display(GetString(Resource.String.cannotDeleteSurveyData), ToastLength.Short);
            }
        }

        void Instance_OnDeleteCompleted(object sender, EventArgs e)
        {
            ActiveToast.Display(GetString(Resource.String.successDeleteSurveyData), ToastLength.Short);
        }

        // Requires Wi-Fi, then opens DownLoadCasesDialog with an empty starting filter. This
        // activity implements the dialog's listener interface, and OnDownloadCasesDialogApplied
        // takes the applied filter.
        private void StartDownloadCasesDialog(SurveyInfo surveyInfo)
        {
            // download cases?
            if (!Network.IsWifiAvailable())
            {
                Toast.MakeText(this, GetString(Resource.String.suspendedNotOnWifi), ToastLength.Long).Show();
                return;
            }
            try
            {
                DownLoadCasesDialog.ShowDialog(this, string.Empty);
            }
            catch (Exception exc)
            {
                Toast.MakeText(this, exc.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// kopieert het te verwijderen datafile naar een backup-directory
        /// </summary>
        /// <param name="fileName">bronpad met filenaam</param>
        /// <param name="targetFolder">doelpad</param>
        private void BackupDataFile(string fileName, string targetFolder = null)
        {
            // Missing and empty files are skipped. Without a target folder, the copy goes to
            // DataBackup under the app root, which is created if needed.
            var fileInfo = new FileInfo(fileName);
            if (fileInfo.Exists)
            {
                if (fileInfo.Length > 0)
                {
                    try
                    {
                        DirectoryInfo backupFolderInfo;
                        if (String.IsNullOrEmpty(targetFolder))
                        {
                            backupFolderInfo = new DirectoryInfo(Path.Combine(ConfigurationManager.Instance.GetAppRootFolder(), "DataBackup"));
                        }
                        else
                        {
                            backupFolderInfo = new DirectoryInfo(targetFolder);
                        }
                        if (!backupFolderInfo.Exists)
                        {
                            backupFolderInfo.Create();
                        }

                        // The current tick count keeps names unique, so cases.db becomes
                        // cases_<ticks>.db. Any failure while copying is ignored.
                        string backupFilename = Path.GetFileNameWithoutExtension(fileName) + "_" + DateTime.Now.Ticks +
                                                fileInfo.Extension;

                        fileInfo.CopyTo(Path.Combine(backupFolderInfo.FullName, backupFilename));

                        ActiveToast.Display(string.Format("Made a backup of datafile {0} in folder {1}", backupFilename, backupFolderInfo.FullName), ToastLength.Long);
                    }
                    catch
                    {
                    }
                }
            }
        }

        // Shows a start toast, then asks AdminLogic to remove the survey. On success it optionally
        // reloads the list and hides every toolbar item. When removal returns false it shows the
        // cancel text, and an exception vibrates and shows its message.
        private void RemoveSurveyLocal(SurveyInfo survey, bool loadAdministration)
        {
            ActiveToast.Display(GetString(Resource.String.deleteSurveyTxt) + " " + survey.Name, ToastLength.Short);

            try
            {
                if (AdminLogic.Instance.RemoveLocalSurvey(survey))
                {
                    ActiveToast.Display(GetString(Resource.String.deleteSurveyTxtCompleted) + " " + survey.Name, ToastLength.Short);

                    if (loadAdministration)
                    {
                        LoadAdministration();
                    }
                    AdaptToolbar(AvailableSurveyActions.None,null);
                }
                else
                {
                    ActiveToast.Display(GetString(Resource.String.cancelDeleteSurveyTxtContext) + survey.Name + " " + GetString(Resource.String.cancelDeleteSurveyTxt) + ".", ToastLength.Short);
                }
            }
            catch (Exception exc)
            {
            
                Util.Vibrate(VibrationLength.Long);
                ActiveToast.Display(exc.Message, ToastLength.Short);
            }
        }

        private void ClearSurveyAdapter()
        {
            _listView.Adapter = null;
        }

        // Ends any action mode first, then returns at once if a fill is already running. The
        // selection survives the swap: the list's selected row, or else _selectedSurveyInContext,
        // is looked up again in the new adapter. A null or empty array clears the adapter, and the
        // progress bar is hidden at the end.
        private void FillSurveyAdapter(SurveyInfo[] surveys)
        {
            CancelCAB();

            if (isFillingSurveys)
            {
                return;
            }
            isFillingSurveys = true;
            SurveyInfo selectedSurvey = null;

            if (_listView.SelectedItemPosition >= 0)
            {
                selectedSurvey = (_listView.Adapter as SurveyListAdapter).Values[_listView.SelectedItemPosition];
            }
            if (selectedSurvey == null)
            {
                selectedSurvey = _selectedSurveyInContext;
            }
            if ((surveys != null) && (surveys.Length > 0))
            {
                _listView.Adapter = new SurveyListAdapter(this, surveys);
                
                SelectSurveyInListView(selectedSurvey);
            }
            else
            {
                _listView.Adapter = null;
            }
            isFillingSurveys = false;
            _progressBar.Visibility = ViewStates.Gone;
        }



        // Matches by Id and Name rather than by reference, so a survey object from an earlier list
        // still finds its row in a rebuilt one. No match leaves the selection alone, and
        // exceptions are ignored.
        private void SelectSurveyInListView(SurveyInfo survey)
        {
            if (survey == null) return;
            try
            {
                var adapter = _listView.Adapter as SurveyListAdapter;
                for (int i = 0; i < adapter.Values.Length; i++)
                {
                    var s = adapter.Values[i];
                    if ((s.Id == survey.Id) && (s.Name == survey.Name))
                    {
                        _listView.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        #region DisplayEvents

        // Joins the message, the exception message and the inner exception message on separate
        // lines. For example, Upload failed with exception Timeout and inner Closed gives three
        // lines. With no message but an exception, the text starts with a line break.
        private string CreateProgressMessage(ProgressMessageEventArgs e)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(e.Message))
            {
                sb.Append(e.Message);
            }
            if (e.Exception != null)
            {
                sb.AppendLine();
                sb.Append(e.Exception.Message);
                if (e.Exception.InnerException != null)
                {
                    sb.AppendLine();
                    sb.Append(e.Exception.InnerException.Message);
                }
            }
            return sb.ToString();
        }

        // Posts to the UI thread, so AdminLogic, install tasks and pool threads may call it.
        // Nothing is shown unless there is a message or the kind is Progress, so a Dialog carrying
        // only an exception shows nothing.
        private void Handle_DisplayProgress(object sender, ProgressMessageEventArgs e)
        {
            RunOnUiThread(() =>
            {
                string message = CreateProgressMessage(e);

                if (!string.IsNullOrEmpty(e.Message) || e.DisplayKind == MessageDisplayKind.Progress)
                {
                    MessageDisplayKind displayKind = e.DisplayKind;
                    switch (displayKind)
                    {
                        case MessageDisplayKind.Dialog:

                            // Dialogs prefer Globals.Context so they appear over the current
                            // survey screen. Without it, the sender is used when it is an
                            // Activity, and this activity otherwise.
                            Context v = Globals.Context;
                            if (v==null)
                            {
                                if (!(sender is Activity))
                                {
                                    v = this;
                                }
                                else
                                {
                                    v= (sender as Activity);
                                }
                            }

                            // The dialog cannot be cancelled; its single OK button only closes it.
                            var builder = new AlertDialog.Builder(v, Resource.Style.MyAlertDialogStyle);
                            builder.SetTitle("Info");
                            builder.SetMessage(message);
                            builder.SetCancelable(false);
                            builder.SetPositiveButton("OK", (o, eventArgs) => {  });
                            builder.Show();
                            break;                      

                        case MessageDisplayKind.Long:
                            ActiveToast.Display(message, ToastLength.Long);
                            break;

                        case MessageDisplayKind.Short:
                            ActiveToast.Display(message, ToastLength.Short);
                            break;
                        case MessageDisplayKind.Progress:
                            // A null progress changes nothing. Below 100 the bar is shown and set,
                            // and at 100 or more it is hidden: 1 shows an almost empty bar, 100
                            // hides it.
                            if (e.Progress != null)
                            {
                                if (e.Progress < 100)
                                {
                                    if (_progressBar.Visibility != ViewStates.Visible)
                                    {
                                        _progressBar.Visibility = ViewStates.Visible;
                                    }
                                    _progressBar.Progress = e.Progress.Value;
                                }
                                else
                                {
                                    _progressBar.Visibility = ViewStates.Gone;
                                }
                                _progressBar.Invalidate();
                            }
                            break;
                    }
                }
            });
        }

        #endregion

        #region event-handling

        // AndroidEnvironment.UnhandledExceptionRaiser is static, so the handler added in OnStart
        // is removed in OnStop. That keeps a stopped activity from receiving unhandled exceptions.
        private void LinkToEvents()
        {
            AndroidEnvironment.UnhandledExceptionRaiser += Handle_UnhandledExceptionRaiser;
        }

        private void UnLinkEvents()
        {
            AndroidEnvironment.UnhandledExceptionRaiser -= Handle_UnhandledExceptionRaiser;
        }

        #endregion

        #region Menu events

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu, menu);
            return true;
        }

        // Does nothing while a connection is in progress. Otherwise it clears AdminLogic, ends any
        // action mode and reloads.
        private void ExecuteRefresh()
        {
            if (!_isConnecting)
            {

                AdminLogic.Instance.Clear();
                CancelCAB();

                LoadAdministration();
            }

        }


        // Settings open for a result so OnActivityResult can reread them, and refresh is refused
        // with a toast while connecting. Every item, known or not, is reported as handled.
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            switch (id)
            {
                case Resource.Id.menu_settings:
                    Intent intent = new Intent(this, typeof (UserSettingsActivity));
                    StartActivityForResult(intent, Constants.MENU_OPTIONS_RESULT);
                    break;
                case Resource.Id.menu_refresh:
                    if (_isConnecting)
                    {
                        Toast.MakeText(this, GetString(Resource.String.allreadyRefreshing), ToastLength.Short).Show();
                    }
                    else
                    {
                        ExecuteRefresh();
                    }
                    break;
            }

            return true;
        }

        #endregion

        // Settings are reread whatever the result code, but the list is not reloaded here.
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case Constants.MENU_OPTIONS_RESULT:
                    Globals.ReadSettings(this);
                    break;
                case Constants.MENU_ADMINISTRATION_RESULT:
                    break;

                default:
                    base.OnActivityResult(requestCode, resultCode, data);
                    break;
            }
        }

        // Handles the support-library action mode, and each handled command finishes the mode.
        // Download and Browse have no case here, so those items return false and leave the mode
        // open.
        public bool OnActionItemClicked(global::Android.Support.V7.View.ActionMode mode, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_StartSurvey:
                    StartSurvey(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_InstallSurvey:
                    var install = new InstallSurveyTask(this, _selectedSurveyInContext);
                    install.OnDisplayProgressMessage += Handle_DisplayProgress;
                    install.ExecuteWithCheck();
                    break;
                case Resource.Id.menu_UploadSurvey:
                    UploadSurveyData(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_RemoveSurvey:
                    CanRemoveSurveyDialog(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_DeleteSurveyData:
                    CanDeleteSurveyDataDialog(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_SurveyDetails:
                    StartActivity(SurveyDetails.CreateIntent(this, _selectedSurveyInContext));
                    break;
                default:
                    return false;
            }
            mode.Finish();

            return true;
        }

        // Returns true even without a selection, so the mode opens with an empty menu. Items are
        // removed as in OnCreateContextMenu, except that Download is also kept while local data
        // exists and Browse is never removed.
        public bool OnCreateActionMode(global::Android.Support.V7.View.ActionMode mode, IMenu menu)
        {
            if (_selectedSurveyInContext != null)
            {
                var inflater = MenuInflater;
                inflater.Inflate(Resource.Menu.context_menu, menu);
                bool hLocalData = AdminLogic.GetLocalDataCount(_selectedSurveyInContext) > 0;

                var availbeSurveyActions = _selectedSurveyInContext.GetAvailableSurveyActions(true, true);
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Install))
                {
                    menu.RemoveItem(Resource.Id.menu_InstallSurvey);
                }
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Start))
                {
                    menu.RemoveItem(Resource.Id.menu_StartSurvey);
                }

                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.UploadData) && !hLocalData)
                {
                    menu.RemoveItem(Resource.Id.menu_UploadSurvey);
                }

                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.DownloadCases) && !hLocalData)
                {
                    menu.RemoveItem(Resource.Id.menu_DownloadData);
                }
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.DeleteData) && !hLocalData)
                {
                    menu.RemoveItem(Resource.Id.menu_DeleteSurveyData);
                }
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Remove))
                {
                    menu.RemoveItem(Resource.Id.menu_RemoveSurvey);
                }
            }
            return true;
        }

        #region Android Actionmode


        protected override void OnPostCreate(Bundle savedInstanceState)

        {
            base.OnPostCreate(savedInstanceState);
        }

        // Nothing is cleared here; _actionMode is reset only by CancelCAB.
        public void OnDestroyActionMode(ActionMode mode)
        {
        }

        // Returning false tells Android the menu was not changed before it is shown.
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        #endregion

        #region Download Cases
        // Requires Wi-Fi. The download runs synchronously, and its case count and affected-record
        // count fill the result toast. Errors end in a long toast.
        private void DownloadCases(SurveyInfo survey, string recordFilter, bool overwriteExistingData)
        {
            if (!Network.IsWifiAvailable())
            {
                Toast.MakeText(this, GetString(Resource.String.downloadNotPossibleOffline), ToastLength.Long).Show();
                return;
            }

            ActiveToast.Display(String.Format(GetString(Resource.String.downloadProgress) + " ...", survey.Name), ToastLength.Short);
            try
            {
                int recordsAffected = 0;
                int count = AdminLogic.Instance.DownloadCases(survey, recordFilter, overwriteExistingData, out recordsAffected);
                ActiveToast.Display(GetString(Resource.String.downloadResult), ToastLength.Short, count, recordsAffected);
            }
            catch (Exception exc)
            {
                Toast.MakeText(this, exc.Message, ToastLength.Long).Show();
            }
        }
        #endregion

        // Persists both credentials through Globals, then reloads the administration.
        public void OnLoginDialogApplied(string userName, global::System.Security.SecureString password)
        {
            Globals.WriteUserName(this,userName);
            Globals.WritePassword(this,password);

            LoadAdministration();
        }

        // An empty filter is ignored. Otherwise cases are downloaded for the selected survey
        // without overwriting existing data.
        public void OnDownloadCasesDialogApplied(string recordFilter)
        {
            if (!string.IsNullOrEmpty(recordFilter))
            {
                DownloadCases(_selectedSurveyInContext, recordFilter, false);
            }
        }

        // Callbacks for the framework action mode that StartCAB opens with StartActionMode(this).
        // It mirrors the survey toolbar: reinstall is offered when a local data count exists, each
        // handled command finishes the mode, and unknown items return false.
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_StartSurvey:
                    StartSurvey(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_InstallSurvey:
                    if (AdminLogic.GetLocalDataCount(_selectedSurveyInContext) != null)
                    {
                        CanInstallSurveyDialog(_selectedSurveyInContext);
                    }
                    else
                    {
                        var install = new InstallSurveyTask(this, _selectedSurveyInContext);
                        install.OnDisplayProgressMessage += Handle_DisplayProgress;
                        install.ExecuteWithCheck();
                    }
                    break;                
                case Resource.Id.menu_UploadSurvey:
                    UploadSurveyData(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_DownloadData:
                    ShowDownloadCasesDialog();
                    break;
                case Resource.Id.menu_RemoveSurvey:
                    CanRemoveSurveyDialog(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_DeleteSurveyData:
                    CanDeleteSurveyDataDialog(_selectedSurveyInContext);
                    break;
                case Resource.Id.menu_SurveyDetails:
                    StartActivity(SurveyDetails.CreateIntent(this, _selectedSurveyInContext));
                    break;
                case Resource.Id.menu_browse_instrument:
                    StartActivity(BrowserActivity.CreateIntent(this, _selectedSurveyInContext));
                    break;
                default:
                    return false;
            }
            mode.Finish();

            return true;
        }

        // Filters the menu like the support-library version above. It returns true even with no
        // selection, keeps Download while local data exists, and never removes Browse.
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            if (_selectedSurveyInContext != null)
            {
                var inflater = MenuInflater;
                inflater.Inflate(Resource.Menu.context_menu, menu);
                bool hLocalData = AdminLogic.GetLocalDataCount(_selectedSurveyInContext) > 0;
              
                var availbeSurveyActions = _selectedSurveyInContext.GetAvailableSurveyActions(true, true);
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Install))
                {
                    menu.RemoveItem(Resource.Id.menu_InstallSurvey);
                }
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Start))
                {
                    menu.RemoveItem(Resource.Id.menu_StartSurvey);
                }

                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.UploadData) && !hLocalData)
                {
                    menu.RemoveItem(Resource.Id.menu_UploadSurvey);
                }

                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.DownloadCases) && !hLocalData)
                {
                    menu.RemoveItem(Resource.Id.menu_DownloadData);
                }
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.DeleteData) && !hLocalData)
                {
                    menu.RemoveItem(Resource.Id.menu_DeleteSurveyData);
                }
                if (!availbeSurveyActions.HasFlag(AvailableSurveyActions.Remove))
                {
                    menu.RemoveItem(Resource.Id.menu_RemoveSurvey);
                }
            }
            return true;
        }
    }
}
