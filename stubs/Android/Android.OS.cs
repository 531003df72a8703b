// Stands in for Android (Xamarin.Android's Android.OS): bundles, a handler and async tasks that run their work on
// the thread pool, the build facts and the storage folders of this machine.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values;

        public Bundle() { _values = new Dictionary<string, object>(); }
        internal Bundle(IDictionary<string, object> values) { _values = new Dictionary<string, object>(values); }

        internal IDictionary<string, object> Values { get { return _values; } }

        public void PutString(string key, string value) { _values[key] = value; }
        public void PutInt(string key, int value) { _values[key] = value; }
        public void PutBoolean(string key, bool value) { _values[key] = value; }
        public string GetString(string key) { object value; return _values.TryGetValue(key, out value) ? value as string : null; }
        public int GetInt(string key) { object value; return _values.TryGetValue(key, out value) && value is int ? (int)value : 0; }
        public bool GetBoolean(string key) { object value; return _values.TryGetValue(key, out value) && value is bool && (bool)value; }
        public bool ContainsKey(string key) { return _values.ContainsKey(key); }
        public ICollection<string> KeySet() { return _values.Keys; }
        public IList<string> GetStringArrayList(string key) { object value; return _values.TryGetValue(key, out value) ? value as IList<string> : null; }
    }

    public class PersistableBundle : Bundle
    {
    }

    public enum BuildVersionCodes
    {
        IceCreamSandwich = 14,
        JellyBeanMr1 = 17,
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        O = 26,
    }

    public static class Build
    {
        public static string Display { get { return System.Environment.OSVersion.VersionString; } }

        public static class VERSION
        {
            /// <summary>The stand-in behaves like a recent Android.</summary>
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.O; } }
        }
    }

    /// <summary>The public storage folders live under the app's data folder.</summary>
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var dir = new Java.IO.File(System.IO.Path.Combine(Android.Content.ContextWrapper.DataDirectory, "storage", type));
            dir.Mkdirs();
            return dir;
        }
    }

    public class Looper : Java.Lang.Object
    {
    }

    /// <summary>Runs posted work on the calling thread; there is no separate UI thread to hand it to.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }

        public bool Post(Action action) { action(); return true; }
        public bool PostDelayed(Action action, long delayMillis)
        {
            // Blocks the caller for the delay, then runs the action; Android returns at once and
            // runs it later on the handler's thread.
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).Wait();
            action();
            return true;
        }
    }

    public enum AsyncTaskStatus
    {
        Pending,
        Running,
        Finished,
    }

    /// <summary>OnPreExecute on the caller's thread, DoInBackground on the thread pool, then OnPostExecute.</summary>
    public abstract class AsyncTask : Java.Lang.Object
    {
        private Task _task;

        public AsyncTaskStatus Status { get; private set; }
        public bool IsCancelled { get; private set; }

        protected virtual void OnPreExecute() { }
        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);
        protected virtual void OnPostExecute(Java.Lang.Object result) { }
        protected virtual void OnCancelled() { }

        /// <summary>
        /// There is no status check here, so a second call runs the task again; Android throws
        /// IllegalStateException.
        /// </summary>
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            _task = Task.Run(() => DoInBackground(@params)).ContinueWith(t =>
            {
                Status = AsyncTaskStatus.Finished;
                if (IsCancelled)
                {
                    OnCancelled();
                }
                else
                {
                    // In this stub this runs on a thread-pool thread, not on the UI thread as in
                    // Android.
                    OnPostExecute(t.Result);
                }
            });
            return this;
        }

        /// <summary>
        /// Only sets the flag and ignores mayInterruptIfRunning; Android returns false for a
        /// finished task.
        /// </summary>
        public bool Cancel(bool mayInterruptIfRunning) { IsCancelled = true; return true; }

        /// <summary>Waits until the task has run OnPostExecute; for the launcher and tests.</summary>
        public void Wait() { _task?.Wait(); }
    }

    public class Vibrator : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing in this stub; Android vibrates the device.
        /// </summary>
        public void Vibrate(long milliseconds) { }
    }
}
