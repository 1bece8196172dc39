/*
 * Shows the app's preference screen and keeps it in step with the notification settings held by
 * Radium.FriendsService and with the app language. OnCreate copies the fetched notification
 * settings into the default shared preferences and seeds a language key from the device locale,
 * both before the preference XML is loaded. OnResume looks up the widgets and registers for change
 * callbacks. OnPause unregisters them after sending the notification settings back on a background
 * task. OnSharedPreferenceChanged ties each favorite box to its "all" box and copies every flag
 * into the shared settings object; it also asks for confirmation before ChangeLanguage applies a
 * new locale and restarts the activity.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Support.V7.App;
using Android.OS;
using Android.Preferences;
using Common;
using Java.Util;
using Newtonsoft.Json;
using Configuration = Android.Content.Res.Configuration;

namespace Dalvoza.Android.Activities
{
	[Activity(Icon = "@drawable/ic_launcherx", Label = "@string/prefsTitle", Theme = "@style/Theme.AppCompat.Light.DarkActionBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class SettingsActivity : PreferenceActivity, ISharedPreferencesOnSharedPreferenceChangeListener
	{
		/// <summary>
		/// FindPreference looks widgets up by these strings, so each must match a key in the
		/// Settings preference XML.
		/// </summary>
		public static readonly string PrefsKeyAllFriends = "prefsKeyNotificationAllFriends";
		public static readonly string PrefsKeyFavoriteFriends = "prefsKeyNotificationFavoriteFriends";
		public static string PrefsKeyAllGroups = "prefsKeyNotificationAllGroups";
		public static string PrefsKeyFavoriteGroups = "prefsKeyNotificationFavoriteGroups";
		public static string PrefsKeyFriendRequests = "prefsKeyNotificationFriendRequests";
		public static string PrefsKeyTimestampVisibility = "prefsKeyTimestampVisibility";
		public static string PrefsKeyOfflineFriends = "prefsKeyShowOfflineFriends";
		public static string PrefsKeySoundEnabled = "prefsKeySoundEnabled";
		public static string PrefsKeyVibrationEnabled = "prefsKeyVibrationEnabled";
		public static string PrefsKeyLanguage = "prefsKeyLanguage";
		public static string PrefsKeyMentions = "prefsKeyNotificationMentions";
		public static string PrefsKeyCallSettings = "prefsKeyCallSettings";

		/// <summary>
		/// Holds the settings fetched in OnCreate; while it is null, OnPause and
		/// OnSharedPreferenceChanged skip all notification syncing.
		/// </summary>
		private NotificationSettings _notificationSettings;
		private CheckBoxPreference _allFriends;
		private CheckBoxPreference _favoriteFriends;
		private CheckBoxPreference _allGroups;
		private CheckBoxPreference _favoriteGroups;
		private CheckBoxPreference _mentions;
		private ListPreference _languagePreference;
		/// <summary>
		/// Holds the language value and display entry last accepted. They are used to detect a real
		/// change and to roll back when the restart dialog is cancelled.
		/// </summary>
		private string _lastLanguageValue;
		private string _lastLanguageEntry;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Only a true result copies the settings into preferences. A favorite key is stored
			// checked whenever its "all" flag is set: all-friends true with favorite-friends false
			// still stores true for favorites. The listener is not registered yet, so these writes
			// trigger no callbacks.
			if (Radium.FriendsService.GetNotificationSettings(out _notificationSettings))
			{
				ISharedPreferences _prefs = PreferenceManager.GetDefaultSharedPreferences(this);
				ISharedPreferencesEditor _editor = _prefs.Edit();

				_editor.PutBoolean(SettingsActivity.PrefsKeyAllFriends, _notificationSettings.MessagesFromAllFriends);
				_editor.PutBoolean(SettingsActivity.PrefsKeyFavoriteFriends, _notificationSettings.MessagesFromAllFriends || _notificationSettings.MessagesFromFavoriteFriends);
				_editor.PutBoolean(SettingsActivity.PrefsKeyAllGroups, _notificationSettings.MessagesFromAllGroups);
				_editor.PutBoolean(SettingsActivity.PrefsKeyFavoriteGroups, _notificationSettings.MessagesFromAllGroups || _notificationSettings.MessagesFromFavoriteGroups);
				_editor.PutBoolean(SettingsActivity.PrefsKeyFriendRequests, _notificationSettings.FriendRequests);
				_editor.PutBoolean(SettingsActivity.PrefsKeyOfflineFriends, Radium.FriendsService.ShowOfflineFriends);
				_editor.PutBoolean(SettingsActivity.PrefsKeyTimestampVisibility, Radium.MessageTimestampVisibility);
				_editor.PutBoolean(PrefsKeyMentions, _notificationSettings.Mentions);

				_editor.Apply();
			}

			// When no language key is stored, one is built from the device locale. Everything
			// after the first dash is upper-cased, and the result is written under the language
			// key in shared preferences.
			var prefKey = FileManager.ReadKey(PrefsKeyLanguage);
			if (string.IsNullOrEmpty(prefKey))
			{
				prefKey = Locale.Default.ToString().Replace("_", "-");
				// Make sure the country code is capitalized ("pt-br" -> "pt-BR")
				var dashIndex = prefKey.IndexOf("-");
				if (dashIndex >= 0)
				{
					var capitalized = prefKey.Substring(0, dashIndex) + prefKey.Substring(dashIndex).ToUpper();
					prefKey = capitalized;
				}

				ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
				prefs.Edit().PutString(PrefsKeyLanguage, prefKey).Apply();
			}

			// The XML is loaded after the values above are written, so the widgets are built
			// showing them.
			AddPreferencesFromResource(Resource.Xml.Settings);
			// This entry holds no value; tapping it only opens CallSettingsActivity.
			FindPreference(PrefsKeyCallSettings).PreferenceClick += (sender, args) => StartActivity(new Intent(this, typeof(CallSettingsActivity)));
		}

		protected override void OnResume()
		{
			base.OnResume();

			// The listener is registered here and removed in OnPause, so callbacks arrive only
			// while the screen is in the foreground.
			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
			prefs.RegisterOnSharedPreferenceChangeListener(this);

			// The widgets are looked up again on every resume. Each cast throws if its key maps to
			// a different preference type.
			_allFriends = (CheckBoxPreference)FindPreference(SettingsActivity.PrefsKeyAllFriends);
			_favoriteFriends = (CheckBoxPreference)FindPreference(SettingsActivity.PrefsKeyFavoriteFriends);
			_allGroups = (CheckBoxPreference)FindPreference(SettingsActivity.PrefsKeyAllGroups);
			_favoriteGroups = (CheckBoxPreference)FindPreference(SettingsActivity.PrefsKeyFavoriteGroups);
			_languagePreference = (ListPreference)FindPreference(SettingsActivity.PrefsKeyLanguage);
			_mentions = (CheckBoxPreference)FindPreference(SettingsActivity.PrefsKeyMentions);

			// Takes a baseline so a later language pick can be compared against it and cancelled
			// back to it.
			_lastLanguageValue = _languagePreference.Value;
			_lastLanguageEntry = _languagePreference.Entry;

			// A favorite box stays locked while its "all" box is checked, since "all" already
			// covers favorites.
			_favoriteFriends.Enabled = !_allFriends.Checked;
			_favoriteGroups.Enabled = !_allGroups.Checked;

			string _languageKey = FileManager.ReadKey(PrefsKeyLanguage);
			// Turns an underscore form into a culture name, e.g. "pt_BR" becomes "pt-BR".
			string selectedLanguageKey = _languageKey.Replace("_", "-");
			// The summary shows the human-readable entry, not the stored value.
			_languagePreference.Summary = _languagePreference.Entry;

			CultureInfo selectedCultureInfo;
			// An unknown culture name is reported and falls back to en-US, so the thread culture
			// is set in both paths.
			try
			{
				selectedCultureInfo = new CultureInfo(selectedLanguageKey);
			}
			catch (Exception e)
			{
				Radium.LogAndReportError("SettingsActivity => CultureInfo threw an exception with " + selectedLanguageKey, e);
				selectedCultureInfo = new CultureInfo("en-US");
			}

			// Setting both cultures on the current thread makes .NET formatting and resource
			// lookups on it follow the chosen language.
			System.Threading.Thread.CurrentThread.CurrentCulture = selectedCultureInfo;
			System.Threading.Thread.CurrentThread.CurrentUICulture = selectedCultureInfo;
		}

		protected override void OnPause()
		{
			base.OnPause();

			//Save notification friend/group preferences
			if (_notificationSettings != null)
			{
				// The call runs on a background task so pausing does not wait for the service. The
				// lambda reads _notificationSettings when it runs, not when it is queued.
				Task.Factory.StartNew(() => { Radium.FriendsService.UpdateNotificationSettings(_notificationSettings.FriendMessagePushPreference, _notificationSettings.GroupMessagePushPreference, _notificationSettings.FriendRequests, _notificationSettings.Mentions); });
			}

			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
			prefs.UnregisterOnSharedPreferenceChangeListener(this);
		}

		/// <summary>
		/// Runs for each stored change while registered, including changes this method writes
		/// itself. A changed favorite key comes back as its own callback; it matches no branch, and
		/// only the sync at the end runs again.
		/// </summary>
		public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
		{
			// Toggling "all friends" gives the favorite box the same state and stores it, so the
			// stored favorite value follows the "all" value.
			if (key.Equals(SettingsActivity.PrefsKeyAllFriends))
			{
				_favoriteFriends.Checked = _allFriends.Checked;
				_favoriteFriends.Enabled = !_allFriends.Checked;
				sharedPreferences.Edit().PutBoolean(SettingsActivity.PrefsKeyFavoriteFriends, _allFriends.Checked).Apply();
			}
			else if (key.Equals(SettingsActivity.PrefsKeyAllGroups))
			{
				_favoriteGroups.Checked = _allGroups.Checked;
				_favoriteGroups.Enabled = !_allGroups.Checked;
				sharedPreferences.Edit().PutBoolean(SettingsActivity.PrefsKeyFavoriteGroups, _allGroups.Checked).Apply();
			}
			else if (key.Equals(SettingsActivity.PrefsKeyLanguage) && _languagePreference.Entry != _lastLanguageEntry)
			{
				// The dialog opens only when the entry differs from the last accepted one. Because
				// of this, the rollback write from Cancel, which restores that entry, does not
				// reopen it.
				var message = string.Format(GetString(Resource.String.confirmPreferencesRestart), _languagePreference.Entry);
				// The OK label is wired to the negative button and Cancel to the positive one. OK
				// applies the language through ChangeLanguage; Cancel restores the previous
				// summary and value and stores the previous value again.
				new global::Android.App.AlertDialog.Builder(this).SetTitle(Resources.GetString(Resource.String.restartAppTitle)).SetMessage(message).SetNegativeButton(Resource.String.ok, (sender, args) =>
				{
					ChangeLanguage();
				}).SetPositiveButton(Resource.String.cancel, (sender, args) =>
				{
					_languagePreference.Summary = _lastLanguageEntry;
					_languagePreference.Value = _lastLanguageValue;
					sharedPreferences.Edit().PutString(PrefsKeyLanguage, _lastLanguageValue).Apply();
				}).Create().Show();
			}

			//Update notification friend/group settings
			if (_notificationSettings != null)
			{
				// Every flag is copied back on any change, defaulting to true when a key is
				// missing. OnPause sends the result to the service.
				_notificationSettings.MessagesFromAllFriends = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyAllFriends, true);
				_notificationSettings.MessagesFromFavoriteFriends = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyFavoriteFriends, true);
				_notificationSettings.MessagesFromAllGroups = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyAllGroups, true);
				_notificationSettings.MessagesFromFavoriteGroups = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyFavoriteGroups, true);
				_notificationSettings.FriendRequests = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyFriendRequests, true);
				_notificationSettings.Mentions = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyMentions, true);
			}

			// These two flags go straight to their global holders, whether or not notification
			// settings loaded.
			Radium.FriendsService.ShowOfflineFriends = sharedPreferences.GetBoolean(SettingsActivity.PrefsKeyOfflineFriends, true);
			Radium.MessageTimestampVisibility = sharedPreferences.GetBoolean(PrefsKeyTimestampVisibility, true);
		}

		private void ChangeLanguage()
		{
			// Accepts the new language as the baseline for the next comparison.
			_lastLanguageValue = _languagePreference.Value;
			_lastLanguageEntry = _languagePreference.Entry;
			_languagePreference.Summary = _languagePreference.Entry;

			var selectedLanguageKey = _languagePreference.Value.Replace("_", "-");

			// Split the key into language and country. Example: Locale("pt", "BR")
			var splitKey = selectedLanguageKey.Split(new [] { '-' }, 2);

			// Only the first dash splits the key: "pt-BR" gives Locale("pt","BR"), "en" gives
			// Locale("en",""), and "zh-Hant-TW" gives Locale("zh","Hant-TW").
			var udpatedLocale = new Locale(splitKey[0], splitKey.Length < 2 ? string.Empty : splitKey[1]);
			// Changes the process-wide default locale, then updates the base context's resources
			// so strings load in the new language.
			Locale.Default = udpatedLocale;

			var configuration = new Configuration();
			configuration.Locale = udpatedLocale;
			BaseContext.Resources.UpdateConfiguration(configuration, BaseContext.Resources.DisplayMetrics);
			// Finishing and then starting the same intent recreates the screen, so its texts
			// reload under the new locale.
			Finish();
			StartActivity(Intent);
		}
	}
}
