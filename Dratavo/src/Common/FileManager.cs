/*
 * Stores string values by key in the app's default Android shared preferences. Each operation
 * catches and logs its own exceptions instead of throwing them.
 */
using System;
using System.Text;
using Android.App;
using Android.Preferences;

namespace Common
{
	public static class FileManager
	{
		public static void ClearKeys()
		{
			try
			{
				PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().Clear().Commit();
			}
			catch (Exception ex)
			{
				MobileLogger.Error("FileManager->ClearKeys() raised an exception.", ex, true);
			}
		}

		public static string ReadKey(string key)
		{
			try
			{
				var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
				// A missing key reads as an empty string and a failure returns null;
				// ConfigurationManager.Initialize treats both as nothing stored.
				return prefs.GetString(key, string.Empty);
			}
			catch (Exception ex)
			{
				MobileLogger.Error("FileManager->ReadKey() raised an exception.", ex, true);
				return null;
			}
		}

		public static void WriteKey(string key, string value)
		{
			try
			{
				// Null is stored as an empty string, the same value ReadKey returns for a missing
				// key.
				if (value == null)
					value = "";

				var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
				var editor = prefs.Edit();
				editor.PutString(key, value);
				// Commit writes synchronously, so the value is saved by the time WriteKey returns.
				editor.Commit();
			}
			catch (Exception ex)
			{
				MobileLogger.Error("FileManager->WriteKey() raised an exception.", ex, true);
			}
		}
	}
}
