/*
 * Builds a text summary of the device from Android Build values and the last battery-changed
 * broadcast. The summary covers OS version, device name, battery percentage and a multitasking
 * flag.
 */
using System;
using Dratavo.Logging;

using Android.App;
using Android.Content;
using Android.OS;

namespace Common
{
	public static class SystemHelper
	{
		public static string GetDeviceName()
		{
			string manufacturer = Build.Manufacturer;
			string model = Build.Model;
			// Avoids repeating the maker, e.g. manufacturer "Maker" and model "Maker M1" give
			// "Maker M1", while model "M1" gives "Maker M1".
			if( model.StartsWith( manufacturer ) ) {
				return model;
			} else {
				return string.Concat( manufacturer, " ", model );
			}
		}

		public static bool IsMultitaskingSupported => true;

		public static string BatteryLevel {
			get {
				var intent = new IntentFilter( Intent.ActionBatteryChanged );
				// Registering a null receiver for this sticky broadcast returns the last battery
				// intent without keeping a registration.
				var battery = Application.Context.RegisterReceiver( null, intent );
				var level = battery.GetIntExtra( BatteryManager.ExtraLevel, -1 );
				var scale = battery.GetIntExtra( BatteryManager.ExtraScale, -1 );
				// Level 3 with scale 4 gives 75.0, floored to 75, so "75%".
				return System.Math.Floor( level * 100D / scale ) + "%";
			}
		}

		public static string Device => GetDeviceName();

		public static string Version => string.Concat( Build.VERSION.Release, Build.VERSION.Codename, Build.VERSION.SdkInt );

		public static string GetSummary()
		{
			var onoff = IsMultitaskingSupported ? "YES" : "NO";
			return string.Format( "Version: {0}\nModel: {1}\nBattery Level: {2}\nMultitasking Supported: {3}",
				Version,
				Device,
				BatteryLevel,
				onoff );
		}
	}
}
