// Stands in for Android (Xamarin's Android Support Library bindings, Android.Support.V4 and V7): the AppCompat
// activity with its support action bar and action modes, the AppCompat alert dialog, the toolbar with its menu and
// navigation button, notification builders, the task stack builder and ContextCompat.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context) { }

            public Builder SetAutoCancel(bool autoCancel) { return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Notification Build() { return _notification; }
        }
    }

    /// <summary>Collects intents; its pending intent starts the last one.</summary>
    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        private readonly Context _context;
        private Intent _intent;

        private TaskStackBuilder(Context context) { _context = context; }

        public static TaskStackBuilder Create(Context context) { return new TaskStackBuilder(context); }

        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) { return this; }
        public TaskStackBuilder AddNextIntent(Intent nextIntent) { _intent = nextIntent; return this; }
        public PendingIntent GetPendingIntent(int requestCode, int flags) { return PendingIntent.GetActivity(_context, requestCode, _intent, (PendingIntentFlags)flags); }
    }

    public static class NavUtils
    {
        /// <summary>Goes up from the activity: it finishes, and the one below it shows again.</summary>
        public static void NavigateUpTo(Android.App.Activity sourceActivity, Intent upIntent) { sourceActivity.Finish(); }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Color GetColor(Context context, int id) { return Color.Black; }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Android.Support.V7.Widget.Toolbar toolbar) { Toolbar = toolbar; }

        internal Android.Support.V7.Widget.Toolbar Toolbar { get; private set; }

        public string Title
        {
            get { return Toolbar?.Title; }
            set { if (Toolbar != null) { Toolbar.Title = value; } }
        }

        public void Show() { }
        public void Hide() { }
    }

    /// <summary>An activity with a toolbar as its action bar.</summary>
    public class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity() { }
        public AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportActionBar = new ActionBar(toolbar);
            if (toolbar != null)
            {
                toolbar.MenuItemClick += (sender, e) => OnOptionsItemSelected(e.Item);
                OnCreateOptionsMenu(toolbar.Menu);
            }
        }

        /// <summary>Starts a contextual action bar for the callback; null when the callback declines it.</summary>
        public ActionMode StartActionMode(ActionMode.ICallback callback) { return new ActionMode(this, callback).Start(); }
    }

    /// <summary>The AppCompat alert dialog; it behaves as Android.App.AlertDialog.</summary>
    public class AlertDialog : Android.App.AlertDialog
    {
        protected internal AlertDialog(Context context) : base(context) { }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
            public Builder(Context context, int themeResId) : base(context, themeResId) { }
        }
    }
}

namespace Android.Support.V7.View
{
    public abstract class ActionMode : Java.Lang.Object
    {
        public abstract void Finish();
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>A toolbar with a title, a menu whose items fire MenuItemClick, and a navigation button.</summary>
    public class Toolbar : Android.Views.ViewGroup
    {
        private Android.Views.View.IOnClickListener _navigationListener;

        public Toolbar(Context context) : base(context) { Menu = new Menu(context) { ItemClicked = OnItemClicked }; }
        public Toolbar(Context context, IAttributeSet attrs) : this(context) { }

        public string Title { get; set; }
        public Menu Menu { get; private set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void SetTitle(int resId) { Title = Context.GetString(resId); }
        public void InflateMenu(int resId) { new MenuInflater(Context).Inflate(resId, Menu); }
        public void SetNavigationOnClickListener(Android.Views.View.IOnClickListener listener) { _navigationListener = listener; }

        /// <summary>Taps the navigation button.</summary>
        public void PerformNavigationClick() { _navigationListener?.OnClick(this); }

        private bool OnItemClicked(IMenuItem item)
        {
            var e = new MenuItemClickEventArgs(true, item);
            MenuItemClick?.Invoke(this, e);
            return MenuItemClick != null && e.Handled;
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }

            public bool Handled { get; set; }
            public IMenuItem Item { get; private set; }
        }
    }
}
