// Stands in for Android (Xamarin.Android's Android.Content, Android.Content.Res and Android.Content.PM): contexts,
// intents that start activities in-process, broadcast receivers, dialog callbacks, shared preferences kept in an
// XML file, and the app's resources read from the XML files built into the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";
        public const string VibratorService = "vibrator";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) { }

        public abstract Context ApplicationContext { get; }
        public abstract Res.Resources Resources { get; }
        public abstract string PackageName { get; }
        public abstract PM.PackageManager PackageManager { get; }
        public abstract ContentResolver ContentResolver { get; }
        public Res.AssetManager Assets { get { return Res.AssetManager.Instance; } }
        public abstract void StartActivity(Intent intent);
        public abstract object GetSystemService(string name);
        public abstract ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode);

        public string GetString(int resId) { return Resources.GetString(resId); }
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) { return string.Format(Resources.GetString(resId), formatArgs); }
        public string GetText(int resId) { return Resources.GetString(resId); }
    }

    /// <summary>
    /// The one context that every activity and the application share: it keeps the system services and the data
    /// directory of the running app.
    /// </summary>
    public class ContextWrapper : Context
    {
        private static readonly Dictionary<string, object> _services = new Dictionary<string, object>();

        public ContextWrapper() { }
        public ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Directory that holds the app's files and preferences; the launcher or a test may point it elsewhere.</summary>
        public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "com.blaise.dataentry");

        public override Context ApplicationContext { get { return Android.App.Application.Context; } }
        public override Res.Resources Resources { get { return Res.Resources.System; } }
        public override string PackageName { get { return "com.blaise.dataentry"; } }
        public override PM.PackageManager PackageManager { get { return PM.PackageManager.Instance; } }
        public override ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>Creates the activity that the intent names and runs its start-up lifecycle.</summary>
        public override void StartActivity(Intent intent)
        {
            // An intent that names no activity class is only recorded here, so it never throws
            // ActivityNotFoundException, which Android throws when no app can handle the intent.
            if (intent.ComponentType == null)
            {
                PM.PackageManager.Instance.StartedIntents.Add(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Launch(intent, this as Activity);
        }

        public override object GetSystemService(string name)
        {
            object service;
            lock (_services)
            {
                if (!_services.TryGetValue(name, out service))
                {
                    service = CreateSystemService(name);
                    _services[name] = service;
                }
            }
            return service;
        }

        private object CreateSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return Views.LayoutInflater.From(this);
                case InputMethodService:
                    return new Views.InputMethods.InputMethodManager();
                case NotificationService:
                    return new NotificationManager();
                case ConnectivityService:
                    return new Net.ConnectivityManager();
                case VibratorService:
                    return new Vibrator();
                case WindowService:
                    return new Views.WindowManager();
                default:
                    return null;
            }
        }

        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Open(Path.Combine(DataDirectory, "shared_prefs", name + ".xml"));
        }

    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    /// <summary>Names an activity by the package it belongs to.</summary>
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { PackageName = context.PackageName; ClassName = type.FullName; }

        public string PackageName { get; private set; }
        public string ClassName { get; private set; }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768,
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 1073741824,
        ClearTop = 67108864,
        NewTask = 268435456,
        SingleTop = 536870912,
        ClearTask = 32768,
        GrantReadUriPermission = 1,
    }

    /// <summary>An intent: action, data, extras and the activity class it starts.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        /// <summary>The activity class this intent starts, if it names one.</summary>
        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras { get { return _extras.Count == 0 ? null : new Bundle(_extras); } }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, long value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, Android.OS.IParcelable value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, Bundle value) { _extras[name] = value; return this; }
        public Intent PutExtras(Bundle extras) { foreach (var value in extras.Values) { _extras[value.Key] = value.Value; } return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { _extras[name] = value; return this; }
        public void RemoveExtra(string name) { _extras.Remove(name); }

        public string GetStringExtra(string name) { object value; return _extras.TryGetValue(name, out value) ? value as string : null; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) { }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string Label { get; set; }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public static class DialogInterface
    {
        public interface IOnClickListener : IJavaObject
        {
            void OnClick(IDialogInterface dialog, int which);
        }
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; private set; }

    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    /// <summary>
    /// Preferences kept in an XML file in Android's own layout (&lt;map&gt;&lt;string name=".."&gt;..&lt;/string&gt;..),
    /// written on each commit; one instance per file.
    /// </summary>
    public sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> _open = new Dictionary<string, SharedPreferences>();
        private readonly string _path;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> _listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        private SharedPreferences(string path)
        {
            _path = path;
            if (File.Exists(path))
            {
                foreach (var element in XDocument.Load(path).Root.Elements())
                {
                    var name = (string)element.Attribute("name");
                    var value = (string)element.Attribute("value");
                    switch (element.Name.LocalName)
                    {
                        case "boolean": _values[name] = bool.Parse(value); break;
                        case "int": _values[name] = int.Parse(value); break;
                        default: _values[name] = element.Value; break;
                    }
                }
            }
        }

        public static SharedPreferences Open(string path)
        {
            lock (_open)
            {
                SharedPreferences preferences;
                if (!_open.TryGetValue(path, out preferences))
                {
                    preferences = new SharedPreferences(path);
                    _open[path] = preferences;
                }
                return preferences;
            }
        }

        public IDictionary<string, object> All { get { return new Dictionary<string, object>(_values); } }
        public bool Contains(string key) { return _values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() { return new Editor(this); }
        public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }
        public int GetInt(string key, int defValue) { return Get(key, defValue); }
        public string GetString(string key, string defValue) { return Get(key, defValue); }
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) { _listeners.Add(listener); }
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) { _listeners.Remove(listener); }

        private T Get<T>(string key, T defValue)
        {
            object value;
            if (!_values.TryGetValue(key, out value))
            {
                return defValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            // Android throws ClassCastException when a key is read as another type.
            throw new InvalidCastException(key);
        }

        private void Save(Dictionary<string, object> changes, bool clear)
        {
            if (clear)
            {
                _values.Clear();
            }
            foreach (var change in changes)
            {
                if (change.Value == null)
                {
                    _values.Remove(change.Key);
                }
                else
                {
                    _values[change.Key] = change.Value;
                }
            }
            var map = new XElement("map");
            foreach (var entry in _values)
            {
                if (entry.Value is string)
                {
                    map.Add(new XElement("string", new XAttribute("name", entry.Key), entry.Value));
                }
                else
                {
                    var kind = entry.Value is bool ? "boolean" : "int";
                    map.Add(new XElement(kind, new XAttribute("name", entry.Key),
                        new XAttribute("value", Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant())));
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            new XDocument(map).Save(_path);
            foreach (var key in changes.Keys)
            {
                foreach (var listener in _listeners.ToArray())
                {
                    listener.OnSharedPreferenceChanged(this, key);
                }
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _preferences;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            private bool _clear;

            public Editor(SharedPreferences preferences) { _preferences = preferences; }

            /// <summary>
            /// Android's Apply writes to disk in the background and returns at once; this stub
            /// writes and notifies listeners before it returns.
            /// </summary>
            public void Apply() { Commit(); }
            public ISharedPreferencesEditor Clear() { _clear = true; return this; }
            public bool Commit()
            {
                lock (_preferences)
                {
                    _preferences.Save(_changes, _clear);
                }
                // Always true here, so a failed write surfaces as an exception from Save; on
                // Android, Commit returns false when the write fails.
                return true;
            }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { _changes[key] = null; return this; }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        KeyboardHidden = 32,
        ScreenSize = 1024,
        Locale = 4,
        Keyboard = 16,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        MetaData = 128,
        MatchDefaultOnly = 65536,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    /// <summary>Knows the app's own package; intents that name no activity of the app are kept, not run.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>Intents meant for other apps (a browser, a share target), in the order they were started.</summary>
        public List<Intent> StartedIntents { get; } = new List<Intent>();

        /// <summary>
        /// This stub ignores flags and never throws NameNotFoundException for an unknown package,
        /// as Android does; the version name comes from this assembly's version.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var version = typeof(PackageManager).Assembly.GetName().Version;
            return new PackageInfo { PackageName = packageName, VersionName = version.ToString() };
        }

        /// <summary>Only the app's own package can be launched here.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            return packageName == Android.App.Application.Context.PackageName ? new Intent(Intent.ActionView) : null;
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            // Always empty in this stub, while Android lists the activities that can handle the
            // intent.
            return new List<ResolveInfo>();
        }
    }
}
