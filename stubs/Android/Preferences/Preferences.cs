// Stands in for Android.Preferences' settings screen: preferences read from the app's Resources/xml, kept in the default shared preferences, shown as a list (a check box toggles, a list opens a pick dialog, a plain one tells its click handlers).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
	public class Preference : Java.Lang.Object
	{
		protected internal Preference (Context context, string key, string title, string defaultValue) { Context = context; Key = key; Title = title; DefaultValue = defaultValue; }
		public Context Context { get; }
		public string Key { get; }
		public string Title { get; set; }
		public virtual string Summary { get; set; }
		public bool Enabled { get; set; } = true;
		protected string DefaultValue { get; }
		protected ISharedPreferences Store => PreferenceManager.GetDefaultSharedPreferences (Context);
		// A tap on the preference's row: tells its click handlers.
		public virtual void PerformClick () => PreferenceClick?.Invoke (this, new PreferenceClickEventArgs (true, this));
		/// <summary>
		/// Raised by the base PerformClick even when Enabled is false, unlike Android, whose
		/// performClick does nothing for a disabled preference. The check box override below only
		/// toggles and never raises it, while Android calls the click listener after toggling.
		/// </summary>
		public event EventHandler<PreferenceClickEventArgs> PreferenceClick;
	}

	public class PreferenceClickEventArgs : EventArgs
	{
		public PreferenceClickEventArgs (bool handled, Preference preference) { Handled = handled; Preference = preference; }
		public bool Handled { get; set; }
		public Preference Preference { get; }
	}

	public class TwoStatePreference : Preference
	{
		protected internal TwoStatePreference (Context context, string key, string title, string defaultValue) : base (context, key, title, defaultValue) { }
		// Read from and written to the shared preferences (writing tells their listeners).
		public bool Checked {
			get => Store.GetBoolean (Key, DefaultValue == "true");
			set { if (value != Checked || !Store.Contains (Key)) Store.Edit ().PutBoolean (Key, value).Apply (); }
		}
		public override void PerformClick () { if (Enabled) Checked = !Checked; }
	}

	public class CheckBoxPreference : TwoStatePreference
	{
		internal CheckBoxPreference (Context context, string key, string title, string defaultValue) : base (context, key, title, defaultValue) { }
	}

	public class ListPreference : Preference
	{
		internal ListPreference (Context context, string key, string title, string defaultValue, string[] entries, string[] values) : base (context, key, title, defaultValue) { Entries = entries; EntryValues = values; }
		public string[] Entries { get; }
		public string[] EntryValues { get; }
		public string Value { get => Store.GetString (Key, DefaultValue); set => Store.Edit ().PutString (Key, value).Apply (); }
		public string Entry => Array.IndexOf (EntryValues, Value) is int i && i >= 0 ? Entries[i] : null;
		// Opens the pick dialog; picking an entry stores its value.
		public override void PerformClick ()
		{
			// The dialog lists plain items with no mark on the current value, and it stores the
			// pick without asking a change listener first. Android shows single-choice items and
			// calls the change listener before setting.
			if (Enabled)
				new AlertDialog.Builder (Context).SetTitle (Title).SetItems (Entries, (s, e) => Value = EntryValues[e.Which]).SetNegativeButton ("Cancel", null).Show ();
		}
	}

	public class PreferenceActivity : Activity
	{
		readonly List<Preference> preferences = new List<Preference> ();
		public IReadOnlyList<Preference> Preferences => preferences;
		public Preference FindPreference (string key) => preferences.FirstOrDefault (p => p.Key == key);

		// Reads Resources/xml/<name>.xml and shows its preferences as a list.
		public void AddPreferencesFromResource (int preferencesResId)
		{
			var name = Content.Res.Resources.NameOf ("Xml", preferencesResId) ?? throw new Content.Res.Resources.NotFoundException ("Xml resource ID #0x" + preferencesResId.ToString ("x"));
			// Only Preference, CheckBoxPreference and ListPreference elements become rows, and
			// every other element is skipped, where Android inflates it.
			foreach (var e in Content.Res.Resources.Xml ("xml", name).Descendants ()) {
				string A (string n) => e.Attributes ().FirstOrDefault (a => a.Name.LocalName == n)?.Value;
				string[] Values (string n) => A (n) is string r ? Resources.GetStringArray (Content.Res.Resources.IdOf ("Array", r.Substring (r.IndexOf ('/') + 1))) : new string[0];
				var title = LayoutInflater.Text (A ("title"));
				switch (e.Name.LocalName) {
				case "Preference": preferences.Add (new Preference (this, A ("key"), title, null) { Summary = LayoutInflater.Text (A ("summary")) }); break;
				case "CheckBoxPreference": preferences.Add (new CheckBoxPreference (this, A ("key"), title, A ("defaultValue")) { Summary = LayoutInflater.Text (A ("summary")) }); break;
				case "ListPreference": preferences.Add (new ListPreference (this, A ("key"), title, A ("defaultValue"), Values ("entries"), Values ("entryValues")) { Summary = LayoutInflater.Text (A ("summary")) }); break;
				}
			}
			var list = new ListView (this) { Id = Android.Resource.Id.List };
			list.Adapter = new PreferenceAdapter (this);
			list.ItemClick += (s, e) => preferences[e.Position].PerformClick ();
			PreferenceManager.GetDefaultSharedPreferences (this).RegisterOnSharedPreferenceChangeListener (new Refresher (list));
			SetContentView (list);
		}

		class Refresher : Java.Lang.Object, ISharedPreferencesOnSharedPreferenceChangeListener
		{
			readonly ListView list;
			public Refresher (ListView list) { this.list = list; }
			public void OnSharedPreferenceChanged (ISharedPreferences prefs, string key) => ((BaseAdapter)list.Adapter).NotifyDataSetChanged ();
		}

		class PreferenceAdapter : BaseAdapter
		{
			readonly PreferenceActivity activity;
			public PreferenceAdapter (PreferenceActivity activity) { this.activity = activity; }
			public override int Count => activity.preferences.Count;
			public override Java.Lang.Object GetItem (int position) => activity.preferences[position];
			public override long GetItemId (int position) => position;
			public override bool IsEnabled (int position) => activity.preferences[position].Enabled;
			public override int GetItemViewType (int position) => activity.preferences[position] is TwoStatePreference ? 1 : 0;
			public override int ViewTypeCount => 2;
			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				var p = activity.preferences[position];
				var text = p.Title + (string.IsNullOrEmpty (p.Summary) ? "" : " (" + p.Summary + ")");
				if (p is TwoStatePreference t) {
					var box = convertView as CheckBox ?? new CheckBox (activity);
					box.Text = text;
					box.Checked = t.Checked;
					box.Enabled = p.Enabled;
					return box;
				}
				var view = convertView as TextView ?? new TextView (activity);
				view.Text = text;
				view.Enabled = p.Enabled;
				return view;
			}
		}
	}
}
