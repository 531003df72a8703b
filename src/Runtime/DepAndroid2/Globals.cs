/*
 * Holds process-wide state shared by the Android runtime: the user name and password, feature
 * switches, connection settings loaded from shared preferences, display metrics, the last known
 * network state and pools of reusable layout objects. ReadSettings must run with a context before
 * ConfigurationManager reflects the stored preferences. It first writes defaults for missing
 * string keys, commits them and then reads each value back. Other classes read and assign these
 * static members directly, so their values last as long as the process.
 */
using System;
using System.Security;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Preferences;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Util;

using Android.Widget;
using Org.Json;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.AndroidConversion;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Security;
using System.Xml;
using PritaNor.Blaise.Administer.Package;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public static class Globals
    {
        public static IRouteDataRecord RouteDataRecord;

        public static DepControllerAndroid DepControllerAndroid;

        public static Context Context
        {
            get;
            set;
        }

        public static bool LogonSucceeded
        {
            get;
            set;
        }
 
        public static bool UseVibration
        {
            get;
            set;
        }

        public static bool UseSpeech2Text
        {
            get;
            set;
        }

        public static bool AutoLogin
        {
            get;
            set;
        }

        public static bool RunOffline
        {
            get;
            set;
        }

        public static DisplayMetrics DisplayMetrics = new DisplayMetrics();

        public static int TabRows = 10;

        /// <summary>
        /// Starts as Unknown. The network broadcast receiver replaces it with each new state, and a
        /// change from Unknown or Disconnected to a connected state triggers a sync there.
        /// </summary>
        public static NetworkState NetworkState = NetworkState.Unknown;

        public static string AppIdentifier = null;

        public static InvokeActionType ActionType = InvokeActionType.None;

        public static string KeyValue = null;

        public static bool BackPressed = false;

        public static bool ReturnToCallingApp = false;

        public static bool AdministrationAllowed = false;

        public static string UserName
        {
            get;
            set;
        }

        public static SecureString Password
        {
            get;
            set;
        }

        /// <summary>
        /// Resets the login-related values; vibration and speech input return to enabled, matching
        /// their preference defaults. Password, RunOffline, LogonSucceeded and the network state
        /// are left unchanged.
        /// </summary>
        internal static void Clear()
        {
            Context = null;
            UseVibration = true;
            UseSpeech2Text = true;
            UserName = null;
            AutoLogin = false;
        }

        internal static void ReadSettings(Context context)
        {
            // With readAgain false, the XML defaults are applied only if they were never applied
            // before, so values the user changed are kept.
            PreferenceManager.SetDefaultValues(context, Resource.Xml.prefs, false);
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            string defHostname = ConfigurationManager.HostAddress;
            string defBinding = "http";
            string defUsername = string.Empty;

            // Missing string keys are seeded from the current ConfigurationManager values and
            // committed before reading, so the reads below find a stored string for each of these
            // four keys.
            var editor = prefs.Edit();
            UpdatePreference(prefs, editor, "prefHostName", defHostname);
            UpdatePreference(prefs, editor, "prefServerParkName", "LocalDevelopment");
            UpdatePreference(prefs, editor, "prefPort", ConfigurationManager.ExternalCommunicationPort.ToString());
            UpdatePreference(prefs, editor, "prefConnectionTimeout", ConfigurationManager.ConnectionTimeout.ToString());
            editor.Commit();

            ConfigurationManager.HostAddress = ReadSetting(prefs, "prefHostName", defHostname);
            // listBinding and prefAdminPort are not seeded; when absent, the default passed here
            // is used.
            ConfigurationManager.ExternalBinding = ReadSetting(prefs, "listBinding", defBinding);
            ConfigurationManager.ExternalCommunicationPort = ReadSetting(prefs, "prefPort", ConfigurationManager.ExternalCommunicationPort);
            ConfigurationManager.ManagementCommunicationPort = ReadSetting(prefs, "prefAdminPort", ConfigurationManager.ManagementCommunicationPort);
            ConfigurationManager.ConnectionTimeout = ReadSetting(prefs, "prefConnectionTimeout", ConfigurationManager.ConnectionTimeout);
            UseVibration = prefs.GetBoolean("prefVibration", true);
            UseSpeech2Text = prefs.GetBoolean("prefSpeech2Text", true);
            UserName = prefs.GetString("prefUserName", defUsername.ToString());
            AutoLogin = prefs.GetBoolean("prefAutoLogin", true);
            RunOffline = prefs.GetBoolean("prefRunOffline", false);
        }


        /// <summary>
        /// Ports and timeouts are stored as strings. Text that is not an integer yields the
        /// default, e.g. a stored "abc" with default 5 returns 5.
        /// </summary>
        static int ReadSetting(ISharedPreferences prefs, string name, int defaultValue)
        {
            int result = defaultValue;
            if (!Int32.TryParse(prefs.GetString(name, defaultValue.ToString()), out result)) result = defaultValue;
            return result;
        }

        /// <summary>
        /// Empty or whitespace-only text counts as unset, so a host name of "  " falls back to the
        /// default.
        /// </summary>
        static string ReadSetting(ISharedPreferences prefs, string name, string defaultValue)
        {
            string result = prefs.GetString(name, defaultValue);
            if (string.IsNullOrEmpty(result) || string.IsNullOrWhiteSpace(result))
            {
                result = defaultValue;
            }
            return result;
        }

	    /// <summary>
	    /// Writes the default only when the key has no string yet, so existing values are never
	    /// overwritten; the caller must commit the editor.
	    /// </summary>
	    static void UpdatePreference(ISharedPreferences prefs, ISharedPreferencesEditor editor, string key, string defValue)
		{
            if (prefs.GetString(key, null) == null)
			{
				editor.PutString(key, defValue);
			}
		}


        /// <summary>
        /// Updates the in-memory user name and also persists it, so the next ReadSettings call
        /// reads it back.
        /// </summary>
        public static void WriteUserName(Context context, string userName)
        {
            UserName = userName;

            var editor = PreferenceManager.GetDefaultSharedPreferences(context).Edit();
            editor.PutString("prefUserName", userName);
            editor.Commit();
        }

        /// <summary>
        /// The password is kept in memory only; nothing is written to preferences and the context
        /// is not used.
        /// </summary>
        public static void WritePassword(Context context, SecureString password)
        {
            Password = password;
        }

        static string EncryptString(string s)
        {
            return s;
        }

        static string EncryptString(SecureString s)
        {
            return SecureStringExtensions.NormalString(s);
        }

        static string Decrypt2String(string s)
        {
            return s;
        }

        static SecureString Decrypt2SecureString(string s)
        {
            return s.ConvertToSecureString();
        }

        /// <summary>
        /// Fills the shared DisplayMetrics instance in place. Until this runs with an activity,
        /// that instance holds no screen measurements.
        /// </summary>
        internal static void FillMetrics(Activity activity)
        {
            activity.WindowManager.DefaultDisplay.GetMetrics(DisplayMetrics);

        }

        // Device dependent status bar height
        internal static int GetStatusBarHeight(Activity act)
        {
            int result = 0;
            // GetIdentifier returns 0 when the system defines no such dimension, and the height
            // then stays 0.
            int resourceId = act.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = act.Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }

        #region Pooling of Android Objects

        // A pool of objects

        public static Pool<IMeasuredControl> MeasuredControlPool = new Pool<IMeasuredControl>(500, p => new MeasuredControl());
        /// <summary>
        /// The lambda passed to each pool creates a fresh object of its type. The label factory
        /// reads Context when it is called rather than when the field is initialised, so Context
        /// must be set before labels are created; labels made after Clear get a null context.
        /// </summary>
        public static Pool<RelativeLayout.LayoutParams> RelativeLayoutParamsPool = new Pool<RelativeLayout.LayoutParams>(500, p => new RelativeLayout.LayoutParams(0, 0));
        public static Pool<FrameLayout.LayoutParams> ScrollViewLayoutParamsPool = new Pool<FrameLayout.LayoutParams>(500, p => new FrameLayout.LayoutParams(0, 0));
        public static Pool<BlaiseLabel> BlaiseLabelPool = new Pool<BlaiseLabel>(500, p => new BlaiseLabel(Context, null));

        public static Pool<MeasuredColumn> ColumnPool = new Pool<MeasuredColumn>(500, p => new MeasuredColumn(null));
        public static Pool<MeasuredRow> RowPool = new Pool<MeasuredRow>(500, p => new MeasuredRow(null));

        #endregion

    }


}
