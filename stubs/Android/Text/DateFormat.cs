// Stands in for Android.Text.Format.DateFormat: the device clock style follows the current culture.
namespace Android.Text.Format
{
	public static class DateFormat
	{
		public static bool Is24HourFormat (Android.Content.Context context)
			=> !System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains ("t");
	}
}
