// Stands in for Android's ISharedPreferences: one JSON file per data folder (DRATAVO_DATA, else a temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Android.Content
{
	public interface ISharedPreferences
	{
		string GetString (string key, string defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor Clear ();
		bool Commit ();
	}

	class FileSharedPreferences : ISharedPreferences
	{
		static readonly object fileLock = new object ();
		readonly string path;

		public FileSharedPreferences (string path) { this.path = path; }

		Dictionary<string, string> Load () => File.Exists (path) ? JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (path)) ?? new Dictionary<string, string> () : new Dictionary<string, string> ();

		public string GetString (string key, string defValue)
		{
			lock (fileLock)
				return Load ().TryGetValue (key, out var value) ? value : defValue;
		}

		public ISharedPreferencesEditor Edit () => new Editor (this);

		class Editor : ISharedPreferencesEditor
		{
			readonly FileSharedPreferences prefs;
			readonly Dictionary<string, string> puts = new Dictionary<string, string> ();
			bool clear;

			public Editor (FileSharedPreferences prefs) { this.prefs = prefs; }

			public ISharedPreferencesEditor PutString (string key, string value) { puts[key] = value; return this; }
			public ISharedPreferencesEditor Clear () { clear = true; return this; }

			/// <summary>As on Android, a clear applies before the puts of the same edit.</summary>
			public bool Commit ()
			{
				lock (fileLock) {
					var values = clear ? new Dictionary<string, string> () : prefs.Load ();
					foreach (var put in puts)
						values[put.Key] = put.Value;
					Directory.CreateDirectory (Path.GetDirectoryName (prefs.path));
					File.WriteAllText (prefs.path + ".tmp", JsonConvert.SerializeObject (values, Formatting.Indented));
					File.Move (prefs.path + ".tmp", prefs.path, true);
					return true;
				}
			}
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		/// <summary>Where the device keeps the app's data; set DRATAVO_DATA to choose it.</summary>
		public static string DataDirectory => Environment.GetEnvironmentVariable ("DRATAVO_DATA") is string dir && dir.Length > 0 ? dir : Path.Combine (Path.GetTempPath (), "dratavo");

		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences (Android.Content.Context context)
			=> new Android.Content.FileSharedPreferences (Path.Combine (DataDirectory, "preferences.json"));
	}
}
