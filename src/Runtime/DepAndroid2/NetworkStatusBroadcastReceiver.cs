/*
 * Reacts to network change broadcasts by refreshing the monitored state. A data sync starts only
 * when the device goes from disconnected or unknown to connected, and Wi-Fi also syncs surveys.
 * The new state is stored in Globals so the next broadcast can detect the transition.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Net;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
	[BroadcastReceiver(Name = "com.blaise.depandroid.NetworkStatusBroadcastReceiver")]
	public class NetworkStatusBroadcastReceiver : BroadcastReceiver
	{
        private NetworkStatusMonitor _monitor = new NetworkStatusMonitor();

        public override void OnReceive(Context context, Intent intent)
        {
            _monitor.UpdateNetworkStatus();

            if (_monitor.State == NetworkState.ConnectedData || _monitor.State == NetworkState.ConnectedWifi)
            {
                // Example: Unknown to ConnectedWifi runs both syncs, while ConnectedWifi to
                // ConnectedData runs none because the previous state was already connected.
                if (Globals.NetworkState == NetworkState.Disconnected || Globals.NetworkState == NetworkState.Unknown)
                {
                    switch (_monitor.State)
                    {
                        case NetworkState.ConnectedWifi:
                            AdminLogic.Instance.SyncData(false);
                            AdminLogic.Instance.SyncSurveys();
                            break;
                        case NetworkState.ConnectedData:
                            AdminLogic.Instance.SyncData(false);
                            break;
                    }
                }
            }

            Globals.NetworkState = _monitor.State;
        }
    }
}
