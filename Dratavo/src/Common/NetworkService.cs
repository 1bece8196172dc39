/*
 * Checks whether the services can be reached by fetching the configured ping host and comparing
 * its body with the configured ping string. StartReconnecting runs at most one background loop at
 * a time, guarded by reconnectingLock. The loop waits the ping interval, then stops once Radium is
 * connected, there are no stored credentials, or a ping and Radium.Initialize both succeed.
 * StopReconnecting cancels the loop, and the loop clears its token source only if that source is
 * still the current one.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ModernHttpClient;

namespace Common
{
	/// <summary>
	/// Tells whether the services can be reached (the configuration's ping file answers with its
	/// ping string) and, while reconnecting, signs in again every ping interval until connected.
	/// </summary>
	public class NetworkService
	{
		CancellationTokenSource reconnecting;
		readonly object reconnectingLock = new object ();

		public bool ConnectivityCheck ()
		{
			var config = ConfigurationManager.CurrentConfiguration;
			try {
				using (var client = new HttpClient (new NativeMessageHandler ())) {
					// A zero or negative configured timeout falls back to 7000 ms.
					client.Timeout = TimeSpan.FromMilliseconds (config.PingCheckTimeoutMilliseconds > 0 ? config.PingCheckTimeoutMilliseconds : 7000);
					// .Result blocks the calling thread, and failures come wrapped in an
					// AggregateException, which is why the log uses GetBaseException.
					var body = client.GetStringAsync (config.ReconnectionPingHost).Result;
					// An empty ping string accepts any body. Otherwise the trimmed body must match
					// it exactly.
					return string.IsNullOrEmpty (config.ReconnectionPingString) || body.Trim () == config.ReconnectionPingString;
				}
			} catch (Exception ex) {
				MobileLogger.Info ("NetworkService->ConnectivityCheck(): " + config.ReconnectionPingHost + " unreachable.", ex.GetBaseException ().Message);
				return false;
			}
		}

		public void StartReconnecting ()
		{
			CancellationToken token;
			lock (reconnectingLock) {
				// A loop is already running, so a second call does nothing.
				if (reconnecting != null)
					return;
				reconnecting = new CancellationTokenSource ();
				token = reconnecting.Token;
			}
			MobileLogger.Info ("NetworkService->StartReconnecting()");
			Task.Run (async () => {
				while (!token.IsCancellationRequested) {
					var interval = ConfigurationManager.CurrentConfiguration.PingCheckIntervalMilliseconds;
					try {
						// The interval is read on every pass, so configuration changes take
						// effect. Zero or less means 3000 ms.
						await Task.Delay (interval > 0 ? interval : 3000, token);
					} catch (TaskCanceledException) {
						break;
					}
					if (Radium.IsConnected || !Radium.LoginService.HasUserCredentials || (ConnectivityCheck () && Radium.Initialize ()))
						break;
				}
				lock (reconnectingLock) {
					// A Stop followed by a Start may already have put a new source in place, and
					// that newer loop's source must not be cleared here.
					if (reconnecting != null && reconnecting.Token == token)
						reconnecting = null;
				}
			});
		}

		public void StopReconnecting ()
		{
			lock (reconnectingLock) {
				reconnecting?.Cancel ();
				reconnecting = null;
			}
		}
	}
}
