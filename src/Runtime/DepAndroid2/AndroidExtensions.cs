/*
 * Extension methods on SurveyInfo used by the Android screens. GetIconResId picks a list icon from
 * the survey's state and run mode. CreateIntent builds a pending intent that reopens MainActivity
 * with the survey's key fields as extras. GetAvailableSurveyActions checks which networks are
 * reachable and looks up the survey's server park definition. It then hands both to the SurveyInfo
 * overload that decides the allowed actions.
 */
using Android.App;
using Android.Content;
using Android.OS;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Shared.App;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;
using TaskStackBuilder = Android.Support.V4.App.TaskStackBuilder;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public static class AndroidExtensions
    {
        public static int GetIconResId(this SurveyInfo survey)
        {
            switch (survey.SurveyState)
            {
                case SurveyState.InstalledOnServer:
                {
                    // An on-server survey gets the remote icon only when it is self-administered.
                    // Any other run mode gets the plain installed icon.
                    if (survey.RunMode == RunMode.SelfAdministered)
                    { //If it is a remote installed
                        return Resource.Drawable.ic_survey_installed_remote;
                    }
                    return Resource.Drawable.ic_survey_installed;
                    }
                case SurveyState.InstalledOnClient:
                    return Resource.Drawable.ic_survey_installed_downloadable;
                default:
                    // Details not available.
                    return Resource.Drawable.ic_survey_installed_remote;
            }
        }

        /// <summary>
        /// The extra keys here must match the ones the activity reads back. AddParentStack puts
        /// MainActivity's declared parents below the result intent, so Back walks up that chain.
        /// Every call targets MainActivity with request code 0, so with UpdateCurrent a second call
        /// reuses the existing pending intent and replaces its extras with the latest survey's.
        /// </summary>
        public static PendingIntent CreateIntent(this SurveyInfo survey, Context context)
        {
            Bundle bundle = new Bundle();
            bundle.PutString("InstrumentId", survey.Id);
            bundle.PutString("InstrumentName", survey.Name);
            bundle.PutString("Host", survey.Host);
            bundle.PutString("ServerPark", survey.ServerPark);
            bundle.PutInt("Port", survey.Port);
            var resultIntent = new Intent(context, typeof(MainActivity));
            resultIntent.PutExtras(bundle);

            var stackBuilder = TaskStackBuilder.Create(context);

            stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(MainActivity)));
            stackBuilder.AddNextIntent(resultIntent);

            return stackBuilder.GetPendingIntent(0, (int)PendingIntentFlags.UpdateCurrent);
        }

        /// <summary>
        /// WiFi is tested first, and mobile data is only tested when WiFi was skipped or found
        /// unavailable. If both flags are false, the connection counts as valid. For example,
        /// testWiFi true with WiFi down and testMobileData false gives false.
        /// </summary>
        public static AvailableSurveyActions GetAvailableSurveyActions(this SurveyInfo survey,
            bool testWiFi = true,
            bool testMobileData = true)
        {
            var validConnection = true;

            if (testWiFi)
            {
                validConnection = Shared.Util.Network.IsWifiAvailable();
            }

            if ((!testWiFi || !validConnection) && testMobileData)
            {
                validConnection = Shared.Util.Network.IsMobileNetworkAvailable();
            }

            var serverPark = AdminLogic.ServerManager.GetServerParkDefinition(survey.ServerPark);

            return survey.GetAvailableSurveyActions(serverPark, validConnection);
        }
    }
}
