/*
 * Declares the broadcast receiver for push messaging and device boot; all behaviour is inherited
 * from GcmBroadcastReceiverBase, parameterized with GcmService.
 */
using Android.App;
using Android.Content;
using Gcm.Client;

namespace Dalvoza.Android
{
    /// <summary>
    /// The permission limits delivery to senders holding the C2DM SEND permission, and the filters
    /// cover boot completion, incoming messages, registration results and retries.
    /// </summary>
    [BroadcastReceiver(Permission = @"com.google.android.c2dm.permission.SEND")]
	[IntentFilter(new string[] { @"android.intent.action.BOOT_COMPLETED" })]
	[IntentFilter(new string[] { @"com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { @"@PACKAGE_NAME@" })]
	[IntentFilter(new string[] { @"com.google.android.c2dm.intent.REGISTRATION" }, Categories = new string[] { @"@PACKAGE_NAME@" })]
    [IntentFilter(new[] { @"com.google.android.gcm.intent.RETRY" }, Categories = new[] { @"@PACKAGE_NAME@" })]
	public class GcmBroadcastReceiver : GcmBroadcastReceiverBase<GcmService>
	{
	}
}
