// Stands in for Android.OS.Build and BatteryManager: what the device says about itself.
namespace Android.OS
{
	public static class Build
	{
		public static string Manufacturer => "Dratavo";
		public static string Model => "Dratavo stand-in (" + System.Runtime.InteropServices.RuntimeInformation.OSDescription + ")";

		public static class VERSION
		{
			/// <summary>
			/// Fixed here; Android reports the running device's release and API level.
			/// </summary>
			public static string Release => "5.0";
			public static string Codename => "REL";
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Lollipop;
		}
	}

	public enum BuildVersionCodes
	{
		GingerbreadMr1 = 10,
		Lollipop = 21
	}

	public static class BatteryManager
	{
		public const string ExtraLevel = "level";
		public const string ExtraScale = "scale";
	}
}
