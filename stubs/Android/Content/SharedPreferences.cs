// Stands in for Android's ISharedPreferences: one JSON file per data folder (DRATAVO_DATA, else a temp folder); listeners hear committed changes on the UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Android.Content
{
	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }
		bool Contains (string key);
		string GetString (string key, string defValue);
		bool GetBoolean (string key, bool defValue);
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		ISharedPreferencesEditor Edit ();
		void RegisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener);
		void UnregisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor Remove (string key);
		ISharedPreferencesEditor Clear ();
		bool Commit ();
		void Apply ();
	}

	public interface ISharedPreferencesOnSharedPreferenceChangeListener
	{
		void OnSharedPreferenceChanged (ISharedPreferences sharedPreferences, string key);
	}

	class FileSharedPreferences : ISharedPreferences
	{
		static readonly object fileLock = new object ();
		static readonly Dictionary<string, List<ISharedPreferencesOnSharedPreferenceChangeListener>> listeners = new Dictionary<string, List<ISharedPreferencesOnSharedPreferenceChangeListener>> ();
		readonly string path;

		public FileSharedPreferences (string path) { this.path = Path.GetFullPath (path); }

		/// <summary>
		/// The file is read again on every get; Android loads the preferences once and serves reads
		/// from memory.
		/// </summary>
		Dictionary<string, object> Load () => File.Exists (path) ? JsonConvert.DeserializeObject<Dictionary<string, object>> (File.ReadAllText (path)) ?? new Dictionary<string, object> () : new Dictionary<string, object> ();

		T Get<T> (string key, T defValue)
		{
			lock (fileLock)
				return Load ().TryGetValue (key, out var value) && value != null ? (T)Convert.ChangeType (value, typeof (T)) : defValue;
		}

		public IDictionary<string, object> All { get { lock (fileLock) return Load (); } }
		public bool Contains (string key) { lock (fileLock) return Load ().ContainsKey (key); }
		public string GetString (string key, string defValue) => Get (key, defValue);
		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);
		public int GetInt (string key, int defValue) => Get (key, defValue);
		public long GetLong (string key, long defValue) => Get (key, defValue);
		public ISharedPreferencesEditor Edit () => new Editor (this);

		public void RegisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener)
		{
			lock (listeners) {
				if (!listeners.TryGetValue (path, out var list))
					listeners[path] = list = new List<ISharedPreferencesOnSharedPreferenceChangeListener> ();
				if (!list.Contains (listener))
					list.Add (listener);
			}
		}

		public void UnregisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener)
		{
			lock (listeners)
				if (listeners.TryGetValue (path, out var list))
					list.Remove (listener);
		}

		class Editor : ISharedPreferencesEditor
		{
			readonly FileSharedPreferences prefs;
			readonly Dictionary<string, object> puts = new Dictionary<string, object> ();
			bool clear;

			public Editor (FileSharedPreferences prefs) { this.prefs = prefs; }

			ISharedPreferencesEditor Put (string key, object value) { puts[key] = value; return this; }
			public ISharedPreferencesEditor PutString (string key, string value) => Put (key, value);
			public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);
			public ISharedPreferencesEditor PutInt (string key, int value) => Put (key, value);
			public ISharedPreferencesEditor PutLong (string key, long value) => Put (key, value);
			public ISharedPreferencesEditor Remove (string key) => Put (key, null);
			public ISharedPreferencesEditor Clear () { clear = true; return this; }
			/// <summary>
			/// The write happens at once on the calling thread, whereas Android's Apply updates
			/// memory and writes to disk later.
			/// </summary>
			public void Apply () => Commit ();

			// As on Android, a clear applies before the puts of the same edit; a null put removes the key.
			public bool Commit ()
			{
				List<string> changed;
				lock (fileLock) {
					var old = prefs.Load ();
					var values = clear ? new Dictionary<string, object> () : new Dictionary<string, object> (old);
					foreach (var put in puts)
						if (put.Value == null)
							values.Remove (put.Key);
						else
							values[put.Key] = put.Value;
					Directory.CreateDirectory (Path.GetDirectoryName (prefs.path));
					File.WriteAllText (prefs.path + ".tmp", JsonConvert.SerializeObject (values, Formatting.Indented));
					File.Move (prefs.path + ".tmp", prefs.path, true);
					changed = puts.Keys.Where (k => !(old.TryGetValue (k, out var o) && Equals (o?.ToString (), puts[k]?.ToString ()))).ToList ();
				}
				List<ISharedPreferencesOnSharedPreferenceChangeListener> hearers;
				lock (listeners)
					hearers = listeners.TryGetValue (prefs.path, out var list) ? list.ToList () : new List<ISharedPreferencesOnSharedPreferenceChangeListener> ();
				foreach (var key in changed)
					foreach (var l in hearers)
						if (OS.Looper.MainLooper.IsCurrentThread)
							l.OnSharedPreferenceChanged (prefs, key);
						else
							OS.Looper.MainLooper.Enqueue (() => l.OnSharedPreferenceChanged (prefs, key));
				return true;
			}
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		// Where the device keeps the app's data; set DRATAVO_DATA to choose it.
		public static string DataDirectory => Environment.GetEnvironmentVariable ("DRATAVO_DATA") is string dir && dir.Length > 0 ? dir : Path.Combine (Path.GetTempPath (), "dratavo");

		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences (Android.Content.Context context)
			=> new Android.Content.FileSharedPreferences (Path.Combine (DataDirectory, "preferences.json"));
	}
}
