/*
 * Hosts one survey interview on Android, putting the pages that the shared
 * `Globals.DepControllerAndroid` controller builds into a container view. OnCreate reads the
 * instrument id and name from the intent and subscribes to controller events. OnPostCreate then
 * either redisplays the current page of a survey already running or starts a new interview on the
 * thread pool. Each time the controller finishes processing a page, its root control is moved onto
 * the UI thread and replaces the container's contents. Login prompts, the back-key quit
 * confirmation, speech recognition, text-to-speech and picker dialogs are handled here too, always
 * through `Globals`, which this activity shares with the controller.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Speech;
using Android.Speech.Tts;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.InstrumentDefinition.XmlSerializers;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.AndroidConversion;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Threading;
using Convert = System.Convert;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    /// The activity declares orientation and screen-size changes as handled itself, so rotating the
    /// device does not recreate it. OnConfigurationChanged runs instead and keeps the live
    /// controller and host container.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation |
        Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SurveyActivity : Android.App.Activity, TextToSpeech.IOnInitListener
    {
        /// <summary>
        /// Request codes passed to StartActivityForResult and matched again in OnActivityResult.
        /// 150 selects the speech-recognition result and 151 the text-to-speech data check.
        /// </summary>
        private const int VOICE = 150;
        private const int TTS_DATA_CHECK = 151;
        /// <summary>
        /// Legacy managed-dialog ids that OnPrepareDialog switches on to refresh a dialog before it
        /// is shown.
        /// </summary>
        private const int EditDateDialogID = 1001;
        private const int EditClassificationDialogID = 1003;
        private const int LookupDialogID = 1004;

        internal Guid SurveyID { get; set; }

        internal string SurveyName { get; set; }

        /// <summary>
        /// Runtime parameters read from the launching intent. StartSurvey replaces them with an
        /// empty dictionary if they are null.
        /// </summary>
        internal RuntimeParameterDictionary Parameters;

        private GestureDetector _gestureDetector;
        private Toast _toastForBackKey;
        private ViewGroup _hostContainer;
        /// <summary>
        /// Set by the first login attempt and never cleared here, so every later login-required
        /// event goes straight to the login dialog.
        /// </summary>
        private bool triedToLogin = false;
        private bool _useTextToSpeech = false;
        /// <summary>
        /// Static, so it is shared by every instance of the activity. OnPrepareDialog records the
        /// dialog being prepared, and OnResume cancels it.
        /// </summary>
        private static Android.App.Dialog _current_dialog = null;
        /// <summary>
        /// Starts at the enum's default value, so the first orientation reported to
        /// OnConfigurationChanged always counts as a change.
        /// </summary>
        private Android.Content.Res.Orientation _lastOrientation;

        private ProgressBar _progressBar;

        public ActiveToast ActiveToast;

        /// <summary>
        /// An empty InstrumentId shows an error and returns before any layout is set or any event
        /// is subscribed. Otherwise a loading layout is shown until OnPostCreate replaces it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.ActiveToast = new ActiveToast();

            Helper.Context = this;

            RequestWindowFeature(WindowFeatures.NoTitle);

            var id = Intent.GetStringExtra("InstrumentId");
            var name = Intent.GetStringExtra("InstrumentName");

            //apply our parameteres if any
            Parameters = new RuntimeParameterDictionary(Intent);

            if (string.IsNullOrEmpty(id))
            {
                ErrorActivity.ShowErrorMessage(GetString(Resource.String.Err_NoInstrumentID),null, this);
                return;
            }

            SetContentView(Resource.Layout.SurveyActivity);

            var txtLoading = FindViewById(Resource.Id.txtLoading) as TextView;
            if (txtLoading != null)
                txtLoading.Text = string.Format(GetString(Resource.String.pleaseWaitLoadingSurvey), name);

            // The Guid constructor throws FormatException if the extra is not a valid GUID string.
            SurveyID = new Guid(id);
            SurveyName = name;

            Globals.Context = this;

            Window.SetSoftInputMode(SoftInput.AdjustPan);

            // These three handlers are removed again in OnDestroy, so each created activity adds
            // and removes exactly one of each.
            if (Globals.DepControllerAndroid != null)
            {
                Globals.DepControllerAndroid.OnError += Instance_OnError;
                Globals.DepControllerAndroid.OnDisplayMessage += DepControllerAndroid_OnDisplayMessage;
                Globals.DepControllerAndroid.OnLoginRequired += DepControllerAndroid_OnLoginRequired;
            }
        }

        /// <summary>
        /// The first login-required event retries silently with the stored credentials. Any later
        /// event, or an exception from that retry, opens the login dialog instead. The dialog is
        /// posted with RunOnUiThread because the event may arrive on a worker thread.
        /// </summary>
        private void DepControllerAndroid_OnLoginRequired(object sender, EventArgs e)
        {
            try
            {
                if (!triedToLogin)
                {
                    triedToLogin = true;
                    Globals.DepControllerAndroid.Login(Globals.UserName, Globals.Password.NormalString());
                }
                else
                {
                    RunOnUiThread(new System.Action(() =>
                    {
                        ShowLoginDialog();
                    }));
                }
            }
            catch
            {
                RunOnUiThread(new System.Action(() =>
                {
                    ShowLoginDialog();
                }));
            }
        }

        /// <summary>
        /// Every keystroke writes straight into Globals.UserName and Globals.Password, so the old
        /// values are captured first and restored if the user cancels. OK logs in with whatever is
        /// in Globals at that moment. Cancel quits the controller and finishes the activity.
        /// </summary>
        private void ShowLoginDialog()
        {
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this, Resource.Style.Dialog);

            string oldUserName = Globals.UserName;
            SecureString oldPassword = Globals.Password;

            alert.SetTitle(GetString(Resource.String.DLoginTitle));

            View view = LayoutInflater.Inflate(Resource.Layout.loginform, null);
            EditText userEditText = view.FindViewById<EditText>(Resource.Id.txtUsername);
            userEditText.SetText(Globals.UserName, TextView.BufferType.Normal);
            userEditText.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                Globals.UserName = userEditText.Text;
            };

            EditText pwEditText = view.FindViewById<EditText>(Resource.Id.txtPassword);
            var s = Globals.Password.NormalString();
            pwEditText.SetText(s, TextView.BufferType.Normal);
            pwEditText.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                Globals.Password = pwEditText.Text.ConvertToSecureString();
            };

            alert.SetView(view);

            alert.SetPositiveButton(GetString(Resource.String.ok), (o, e) =>
            {
                triedToLogin = true;
                Globals.DepControllerAndroid.Login(Globals.UserName, Globals.Password.NormalString());
            });

            alert.SetNegativeButton(GetString(Resource.String.cancel), (o, e) =>
            {
                Globals.UserName = oldUserName;
                Globals.Password = oldPassword;
                Globals.DepControllerAndroid.Quit();
                Finish();
            });

            // With cancelling disabled, back or an outside tap cannot dismiss the dialog, so the
            // user must choose OK or Cancel.
            alert.SetCancelable(false);
            alert.SetIcon(Resource.Drawable.icon);

            // If a user name is already filled in, focus moves to the password field so only the
            // password needs typing.
            if (!string.IsNullOrEmpty(userEditText.Text))
            {
                pwEditText.RequestFocus();
            }

            var dialog = alert.Show();
        }

        private void SetCulture(CultureInfo cultureInfo)
        {
            Java.Util.Locale.Default = Resources.Configuration.Locale;
        }

        private static bool IsLolliPop()
        {
            return Build.VERSION.SdkInt == BuildVersionCodes.Lollipop || Build.VERSION.SdkInt == BuildVersionCodes.LollipopMr1;
        }

        /// <summary>
        /// True only on API 21 or 22 when the default locale's language is not English, compared
        /// case-insensitively.
        /// </summary>
        private static bool IsBrokenPicker()
        {
            return IsLolliPop() && string.Compare(Java.Util.Locale.Default.Language.ToString(), Java.Util.Locale.English.ToString(), true) != 0;
        }

        private void DepControllerAndroid_OnDisplayMessage(object sender, DisplayMessageEventArgs e)
        {
            RunOnUiThread(() =>
            {
                ActiveToast.Display(e.Message, ToastLength.Short);
            });
        }

        /// <summary>
        /// Uses a BackgroundWorker to build the two page-definition XML serializers on a pool
        /// thread. RunWorkerAsync returns at once, so StartSurvey does not wait for this warm-up.
        /// </summary>
        private void InitXmlSerializers()
        {
            System.ComponentModel.BackgroundWorker bgWorker = new System.ComponentModel.BackgroundWorker();
            bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(Worker_DoWork);
            bgWorker.RunWorkerAsync();
        }

        void Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Do time consuming stuff here
            PageDefinitionSerializer.GetXmlSerializer();
            CustomPageDefinitionSerializer.GetXmlSerializer();
        }

        /// <summary>
        /// If no controller exists, the activity finishes at once. Otherwise the host container is
        /// built only once, handed to the controller and set as the content view with the busy
        /// indicator shown. OnPostCreate already runs on the UI thread, so the RunOnUiThread block
        /// runs right away, before the branches below.
        /// </summary>
        protected override void OnPostCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            if (Globals.DepControllerAndroid == null)
            {
                Finish();
                return;
            }

            Globals.Context = this;

            Globals.FillMetrics(this);

            RunOnUiThread(() =>
            {
                if (_hostContainer == null && Globals.DepControllerAndroid != null)
                {
                    _hostContainer = new RelativeLayout(this);
                    _hostContainer.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                        ViewGroup.LayoutParams.MatchParent);
                    
                    Globals.DepControllerAndroid.HostContainer = _hostContainer;
                }
                ShowActivityIndicator();
                SetContentView(_hostContainer);
            });
            
            // A survey that is already active is not restarted. The completion handler is removed
            // and re-added, so it is attached exactly once, and the current page is requested
            // again.
            if (Globals.DepControllerAndroid != null && Globals.DepControllerAndroid.IsActiveSurvey)
            {
                Globals.DepControllerAndroid.OnControlProcessingCompleted -= DepControllerAndroid_OnControlProcessingCompleted;
                Globals.DepControllerAndroid.OnControlProcessingCompleted += DepControllerAndroid_OnControlProcessingCompleted;
                Globals.DepControllerAndroid.ExecuteAction(new PritaNor.Blaise.Layout.Actions.CurrentPageAction());
                return;
            }

            // Starting the interview can be slow, so it runs on a pool thread. Any exception hides
            // the indicator and opens the error activity on the UI thread.
            ThreadPool.QueueUserWorkItem((e) =>
            {
                try
                {
                    if (Globals.DepControllerAndroid != null)
                    {
                        // The serializer warm-up is skipped when the survey runs in API mode.
                        if (Globals.DepControllerAndroid.ActiveSurveyInfo.RunMode != RunMode.API)
                        {
                            InitXmlSerializers();
                        }
                        StartSurvey(SurveyID, Globals.DepControllerAndroid.ActiveSurveyInfo.Name);
                    }
                }
                catch (Exception ex)
                {
                    HideActivityIndicator();
                    RunOnUiThread(() =>
                    {
                        ErrorActivity.ShowErrorMessage(new ErrorEventsArgs(ex), this);
                    });
                }
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Cancels the dialog recorded in OnPrepareDialog when the activity becomes active
            // again.
            if (_current_dialog != null)
            {
                _current_dialog.Cancel();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
        }

        /// <summary>
        /// Display metrics are refreshed on every orientation or size change. The controller is
        /// told the new size in dp only when the orientation really changed. If no controller
        /// exists, the activity is finished instead.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            Globals.FillMetrics(this);

            if (newConfig.Orientation != _lastOrientation)
            {
                _lastOrientation = newConfig.Orientation;
                if (Globals.DepControllerAndroid != null)
                {
                    Globals.DepControllerAndroid.ScreenSizeChanged(newConfig.ScreenWidthDp, newConfig.ScreenHeightDp,
                        true);
                }
                else
                {
                    Util.FinishActivity(this);
                }
            }
        }

        public void CloseSoftKeyboard()
        {
            if (CurrentFocus != null)
            {
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            }
        }

        void _gestureDetector_DoubleTap(object sender, GestureDetector.DoubleTapEventArgs e)
        {
            e.Handled = true;// disables double tap on the EditText
        }

        private void StartSpeechActivity()
        {
            if (!Globals.UseSpeech2Text)
            {
                return;
            }
            // Recognition starts only when the controller's active control is the focused EditText
            // and that control is enabled. This ensures the result is written back into the field
            // the user is editing.
            if (Globals.DepControllerAndroid.ActiveControl is EditText && this.CurrentFocus == (EditText)Globals.DepControllerAndroid.ActiveControl && ((EditText)this.CurrentFocus).Enabled)
            {
                Globals.DepControllerAndroid.ActiveControl = this.CurrentFocus;
                Intent voiceIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
                // The survey's active culture is passed as the recognizer's language extra.
                voiceIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
                voiceIntent.PutExtra(RecognizerIntent.ExtraLanguage, Globals.DepControllerAndroid.RenderState.LayoutModelState.ActiveCultureId);
                // With no recognizer installed, speech input is switched off globally, so later
                // calls return at the first check. Any other failure only shows a message and
                // leaves speech input on.
                try { StartActivityForResult(voiceIntent, VOICE); }
                catch (ActivityNotFoundException)
                {
                    ActiveToast.Display(GetString(Resource.String.VoiceRecognitionIntentIsNotInstalled), ToastLength.Short);
                    Globals.UseSpeech2Text = false;
                }
                catch
                {
                    ActiveToast.Display(GetString(Resource.String.VoiceRecognitionLanguageIsNotInstalled), ToastLength.Short);
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case VOICE:
                    // Populate the wordsList with the String values the recognition engine thought it heard
                    if (resultCode == Result.Ok && data != null)
                    {
                        // Only the first entry of the recognizer's match list is used, and it
                        // replaces the active EditText's whole text.
                        var matches = data.Extras.GetStringArrayList(RecognizerIntent.ExtraResults);

                        if ((Globals.DepControllerAndroid.ActiveControl is EditText) && matches != null && matches.Count > 0)
                        {
                            EditText control = Globals.DepControllerAndroid.ActiveControl as EditText;
                            control.Text = matches[0];
                        }
                    }
                    break;
                case TTS_DATA_CHECK:
                    // A failed check opens the system installer for the survey's languages. A
                    // successful one creates the engine with this activity as listener, and OnInit
                    // finishes the setup.
                    if (resultCode != Result.Ok)
                    {
                        var intent = new Intent();
                        intent.SetAction(TextToSpeech.Engine.ActionInstallTtsData);
                        var langs = GetSurveyLanguages();
                        intent.PutStringArrayListExtra("checkVoiceDataFor", langs);
                        StartActivity(intent);
                    }
                    else
                    {
                        MyTextToSpeech = new TextToSpeech(this, this);
                    }
                    break;
            }
        }

        /// <summary>
        /// Collects the distinct, non-empty mapped languages of the survey and then adds the
        /// device's default language if it is missing. Example: mapped "en", "nl", "en" with
        /// default "de" gives ["en", "nl", "de"].
        /// </summary>
        private List<string> GetSurveyLanguages()
        {
            var languages = new List<string>();
            var state = Globals.DepControllerAndroid.RenderState;
            if (state != null && state.LayoutModelState != null && state.LayoutModelState.LanguageInfo != null)
            {
                foreach (var language in state.LayoutModelState.LanguageInfo)
                {
                    if (!string.IsNullOrEmpty(language.MappedLanguage) && !languages.Contains(language.MappedLanguage))
                    {
                        languages.Add(language.MappedLanguage);
                    }
                }
            }

            if (!languages.Contains(Java.Util.Locale.Default.Language))
            {
                languages.Add(Java.Util.Locale.Default.Language);
            }
            return languages;
        }

        /// <summary>
        /// Globals.Context is cleared and every controller handler is removed, so a destroyed
        /// activity no longer receives events or serves as the global context.
        /// </summary>
        protected override void OnDestroy()
        {
            Globals.Context = null;

            if (Globals.DepControllerAndroid != null)
            {
                Globals.DepControllerAndroid.OnControlProcessingCompleted -= DepControllerAndroid_OnControlProcessingCompleted;
                Globals.DepControllerAndroid.OnError -= Instance_OnError;
                Globals.DepControllerAndroid.OnDisplayMessage -= DepControllerAndroid_OnDisplayMessage;
                Globals.DepControllerAndroid.OnLoginRequired -= DepControllerAndroid_OnLoginRequired;
            }

            ActiveToast.Cancel();

            if (_toastForBackKey != null)
            {
                _toastForBackKey.Cancel();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// On the survey, root or not-yet-started page, back asks whether to quit the survey
        /// instead of doing the default back action. Globals.BackPressed is set in both cases.
        /// </summary>
        public override void OnBackPressed()
        {
            
            Boolean isOnRootPageActionMenu = false;

            if(Globals.DepControllerAndroid != null && Globals.DepControllerAndroid.RenderState != null)
            {
                if(Globals.DepControllerAndroid.RenderState.LayoutModelState.ActivePageKind == PageKind.Survey || Globals.DepControllerAndroid.RenderState.LayoutModelState.ActivePageKind == PageKind.Root || Globals.DepControllerAndroid.RenderState.LayoutModelState.ActivePageKind == PageKind.NotStartedYet)
                    isOnRootPageActionMenu = true;
            }

            Globals.BackPressed = true;

            if (_toastForBackKey != null)
            {
                _toastForBackKey.Cancel();
            }

            if (isOnRootPageActionMenu)
            {
                ShowQuitSurveyDialog();
                return;
            }

            base.OnBackPressed();
        }

        private void ShowQuitSurveyDialog()
        {
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this, Resource.Style.Dialog);

            alert.SetTitle(GetString(Resource.String.QuitSurveyTitle));
            string dialogMessage = GetString(Resource.String.ConfirmQuitSurvey);
            alert.SetMessage(dialogMessage);

            // Interrupts the session, runs the default back behaviour and finishes the activity
            // with ExitApplication as the pending action. The toast uses the application context
            // because this activity is finishing.
            alert.SetPositiveButton(GetString(Resource.String.ok), (o, e) =>
                {
                    //terminate start
                    Globals.DepControllerAndroid.InterruptSession();
                    HideActivityIndicator();
                    base.OnBackPressed();

                    Toast.MakeText(this.ApplicationContext, Resource.String.ExecutingAction, ToastLength.Short).Show();

                    HideActivityIndicator();
                    Globals.ActionType = InvokeActionType.ExitApplication;
                    Util.FinishActivity(this);
                    if (Globals.DepControllerAndroid != null)
                    {
                        Globals.DepControllerAndroid.OnControlProcessingCompleted -= DepControllerAndroid_OnControlProcessingCompleted;
                        Globals.DepControllerAndroid.OnError -= Instance_OnError;
                    }
                    //terminate end
                });

            // Cancel does nothing except close the dialog, so the survey stays open.
            alert.SetNegativeButton(GetString(Resource.String.cancel), (o, e) =>
            {
            });

            alert.SetCancelable(false);

            var dialog = alert.Show();

        }

        /// <summary>
        /// Runs on the UI thread of the activity in Globals.Context and creates the spinner lazily
        /// at 40 dp. Example: density 2.0 gives 80 by 80 pixels. Its layout parameters depend on
        /// whether the host is a RelativeLayout or a ScrollView. Calling it again while the spinner
        /// exists only makes it visible.
        /// </summary>
        internal void ShowActivityIndicator()
        {
            (Globals.Context as SurveyActivity).RunOnUiThread(() =>
            {
                if (_progressBar == null)
                {
                    _progressBar = new ProgressBar(this);
                    _progressBar.IndeterminateDrawable.SetColorFilter(Android.Graphics.Color.DarkGray, Android.Graphics.PorterDuff.Mode.Multiply);

                    var progressSize = Convert.ToInt32(40 * Globals.DisplayMetrics.Density);

                    if (_hostContainer is RelativeLayout)
                    {
                        RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(progressSize, progressSize);
                        lp.AddRule(LayoutRules.CenterInParent);
                        _progressBar.LayoutParameters = lp;
                    }
                    else if (_hostContainer is ScrollView)
                    {
                        FrameLayout.LayoutParams lp = new FrameLayout.LayoutParams(progressSize, progressSize);
                        lp.Gravity = GravityFlags.Center;
                        _progressBar.LayoutParameters = lp;
                    }

                    if (_hostContainer != null)
                    {
                        _hostContainer.AddView(_progressBar);
                    }
                }

                if (_hostContainer != null && _progressBar != null)
                {
                    if (_progressBar.Visibility != ViewStates.Visible)
                    {
                        _progressBar.Visibility = ViewStates.Visible;
                    }
                }
            });
        }

        /// <summary>
        /// Removes the spinner from the host and drops the reference, so the next
        /// ShowActivityIndicator builds a new one. Nothing happens unless Globals.Context is a
        /// SurveyActivity.
        /// </summary>
        internal void HideActivityIndicator()
        {
            if (Globals.Context is SurveyActivity)
            {
                (Globals.Context as SurveyActivity).RunOnUiThread(() =>
                {
                    if (_progressBar != null)
                    {
                        _progressBar.Visibility = ViewStates.Gone;

                        if (_hostContainer != null)
                        {
                            _hostContainer.RemoveView(_progressBar);
                        }

                        _progressBar = null;
                    }
                });
            }
        }

        /// <summary>
        /// Fills the date picker from the active date text box before it is shown. The stored date
        /// is used when the answer status is Response, and today's date otherwise. The month is
        /// shifted because DatePickerDialog counts months from zero: March (3) becomes 2.
        /// </summary>
        protected override void OnPrepareDialog(int id, Android.App.Dialog dialog)
        {
            _current_dialog = dialog;
            switch (id)
            {
                case EditDateDialogID:
                    {
                        var editDateTextBox = Globals.DepControllerAndroid.ActiveControl as BlaiseDateTextBox;
                        DateTime date = DateTime.Now;
                        if (((BlaiseTextBox)editDateTextBox).Field.DataValue.AnswerStatus == AnswerStatus.Response)
                        {
                            date = ((DateValue)((BlaiseTextBox)editDateTextBox).Field.DataValue).Value;
                        }

                        (dialog as Android.App.DatePickerDialog).UpdateDate(date.Year, Math.Max(0, date.Month - 1), date.Day);
                    }
                    break;
                case EditClassificationDialogID:
                    break;
                // The lookup dialog is refreshed from the controller's current active control each
                // time it is shown.
                case LookupDialogID:
                    (dialog as LookupDialog).UpdateOnPrepare(Globals.DepControllerAndroid.ActiveControl);
                    break;
                default:
                    base.OnPrepareDialog(id, dialog);
                    break;
            }
        }

        /// <summary>
        /// Logs the error text, then shows the error activity on the UI thread because controller
        /// errors may be raised on other threads.
        /// </summary>
        void Instance_OnError(object sender, ErrorEventsArgs e)
        {
            Log.Debug("BlaiseDep->ERROR", ErrorActivity.GetErrorMessage(e));
            RunOnUiThread(() =>
            {
                ErrorActivity.ShowErrorMessage(e, this);
            });
        }

        /// <summary>
        /// Passes the current culture's two-letter code to the controller, for example "nl" for
        /// nl-NL. The completion handler is removed before Clear and added again after it, so
        /// exactly one subscription remains. The host container is assigned before StartInterview
        /// so the first page has a place to render.
        /// </summary>
        private void StartSurvey(Guid id, String name)
        {
            string activeCulture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            if (Parameters == null)
            {
                Parameters = new RuntimeParameterDictionary();
            }

            Globals.DepControllerAndroid.OnControlProcessingCompleted -= DepControllerAndroid_OnControlProcessingCompleted;
            Globals.DepControllerAndroid.Clear();
            Globals.DepControllerAndroid.OnControlProcessingCompleted += DepControllerAndroid_OnControlProcessingCompleted;

            Globals.DepControllerAndroid.HostContainer = _hostContainer;
            Globals.DepControllerAndroid.StartInterview(id, Parameters, activeCulture, 0, 0, name, '=');
        }

        /// <summary>
        /// Fetches the controller's root view and posts it to the UI thread. The view is not shown
        /// if the activity is already finishing.
        /// </summary>
        private void DepControllerAndroid_OnControlProcessingCompleted(object sender, PageProcessingEventArgs e)
        {
            View content = Globals.DepControllerAndroid?.GetRootControl() as View;
            if (content != null)
            {
                RunOnUiThread(() =>
                {
                    if (!IsFinishing)
                    {
                        LaunchUI(content);
                    }
                });
            }
        }


        /// <summary>
        /// Replaces everything in the host with the new page, sized to the host's current width and
        /// height at offset (0, 0), then sets the host as content view again and requests a layout
        /// pass. A null page shows the fallback text instead. Any exception is printed and opened
        /// in the error activity.
        /// </summary>
        private void LaunchUI(View content)
        {
            try
            {
                if (content != null)
                    {
                        if (_hostContainer != null)
                        {
                            _hostContainer.RemoveAllViews();
                            _hostContainer.AddView(content, new AbsoluteLayout.LayoutParams(_hostContainer.Width,
                                _hostContainer.Height, 0, 0));
                            SetContentView(_hostContainer);
                            _hostContainer.RequestLayout();
                        }
                    }

                    else
                    {
                        LoadReadMe();
                    }

                    // Clears any toast still showing from the previous page.
                    ActiveToast.Cancel();
                }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                ErrorActivity.ShowErrorMessage(new ErrorEventsArgs(e), this);
            }
        }

        /// <summary>
        /// Starts the TTS data check. OnActivityResult then either installs voice data or creates
        /// the engine.
        /// </summary>
        private void StartTTS()
        {
            if (_useTextToSpeech)
            {
                Intent checkIntent = new Intent();
                checkIntent.SetAction(TextToSpeech.Engine.ActionCheckTtsData);
                StartActivityForResult(checkIntent, TTS_DATA_CHECK);
            }
        }


        /// <summary>
        /// Replaces the whole content view with a single fixed error message.
        /// </summary>
        private void LoadReadMe()
        {
            LinearLayout linearLayout = new LinearLayout(this);
            linearLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            
            TextView tv = new TextView(this);
            tv.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            linearLayout.AddView(tv);

            SetContentView(linearLayout);

            tv.Text = "Something went completely wrong, please check your settings and if possible, upgrade to a new version";
        }

        #region dialogcallbacks

        /// <summary>
        /// Marks the active date field as answered and stores the picked date. Nothing changes if
        /// the active control is not a BlaiseDateTextBox.
        /// </summary>
        private void DatePickerCallback(object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
        {
            var editDateTextBox = Globals.DepControllerAndroid.ActiveControl as BlaiseDateTextBox;

            if (editDateTextBox != null)
            {
                ((BlaiseTextBox)editDateTextBox).Field.DataValue.AnswerStatus = AnswerStatus.Response;
                ((DateValue)((BlaiseTextBox)editDateTextBox).Field.DataValue).Value = e.Date;
            }
        }

        private void TimePickerCallback(object sender, Android.App.TimePickerDialog.TimeSetEventArgs e)
        {

        }

        /// <summary>
        /// Stores the chosen item's code in the active classification field and marks it answered.
        /// Nothing changes if the active control is of another type.
        /// </summary>
        private void ClassificationCallback(object sender, ClassificationItemEventArgs e)
        {
            var control = Globals.DepControllerAndroid.ActiveControl as BlaiseClassificationTextBox;

            if (control != null)
            {
                ((ClassificationValue)((BlaiseTextBox)control).Field.DataValue).Value = e.ClassificationItem.Code;
                ((BlaiseTextBox)control).Field.DataValue.AnswerStatus = AnswerStatus.Response;
            }
        }

        /// <summary>
        /// Forwards the selected record to the active lookup control, if that is the active
        /// control.
        /// </summary>
        private void LookupCallback(object sender, SelectRecordEventArgs e)
        {
            var control = Globals.DepControllerAndroid.ActiveControl as BlaiseLookupControl;

            if (control != null)
            {
                control.RaiseSelectRecord(e);
            }
        }

        #endregion

        #region Texttospeech

        /// <summary>
        /// Null until the TTS data check succeeds in OnActivityResult.
        /// </summary>
        private TextToSpeech MyTextToSpeech { get; set; }

        /// <summary>
        /// Flush mode drops any speech still queued before speaking the new text. Returns false
        /// when the engine does not exist yet or Speak does not report success.
        /// </summary>
        public bool Speak(string text)
        {
            if (MyTextToSpeech != null)
            {
                return MyTextToSpeech.Speak(text, QueueMode.Flush, null) == OperationResult.Success;
            }

            return false;
        }

        /// <summary>
        /// On successful start-up, uses the first available locale whose Language equals the
        /// survey's ActiveCultureId exactly, with a case-sensitive compare. Otherwise it keeps the
        /// default locale. Example: "nl" matches the first listed Dutch locale, while "nl-NL"
        /// matches none.
        /// </summary>
        public void OnInit(OperationResult status)
        {
            if (status.Equals(OperationResult.Success))
            {
                Java.Util.Locale locale = Java.Util.Locale.Default;

                var language = Globals.DepControllerAndroid.RenderState.LayoutModelState.ActiveCultureId;
                if (!string.IsNullOrEmpty(language))
                {
                    var availableLocales = Java.Util.Locale.GetAvailableLocales();
                    foreach (var availableLocale in availableLocales)
                    {
                        if (string.Compare(availableLocale.Language, language) == 0)
                        {
                            locale = availableLocale;
                            break;
                        }
                    }
                }

                MyTextToSpeech.SetLanguage(locale);
            }
        }

        #endregion


    }
}
