/*
 * Looks up the app's Android string resources by name through the application context, and fills
 * formatted ones using the current culture that Language gives.
 */
using System;
using System.Globalization;
using Android.App;

namespace Common
{
	/// <summary>The app's strings, looked up by resource name in Resources/values.</summary>
	public static class AndroidLocalizationHelper
	{
		public static string GetStringResourceByName (string name)
		{
			var context = Application.Context;
			// GetIdentifier gives 0 when no string resource has this name, and that 0 is what
			// GetString then receives.
			return context.GetString (context.Resources.GetIdentifier (name, "string", context.PackageName));
		}

		public static string GetStringResourceByNameFormatted (string name, params object[] args)
		{
			// Placeholders such as {0} are filled from args using CultureInfo.CurrentCulture, so
			// numbers and dates follow the device's culture.
			return string.Format (Language.CurrentCulture, GetStringResourceByName (name), args);
		}
	}

	public static class Language
	{
		public static CultureInfo CurrentCulture => CultureInfo.CurrentCulture;
	}
}
