// Stands in for Android (Xamarin.Android's Android.Net, Android.Net.Wifi, Android.Media, Android.Speech,
// Android.Speech.Tts, Android.Provider and Android.Hardware.Display): URIs parsed with System.Uri, the network
// state of this machine, a media player that keeps its position, and speech that reports it is not there.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Net
{
    /// <summary>A URI such as "com.blaise.dataentry://StartSurvey?InstrumentName=x" or "file:///path".</summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string _text;
        private readonly System.Uri _uri;

        private Uri(string text)
        {
            _text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public static Uri FromFile(Java.IO.File file) { return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri); }

        public string Scheme { get { return _uri?.Scheme; } }
        public string Host { get { return _uri == null ? null : _uri.Host.Length > 0 ? HostAsWritten() : null; } }
        public string Path { get { return _uri == null ? null : System.Uri.UnescapeDataString(_uri.AbsolutePath); } }
        public string Query { get { return _uri == null || _uri.Query.Length == 0 ? null : System.Uri.UnescapeDataString(_uri.Query.Substring(1)); } }

        /// <summary>The host with its case as written; System.Uri lowers it.</summary>
        private string HostAsWritten()
        {
            var start = _text.IndexOf("://", StringComparison.Ordinal) + 3;
            var end = _text.IndexOfAny(new[] { '/', '?', ':', '#' }, start);
            return end < 0 ? _text.Substring(start) : _text.Substring(start, end - start);
        }

        public ICollection<string> QueryParameterNames
        {
            get
            {
                return _uri == null || _uri.Query.Length == 0 ? new List<string>()
                    : _uri.Query.Substring(1).Split('&').Select(pair => System.Uri.UnescapeDataString(pair.Split('=')[0])).Distinct().ToList();
            }
        }

        public string GetQueryParameter(string key)
        {
            if (_uri == null || _uri.Query.Length == 0)
            {
                return null;
            }
            foreach (var pair in _uri.Query.Substring(1).Split('&'))
            {
                var equals = pair.IndexOf('=');
                var name = System.Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
                if (name == key)
                {
                    return equals < 0 ? string.Empty : System.Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                }
            }
            return null;
        }

        public override string ToString() { return _text; }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9,
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public ConnectivityType Type { get; set; }
        public bool IsConnected { get; set; }
        /// <summary>
        /// There is no connecting state here, so this equals IsConnected; in Android it is also
        /// true while a connection is being set up.
        /// </summary>
        public bool IsConnectedOrConnecting { get { return IsConnected; } }
    }

    /// <summary>The network state: connected over Wi-Fi when this machine has a network, which a test may change.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {

        /// <summary>
        /// Current is one static value shared by every instance and set once when the type loads,
        /// whereas Android asks the system on each call.
        /// </summary>
        public static NetworkInfo Current { get; set; } = new NetworkInfo
        {
            Type = ConnectivityType.Wifi,
            IsConnected = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable(),
        };

        public NetworkInfo ActiveNetworkInfo { get { return Current != null && Current.IsConnected ? Current : null; } }
    }
}

namespace Android.Media
{
    /// <summary>A player with no sound: it keeps its source, state and position.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public int AudioSessionId { get; } = 1;
        /// <summary>
        /// Duration is fixed at 0 and CurrentPosition moves only through SeekTo, unlike Android,
        /// where the duration is the media's length and the position advances during playback.
        /// </summary>
        public int CurrentPosition { get; private set; }
        public int Duration { get { return 0; } }
        public bool IsPlaying { get; private set; }

        public void Start() { IsPlaying = true; }
        public void Pause() { IsPlaying = false; }
        public void Stop() { IsPlaying = false; }
        public void SeekTo(int msec) { CurrentPosition = msec; }
        public void Release() { IsPlaying = false; }
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string LanguageModelFreeForm = "free_form";
        public const string ExtraResults = "android.speech.extra.RESULTS";
    }
}

namespace Android.Speech.Tts
{
    public enum OperationResult
    {
        Error = -1,
        Success = 0,
        Stopped = -2,
    }

    public enum QueueMode
    {
        Flush = 0,
        Add = 1,
    }

    public enum LanguageAvailableResult
    {
        MissingData = -1,
        NotSupported = -2,
        Available = 0,
        CountryAvailable = 1,
        CountryVarAvailable = 2,
    }

    /// <summary>A speech engine with no voice: it starts, tells its listener, and keeps what it was asked to say.</summary>
    public class TextToSpeech : Java.Lang.Object
    {
        public TextToSpeech(Context context, IOnInitListener listener)
        {
            // OnInit runs inside the constructor, before it returns, whereas Android calls it
            // later, asynchronously.
            listener.OnInit(OperationResult.Success);
        }

        public Java.Util.Locale Language { get; private set; } = Java.Util.Locale.Default;
        public List<string> Spoken { get; } = new List<string>();

        public OperationResult Speak(string text, QueueMode queueMode, IDictionary<string, string> @params)
        {
            // The queue mode and params are ignored and nothing is spoken; the text is only
            // recorded in Spoken.
            Spoken.Add(text);
            return OperationResult.Success;
        }

        /// <summary>
        /// Every locale is accepted here; Android reports whether voice data for the locale exists.
        /// </summary>
        public LanguageAvailableResult SetLanguage(Java.Util.Locale loc) { Language = loc; return LanguageAvailableResult.Available; }
        public OperationResult Stop() { return OperationResult.Success; }

        public interface IOnInitListener : IJavaObject
        {
            void OnInit(OperationResult status);
        }

        public static class Engine
        {
            public const string ActionCheckTtsData = "android.speech.tts.engine.CHECK_TTS_DATA";
            public const string ActionInstallTtsData = "android.speech.tts.engine.INSTALL_TTS_DATA";
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device id is this machine's name.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                // Android gives a per-device hex string and reads other names from the device
                // settings; here only android_id has a value.
                return name == AndroidId ? Environment.MachineName : null;
            }
        }
    }
}

namespace Android.Hardware.Display
{
    public class DisplayManager : Java.Lang.Object
    {
    }
}

namespace Android.Net.Wifi
{
    /// <summary>The app names this namespace; none of its members is used.</summary>
    public class WifiManager : Java.Lang.Object
    {
    }
}

namespace Org.Json
{
    /// <summary>The app names this namespace; no member of it is used.</summary>
    public class JSONObject : Java.Lang.Object
    {
    }
}
