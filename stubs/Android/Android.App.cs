// Stands in for Android (Xamarin.Android's Android.App): the application object, activities that run their
// lifecycle when an intent starts them, dialogs and alert dialogs whose buttons fire through PerformClick, dialog
// fragments, notifications and pending intents; plus the manifest attributes the app's classes carry.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private static Context _context;

        public Application() { }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The running application; a plain one until the launcher creates the app's own.</summary>
        public static Context Context
        {
            get { return _context ?? (_context = new Application()); }
            set { _context = value; }
        }

        public virtual void OnCreate() { }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    /// <summary>
    /// An activity: Launch runs OnCreate, OnStart, OnPostCreate and OnResume, and pauses and stops the activity it
    /// covers; Finish runs OnPause, OnStop (unless it is stopped) and OnDestroy, hands the result to the activity that
    /// started it for a result, and the activity below it comes back to the top: OnRestart, OnStart and OnResume.
    /// </summary>
    public class Activity : ContextThemeWrapper
    {
        private readonly Dictionary<int, Dialog> _managedDialogs = new Dictionary<int, Dialog>();
        private Activity _caller;
        private int _requestCode = -1;
        private Result _resultCode = Result.Canceled;
        private Intent _resultData;
        private bool _stopped;
        private Window _window;
        private MenuInflater _menuInflater;

        public Activity() { }
        public Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Activities that are started and not yet finished, oldest first.</summary>
        public static List<Activity> Running { get; } = new List<Activity>();

        private static Activity Top { get { return Running.Count > 0 ? Running[Running.Count - 1] : null; } }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }

        /// <summary>Window features asked for before the content is set; the stand-in has no title bar to drop.</summary>
        public bool RequestWindowFeature(WindowFeatures featureId) { return true; }
        public bool IsDestroyed { get; private set; }
        public Window Window { get { return _window ?? (_window = new Window(this)); } }
        public IWindowManager WindowManager { get { return (IWindowManager)GetSystemService(WindowService); } }
        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
        public virtual MenuInflater MenuInflater { get { return _menuInflater ?? (_menuInflater = new MenuInflater(this)); } }
        public FragmentManager FragmentManager { get; } = new FragmentManager();
        public View CurrentFocus { get { return Window.DecorView?.FindFocus(); } }
        public string Title { get; set; }
        public int ThemeResId { get; private set; }

        /// <summary>The activity that started this one for a result; null when it was not started for one.</summary>
        public ComponentName CallingActivity { get { return _caller != null && _requestCode >= 0 ? new ComponentName(_caller, _caller.GetType()) : null; } }

        /// <summary>
        /// Starts this activity for an intent, as Android does when the intent names its class: the activity on top is
        /// paused first and stopped once this one shows.
        /// </summary>
        public void Launch(Intent intent, Activity caller, int requestCode = -1)
        {
            // Unlike Android, where StartActivity returns before the new activity's callbacks run,
            // the whole start runs synchronously inside the caller's call. Code after
            // StartActivity therefore sees the new activity already created and resumed, and the
            // covered one already stopped.
            Intent = intent;
            _caller = caller;
            _requestCode = requestCode;
            Activity covered = Top != null && !Top.IsFinishing ? Top : null;
            covered?.OnPause();
            Running.Add(this);
            OnCreate(null);
            if (IsFinishing)
            {
                return;
            }
            OnStart();
            OnPostCreate(null);
            OnResume();
            if (covered != null && !covered.IsFinishing)
            {
                covered._stopped = true;
                covered.OnStop();
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnRestart() { }
        protected virtual void OnStart() { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        public virtual void OnPostCreate(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
        public virtual bool OnContextItemSelected(IMenuItem item) { return false; }
        public virtual void OnBackPressed() { Finish(); }
        protected virtual Dialog OnCreateDialog(int id) { return null; }
        protected virtual void OnPrepareDialog(int id, Dialog dialog) { }

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public View FindViewById(int id) { return Window.DecorView?.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public void SetTitle(int titleId) { Title = GetString(titleId); }
        public override void SetTheme(int resid) { ThemeResId = resid; }

        /// <summary>Runs the action at once on the calling thread; the stand-in has no separate UI thread.</summary>
        public void RunOnUiThread(Action action) { action(); }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                StartActivity(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Launch(intent, this, requestCode);
        }

        public void SetResult(Result resultCode) { _resultCode = resultCode; }
        public void SetResult(Result resultCode, Intent data) { _resultCode = resultCode; _resultData = data; }

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            End();
        }

        /// <summary>Finishes this activity and those below it, top first, as the task ends: none of them comes back.</summary>
        public void FinishAffinity()
        {
            List<Activity> task = Running.GetRange(0, Running.IndexOf(this) + 1).FindAll(a => !a.IsFinishing);
            task.ForEach(a => a.IsFinishing = true);
            task.Reverse();
            task.ForEach(a => a.End());
        }

        /// <summary>Pauses, stops and destroys this activity; when it was on top, the one below comes back to the top.</summary>
        private void End()
        {
            bool top = Top == this;
            if (!_stopped)
            {
                // When Finish is called inside OnCreate, Launch returns early with _stopped still
                // false, so OnPause and OnStop run here too. Android calls only OnDestroy in that
                // case.
                OnPause();
                OnStop();
            }
            // The finishing activity is stopped and destroyed before the one below restarts and
            // resumes. On Android the one below resumes first, and the finishing one's OnStop and
            // OnDestroy follow.
            OnDestroy();
            IsDestroyed = true;
            Running.Remove(this);
            Activity below = top && Top != null && !Top.IsFinishing ? Top : null;
            if (below != null && below._stopped)
            {
                below._stopped = false;
                below.OnRestart();
                below.OnStart();
            }
            if (_caller != null && _requestCode >= 0)
            {
                _caller.OnActivityResult(_requestCode, _resultCode, _resultData);
            }
            if (below != null && Top == below)
            {
                below.OnResume();
            }
        }

        public void ShowDialog(int id) { ShowDialog(id, null); }

        public bool ShowDialog(int id, Bundle args)
        {
            Dialog dialog;
            if (!_managedDialogs.TryGetValue(id, out dialog))
            {
                dialog = OnCreateDialog(id);
                if (dialog == null)
                {
                    return false;
                }
                _managedDialogs[id] = dialog;
            }
            OnPrepareDialog(id, dialog);
            dialog.Show();
            return true;
        }

        /// <summary>The views registered for a context menu; a long click on one opens it.</summary>
        public void RegisterForContextMenu(View view)
        {
            view.LongClick += (sender, e) => OpenContextMenu(view);
        }

        public void OpenContextMenu(View view)
        {
            var menu = new ContextMenu(this);
            OnCreateContextMenu(menu, view, view.ContextMenuInfo);
            menu.ItemClicked = item =>
            {
                ContextMenu.Current = null;
                return OnContextItemSelected(item);
            };
            ContextMenu.Current = menu;
        }

        /// <summary>Builds the options menu; the launcher or a test then picks items through PerformOptionsItem.</summary>
        public IMenu CreateOptionsMenu()
        {
            var menu = new Menu(this);
            OnCreateOptionsMenu(menu);
            return menu;
        }

        public bool PerformOptionsItem(int itemId)
        {
            var item = CreateOptionsMenu().FindItem(itemId) ?? new MenuItem(itemId, null);
            return OnOptionsItemSelected(item);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; private set; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPathPattern { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }

        public string Name { get; private set; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    /// <summary>A dialog; Show makes it the shown one, so the launcher or a test can reach its views and buttons.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private Window _window;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored in this stub, while Android applies it to the dialog's window.
        /// </summary>
        public Dialog(Context context, int themeResId) { Context = context; }

        /// <summary>The dialog shown last and not yet dismissed.</summary>
        public static Dialog Current { get; private set; }

        public Context Context { get; private set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }
        public Window Window { get { return _window ?? (_window = new Window(Context)); } }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public virtual void SetTitle(string title) { Title = title; }
        public void SetTitle(int titleId) { Title = Context.GetString(titleId); }
        public void SetCancelable(bool flag) { Cancelable = flag; }
        public void SetContentView(View view) { Window.SetContentView(view); }
        public void SetContentView(int layoutResID) { Window.SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null)); }
        public View FindViewById(int id) { return Window.DecorView?.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public virtual void Show()
        {
            IsShowing = true;
            Current = this;
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            if (Current == this)
            {
                Current = null;
            }
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public void Hide() { IsShowing = false; }
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Neutral = -3,
        Positive = -1,
    }

    /// <summary>An alert dialog with a title, a message or view, and up to three buttons that PerformClick fires.</summary>
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        protected internal AlertDialog(Context context) : base(context) { }

        public string Message { get; private set; }
        public View View { get; private set; }

        public void SetMessage(string message) { Message = message; }
        public void SetView(View view) { View = view; Window.SetContentView(view); }
        /// <summary>
        /// The icon is ignored in this stub, while Android shows it beside the title.
        /// </summary>
        public void SetIcon(int iconId) { }

        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs((int)whichButton));
                Dismiss();
            };
            _buttons[whichButton] = button;
        }

        public Button GetButton(int whichButton)
        {
            Button button;
            return _buttons.TryGetValue((DialogButtonType)whichButton, out button) ? button : null;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly List<Action<AlertDialog>> _steps = new List<Action<AlertDialog>>();
            private bool _cancelable = true;

            public Builder(Context context) { _context = context; }
            public Builder(Context context, int themeResId) { _context = context; }

            public Context Context { get { return _context; } }

            public Builder SetTitle(string title) { _steps.Add(d => d.SetTitle(title)); return this; }
            public Builder SetTitle(int titleId) { return SetTitle(_context.GetString(titleId)); }
            public Builder SetMessage(string message) { _steps.Add(d => d.SetMessage(message)); return this; }
            public Builder SetMessage(int messageId) { return SetMessage(_context.GetString(messageId)); }
            /// <summary>
            /// The icon is dropped here as well, while Android's builder passes it on to the
            /// dialog.
            /// </summary>
            public Builder SetIcon(int iconId) { return this; }
            public Builder SetView(View view) { _steps.Add(d => d.SetView(view)); return this; }
            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _steps.Add(d => d.SetButton(DialogButtonType.Positive, text, handler)); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetPositiveButton(_context.GetString(textId), handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _steps.Add(d => d.SetButton(DialogButtonType.Negative, text, handler)); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNegativeButton(_context.GetString(textId), handler); }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                dialog.SetCancelable(_cancelable);
                foreach (var step in _steps)
                {
                    step(dialog);
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            // Only a positive button is added. Android's date picker dialog also has a cancel
            // button.
            SetButton(DialogButtonType.Positive, "OK", (sender, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.DateTime)));
        }

        public DatePicker DatePicker { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth) { DatePicker.UpdateDate(year, month, dayOfMonth); }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }

            public DateTime Date { get; private set; }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            // The callback always reports the hour and minute given to the constructor, and
            // is24HourView is ignored, because there is no time picker to change them. Android
            // reports the time the user picked.
            SetButton(DialogButtonType.Positive, "OK", (sender, e) => callBack?.Invoke(this, new TimeSetEventArgs(hourOfDay, minute)));
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }

            public int HourOfDay { get; private set; }
            public int Minute { get; private set; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public bool Indeterminate { get; set; }
        public int Progress { get; set; }
        /// <summary>
        /// Max starts at 0 in this stub, while Android's progress dialog starts at 100.
        /// </summary>
        public int Max { get; set; }


        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context) { Indeterminate = indeterminate };
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.Show();
            return dialog;
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public View View { get; internal set; }
    }

    /// <summary>A fragment shown as a dialog: Show creates its view into a dialog and shows it.</summary>
    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        public DialogFragmentStyle Style { get; private set; }

        /// <summary>
        /// Only the style is kept; the theme is ignored here, while Android applies it to the
        /// dialog.
        /// </summary>
        public void SetStyle(DialogFragmentStyle style, int theme) { Style = style; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity); }

        public void Show(FragmentTransaction transaction, string tag)
        {
            // Unlike Android, which adds the fragment when the transaction commits later, the
            // whole sequence runs at once. The tag is ignored, and the fragment is never added to
            // a fragment manager.
            Activity = transaction.Activity;
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            View = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (View != null)
            {
                Dialog.SetContentView(View);
            }
            OnActivityCreated(null);
            Dialog.Show();
            OnStart();
            OnResume();
        }

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
        }
    }

    public enum DialogFragmentStyle
    {
        Normal = 0,
        NoTitle = 1,
        NoFrame = 2,
        NoInput = 3,
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal Activity Activity { get; set; }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(Activity); }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal FragmentTransaction(Activity activity) { Activity = activity; }

        internal Activity Activity { get; private set; }

        /// <summary>
        /// Nothing is scheduled and 0 is returned. Android runs the transaction later and returns a
        /// back stack id, or a negative number when it was not added to the back stack.
        /// </summary>
        public int Commit() { return 0; }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
    }

    /// <summary>An intent kept for later; Send starts it.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Context _context;

        internal PendingIntent(Context context, Intent intent) { _context = context; Intent = intent; }

        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // The request code and flags are ignored, so every call gives a new pending intent.
            // Android uses them to match, update or cancel an existing one.
            return new PendingIntent(context, intent);
        }

        /// <summary>
        /// The intent starts at once through the stored context, while Android delivers it
        /// asynchronously.
        /// </summary>
        public void Send() { _context.StartActivity(Intent); }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public PendingIntent ContentIntent { get; set; }
    }

    /// <summary>Keeps the posted notifications by id.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public Dictionary<int, Notification> Active { get; } = new Dictionary<int, Notification>();

        public void Notify(int id, Notification notification) { Active[id] = notification; }
        public void Cancel(int id) { Active.Remove(id); }
        public void CancelAll() { Active.Clear(); }
    }
}
