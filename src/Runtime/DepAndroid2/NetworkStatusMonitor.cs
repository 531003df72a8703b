/*
 * Reports the device's connectivity as a NetworkState by asking Android's ConnectivityManager for
 * the active network. Each read of State re-runs this check, so the field always holds the latest
 * result.
 */
using System;
using Android.Content;
using Android.Net;
using Android.App;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
	public class NetworkStatusMonitor
	{
		NetworkState _state;
		public NetworkStatusMonitor()
		{		
		}

		public NetworkState State
		{
			get 
			{ 
				UpdateNetworkStatus();

				return _state; 
			}
		}

		public void UpdateNetworkStatus()
		{
			_state = NetworkState.Unknown;

			var manager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);

			NetworkInfo networkInfo = manager.ActiveNetworkInfo;

			// A null ActiveNetworkInfo means there is no active network. It is treated as
			// Disconnected, as is a network that is neither connected nor connecting.
			if (networkInfo != null && networkInfo.IsConnectedOrConnecting)
			{
				// Every connected type other than Wi-Fi, such as ethernet, is reported as ConnectedData.
				_state = networkInfo.Type == ConnectivityType.Wifi ? NetworkState.ConnectedWifi : NetworkState.ConnectedData;
			}
			else
			{
				_state = NetworkState.Disconnected;
			}
		}
	}
}
