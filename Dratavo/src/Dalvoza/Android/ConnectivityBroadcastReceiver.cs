/*
 * Raises ConnectionStatusChanged with empty args for every broadcast it receives. The intent
 * itself is never examined, and with no subscribers nothing happens.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;

namespace Dalvoza.Android
{
	[BroadcastReceiver]
	public class ConnectivityBroadcastReceiver : BroadcastReceiver
	{
		public event EventHandler ConnectionStatusChanged;

		public override void OnReceive (Context context, Intent intent)
		{
			if(ConnectionStatusChanged != null)
				ConnectionStatusChanged (this, EventArgs.Empty);
		}
	}
}
