using System;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    ///     Contains the constants used for the DEP
    /// </summary>
    public static class Constants
    {
        /// <summary>
        ///     Should a short vibration be used as confirmation?
        /// </summary>
        public const bool DEFAULT_VIBRATION = true;

        /// <summary>
        ///     Should Speech2Text be enabled by default?
        /// </summary>
        public const bool DEFAULT_SPEECH2TEXT = true;

        /// <summary>
        ///     The name of the "host" optional argument
        /// </summary>
        public const string INTENT_HOST = "Host";
        /// <summary>
        ///     The name of the "port" optional argument
        /// </summary>
        public const string INTENT_PORT = "Port";

        /// <summary>
        ///     The log tag used for debugging output.
        /// </summary>
        public const string LOGTAG = "BlaiseDep";
        /// <summary>
        ///     The error logging tag used for debugging output.
        /// </summary>
        public const string LOGTAGERROR = "BlaiseDep->ERROR";


        /// <summary>
        ///     Identification to the install survey alert.
        /// </summary>
        public const int NOTIFICATION_INSTALLSURVEY_ID = 1100;


        /// <summary>
        ///     This is to determine how the size of the controls is calculated on Android.
        ///     The Shared (Core) measurement sizes are used to determine the exact size of _all_ controls
        ///     for a instrument. The proper way would be to use density-independent pixels (DPIs) and convert it to pixels.
        ///     This scalefactor can be used to _make default_ all controls sized bigger (or smaller) on the UI.
        /// </summary>
        public const float USERINTERFACE_SCALEFACTOR = 1f;

        /// <summary>
        ///     Minimal width of a NumberBox control
        /// </summary>
        public const int MINIMUM_WIDTH_NUMBERBOX = 100;
        /// <summary>
        ///     Minimal width of a StringBox control
        /// </summary>
        public const int MINIMUM_WIDTH_STRINGBOX = 200;
        /// <summary>
        ///     Minimal width of a DateTime control
        /// </summary>
        public const int MINIMUM_WIDTH_DATEBOX = 150;


        /// <summary>
        ///     The value used when opening a new form.
        /// </summary>
        public const int MENU_OPTIONS_RESULT = 101;
        /// <summary>
        ///     The value used when starting the Administer.Deploy applicaition.
        /// </summary>
        public const int MENU_ADMINISTRATION_RESULT = 102;
        /// <summary>
        ///     The value used to send the Android device to the TTS/STT checker screen.
        /// </summary>
        public const int SPEECH_RESULT = 150;
        /// <summary>
        ///     The value used to send the Android device to the TTS/STT issue detection screen.
        /// </summary>
        public const int TTS_DATA_CHECK = 151;
        /// <summary>
        ///     The value to check if the return intent is from date dialog control.
        /// </summary>
        public const int DATE_DIALOG_ID = 1001;
        /// <summary>
        ///     The value to check if the return intent is from time dialog control.
        /// </summary>
        public const int TIME_DIALOG_ID = 1002;
        /// <summary>
        ///     The value to check if the return intent is from a classification control.
        /// </summary>
        public const int CLASSIFICATION_DIALOG_ID = 1003;
        /// <summary>
        ///     The value to check if the return intent is from a lookup control.
        /// </summary>
        public const int LOOKUP_DIALOG_ID = 1004;
        /// <summary>
        ///     The value to check if the return intent is to show the login dialog.
        /// </summary>
        public const int LOGIN_DIALOG_ID = 1005;


        /// <summary>
        ///     Minimum distance fo a swipe to be recognised
        /// </summary>
        public const int SWIPE_MIN_DISTANCE = 90;
        /// <summary>
        ///     Minimum velocity for a swipe to be recognised.
        /// </summary>
        public const int SWIPE_THRESHOLD_VELOCITY = 60;

        /// <summary>
        ///     The minimum scaling factor advisable with the pinch/zoom action.
        /// </summary>
        public const float ZOOM_MINIMUM_SCALEFACTOR = 0.2f;
        /// <summary>
        ///     The maximum scaling factor advisable with the pinch/zoom action.
        /// </summary>
        public const float ZOOM_MAXIMUM_SCALEFACTOR = 5.0f;

        /// <summary>
        ///     How many pixels should be added to the height of a text box.
        /// </summary>
        public const int TEXTBOX_HEIGHT_TO_ADD = 10;
    }
}
