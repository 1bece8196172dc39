/*
 * Holds the app-wide configuration: it starts from built-in defaults, Initialize replaces them
 * with a copy saved in preferences, and a background task then polls a remote server for newer
 * versions. StartNewConfigurationCheck and StopNewConfigurationCheck change a shared flag and a
 * generation counter under one lock, and the polling loop in NewConfigurationCheck runs only while
 * both still match what it was started with. A download is accepted only when its remote version
 * number exceeds the current one, its MD5 matches the published checksum and it deserializes. An
 * accepted download is swapped into CurrentConfiguration, announced through ConfigurationUpdated
 * and saved through FileManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dratavo.Logging;
using System.Threading;

namespace Common
{
	public static class ConfigurationManager
	{
		/// <summary>
		/// Carries the language code of a changed translation to TranslationUpdated subscribers.
		/// </summary>
		public class TranslationUpdatedEventArgs : EventArgs
		{
			public string LanguageCode;

			public TranslationUpdatedEventArgs(string languageCode)
			{
				LanguageCode = languageCode;
			}
		}

		public class Configuration
		{
			public System.Version MinimumVersionIOS
			{
				get
				{
					System.Version result;

					if (System.Version.TryParse(MinimumVersionStringIOS, out result))
						return result;
					else
						return new System.Version("0.0.0.0");
				}
			}

			public System.Version MinimumVersionAndroid
			{
				get
				{
					System.Version result;

					if (System.Version.TryParse(MinimumVersionStringAndroid, out result))
						return result;
					else
						return new System.Version("0.0.0.0");
				}
			}

			/// <summary>
			/// Looks up the feature by its enum name in FeatureStates, and a missing key or a null
			/// dictionary gives false. For Servers, a signed-in user whose ID is in
			/// CanCreateServersUserIDs gets true even when the dictionary says false, but only when
			/// FeatureStates itself is non-null.
			/// </summary>
			public bool IsFeatureEnabled(Features feature)
			{
				if (FeatureStates == null)
					return false;

				//client-specific: track configured feature states
				if (feature == Features.Servers && CanCreateServersUserIDs != null)
				{
					// A null CurrentUser skips the override and falls through to the dictionary
					// lookup.
					if (Radium.FriendsService.CurrentUser != null && CanCreateServersUserIDs.Contains(Radium.FriendsService.CurrentUser.UserID))
						return true;
				}

				bool enabled;

				// TryGetValue leaves enabled false when the key is absent, for example in a
				// downloaded file that omits Servers.
				FeatureStates.TryGetValue(feature.ToString(), out enabled);

				return enabled;
			}

			/// <summary>
			/// Compared with the remote version number; a download is applied only when that number
			/// is strictly greater.
			/// </summary>
			public int Version;
			public string AvatarDatabaseUrl;
			public string AvatarWhitelistUrl;
			public string GameDatabaseUrl;
			public string GameDatabaseIconPartialUrl;
			public int VoiceSessionMemberMaxCount;
			public string ClientServiceUrl;
			public string FriendsServiceUrl;
			public string VoiceServiceUrl;
			public string EmoticonPackagesPartialUrl;
			public string APIVersion;
			public string EmoticonPackagesUrl;
			public string BugReportingServiceUrl;
			public string UserReportingServiceUrl;
			public List<Translation> Translations;
			public bool IsAndroidBetaProgramActive;
			public bool IsIOSBetaProgramActive;
			public string CurrentAndroidVersion;
			public string CurrentIOSVersion;
			public string GameDatabaseV2AgeUrl;
			public string GameDatabaseV2Url;
			public string ImageUploadUrl;

			//client-specific: regexes for replacing message content with html links
			public string MessageYoutubeRegex;
			public string MessageImgurRegEx;
			public string MessageDratavoImageRegEx;

			public bool IsMentioningActive;
			public bool CanCreateServers;


			public string ReconnectionPingHost;
			public string ReconnectionPingString;
			public string MinimumVersionStringIOS;
			public string MinimumVersionStringAndroid;
			public int PingCheckTimeoutMilliseconds;
			public int PingCheckIntervalMilliseconds;
			public Dictionary<string, bool> FeatureStates; //The list of enabled features.

			/// <summary>
			/// User IDs for whom IsFeatureEnabled reports Servers as enabled, whatever
			/// FeatureStates says.
			/// </summary>
			public List<int> CanCreateServersUserIDs;
			public ServiceUrls ServiceUrls;
		}

		/// <summary>
		/// Member names double as FeatureStates keys through ToString, so renaming a member breaks
		/// lookups in saved or downloaded configurations.
		/// </summary>
		public enum Features
		{
			Mentions,
			Servers
		}

		public class Translation
		{
			public string LanguageCode;
			public string IOSUrl;
			public string IOSChecksum;
			public string AndroidUrl;
			public string AndroidChecksum;
		}

		public class ServiceUrls
		{
			public string Account;
			public string Calls;
			public string Contacts;
			public string Conversations;
			public string FriendSuggestions;
			public string FriendSync;
			public string Friendships;
			public string Giveaways;
			public string Groups;
			public string Invitations;
			public string LinkedAccounts;
			public string LinkedCommunities;
			public string Login;
			public string Poll;
			public string Register;
			public string Servers;
			public string Stats;
			public string Session;
			public string Users;
			public string Notifications;
		}

		#region Globals

		/// <summary>
		/// Guards both ShouldCheckForNewConfiguration and ConfigurationCheckGeneration; the polling
		/// loop reads them under the same lock.
		/// </summary>
		private static object ShouldCheckForNewConfigurationLock = new object();
		private static bool ShouldCheckForNewConfiguration;
		/// <summary>
		/// Incremented on every start. A loop keeps running only while its captured generation
		/// equals this value, so a stop followed quickly by a restart ends the older loop instead
		/// of leaving two running.
		/// </summary>
		private static int ConfigurationCheckGeneration;
		/// <summary>
		/// Replaced as a whole with Interlocked.Exchange and never changed field by field, so a
		/// reader sees either the old object or the new one.
		/// </summary>
		public static Configuration CurrentConfiguration;
		/// <summary>
		/// Raised with a null sender after a downloaded configuration has been swapped in.
		/// </summary>
		public static event EventHandler ConfigurationUpdated;
		public static event EventHandler<TranslationUpdatedEventArgs> TranslationUpdated;
		#endregion Globals

		#region URLs

		/// <summary>
		/// Preferences key that holds the raw JSON of the last accepted configuration.
		/// </summary>
		private const string storageKey = "radium-configuration";
		private const string VersionUrl = "http://clientupdate.appcdn.example/Mobile/configuration-version.txt";
		private const string ChecksumUrl = "http://clientupdate.appcdn.example/Mobile/configuration-checksum.txt";
		private const string JsonUrl = "http://clientupdate.appcdn.example/Mobile/configuration.json";

		#endregion URLs

		/// <summary>
		/// Sets the built-in defaults before any member of the class is used, with Version 0 so any
		/// remote version of 1 or higher replaces them.
		/// </summary>
		static ConfigurationManager()
		{
			var newState = new Configuration()
			{
				Version = 0,
				AvatarDatabaseUrl = "http://clientupdate.appcdn.example/Avatars/Avatars.json",
				AvatarWhitelistUrl = "http://clientupdate.appcdn.example/Avatars/Whitelist.json",
				GameDatabaseUrl = "http://clientupdate.appcdn.example/Feed/Games.json",
				GameDatabaseIconPartialUrl = "http://clientupdate.appcdn.example/GameAssets/{0}/Icon128.png",
				VoiceSessionMemberMaxCount = 50,
				ClientServiceUrl = "https://clientservice-beta.appservice.example/ClientLoginService.svc/json/",
				FriendsServiceUrl = "https://friends-service.appcloud.example/FriendsService.svc/json",
				VoiceServiceUrl = "https://service-beta.voiceapp.example/VoiceService.svc/json",
				EmoticonPackagesPartialUrl = "http://clientupdate.appcdn.example/Emoticons/{0}/{1}/{2}.png",
				APIVersion = "7.0.0.0",
				EmoticonPackagesUrl = "http://clientupdate.appcdn.example/Emoticons/Emoticons.json",
				BugReportingServiceUrl = "https://clientservice-beta.appservice.example/ClientReportingService.svc/json/",
				UserReportingServiceUrl = "https://clientservice-beta.appservice.example/ClientUserReportingService.svc/json/",
				Translations = new List<Translation>(),
				IsAndroidBetaProgramActive = true,
				IsIOSBetaProgramActive = true,
				CurrentAndroidVersion = "1.0.6.0",
				CurrentIOSVersion = "1.2.0.0",
				GameDatabaseV2AgeUrl = "http://clientupdate.appcdn.example/feed/gamelookups/v10/gamelookups.json.txt",
				GameDatabaseV2Url = "http://clientupdate.appcdn.example/feed/gamelookups/v10/gamelookups.json",
				ImageUploadUrl = "https://images.appimages.example/",
				MessageYoutubeRegex = "(?:https?:\\/\\/)?(?:www\\.)?(?:youtu\\.be\\/|youtube\\.com\\/(?:embed\\/|v\\/|watch\\?v\\=|watch\\?.+\\&v\\=))([\\w\\-]{11})(?:\\S+)?",
				MessageImgurRegEx = "http(s)?:\\/\\/((m\\.)|((www)\\.)|((i)\\.))?imgur\\.com\\/(a\\/)?(gallery\\/)?([a-zA-Z0-9&,]+)+(?:(\\.jpg)|(\\.gif)|(\\.gifv)|(\\.png))?",
				MessageDratavoImageRegEx = "(http(?:s)?:\\/\\/images(?:-na|-eu|-ap)?.appimages.example\\/[A-Fa-f0-9]{8}(?:-[A-Fa-f0-9]{4}){3}-[A-Fa-f0-9]{12}\\/[A-Za-z0-9_\\-\\.\\?\\~\\:\\/\\\\\\#\\[\\]\\@\\!\\$\\&\\'\\(\\)\\*\\+\\,\\;\\=]+)",
				IsMentioningActive = false,
				CanCreateServers = false,
				ReconnectionPingHost = "http://clientupdate.appcdn.example/Mobile/ping.txt",
				ReconnectionPingString = "zL17GrPYPjbXO7PMT0qQ",
				MinimumVersionStringIOS = "1.3.0",
				MinimumVersionStringAndroid = "1.2.1",
				PingCheckTimeoutMilliseconds = 7000,
				PingCheckIntervalMilliseconds = 3000,
				FeatureStates = new Dictionary<string, bool>
				{
					{ Features.Mentions.ToString(), false },
					{ Features.Servers.ToString(), false }
				},
				CanCreateServersUserIDs = new List<int>(),
				ServiceUrls = new ServiceUrls()
				{
					Account = "https://accounts.appservices.example",
					Calls = "https://contacts.appservices.example",
					Contacts = "https://contacts.appservices.example",
					Conversations = "https://conversations.appservices.example",
					FriendSuggestions = "https://contacts.appservices.example",
					FriendSync = "https://contacts.appservices.example",
					Friendships = "https://contacts.appservices.example",
					Giveaways = "https://giveaways.appservices.example",
					Groups = "https://groups.appservices.example",
					Invitations = "https://invitations.appservices.example",
					LinkedAccounts = "https://sync.appservices.example",
					LinkedCommunities = "https://sync.appservices.example",
					Login = "https://logins.appservices.example",
					Poll = "https://polls.appservices.example",
					Register = "https://logins.appservices.example",
					Servers = "https://groups.appservices.example",
					Stats = "https://stats.appservices.example",
					Session = "https://sessions.appservices.example",
					Users = "https://contacts.appservices.example",
					Notifications = "wss://notifications.appservices.example"
				}
			};

			Interlocked.Exchange(ref CurrentConfiguration, newState);
		}

		/// <summary>
		/// Restores the saved configuration. When nothing is stored, ReadKey failed and returned
		/// null, or the JSON does not deserialize, the key is reset to an empty string and the
		/// defaults stay. Calling this after a check has already applied a download would swap the
		/// saved, possibly older, copy back in.
		/// </summary>
		public static void Initialize()
		{
			var json = FileManager.ReadKey(storageKey);
			Configuration configuration;

			if (!string.IsNullOrEmpty(json) && LoadConfiguration(json, out configuration))
				Interlocked.Exchange(ref CurrentConfiguration, configuration);
			else
				FileManager.WriteKey(storageKey, "");
		}

		/// <summary>
		/// Logs and returns false when Json.NET throws; the out value is then null and must not be
		/// used.
		/// </summary>
		private static bool LoadConfiguration(string data, out Configuration configuration)
		{
			try
			{
				configuration = JsonConvert.DeserializeObject<Configuration>(data);
				return true;
			}
			catch (Exception ex)
			{
				Radium.LogAndReportError("Failed to deserialize configuration.", ex);
				configuration = null;
				return false;
			}
		}

		/// <summary>
		/// Starts one background polling loop, and a call while a loop is already running does
		/// nothing.
		/// </summary>
		public static void StartNewConfigurationCheck()
		{
			lock (ShouldCheckForNewConfigurationLock)
			{
				if (!ShouldCheckForNewConfiguration)
				{
					ShouldCheckForNewConfiguration = true;

					// Captured by value so the task compares against the generation it was started
					// with, not against later ones.
					var generation = ++ConfigurationCheckGeneration;
					Task.Factory.StartNew(() => NewConfigurationCheck(generation));
				}
			}
		}

		/// <summary>
		/// Only clears the flag. The loop notices at its next ContinueConfigurationCheck, up to 3
		/// seconds later, and a download already in progress still completes and may be applied.
		/// </summary>
		public static void StopNewConfigurationCheck()
		{
			lock (ShouldCheckForNewConfigurationLock)
			{
				if (ShouldCheckForNewConfiguration)
				{
					ShouldCheckForNewConfiguration = false;
				}
			}
		}

		/// <summary>
		/// Starting cycles at 100 makes the first pass fetch at once. After a fetch it is reset to
		/// 0 and then incremented, so the next fetch comes 100 sleeps later.
		/// </summary>
		private static void NewConfigurationCheck(int generation)
		{
			//We experienced an issue where asking for current date if connection information was unavailable would sometimes hang like 30-60 seconds
			int cycles = 100;

			while (ContinueConfigurationCheck(generation))
			{
				if (cycles == 100)
				{
					try
					{
						using (var httpClient = new HttpClient())
						{
							// Bounds each request, so a stalled network blocks this background
							// thread for at most five seconds per call.
							httpClient.Timeout = new TimeSpan(0, 0, 5);

							// The same cache-breaking query string is appended to all three
							// requests in this pass.
							var cacheBreaker = "?_=" + GetCacheBreaker();
							var version = 0;

							try
							{
								// A failed fetch or a non-numeric body leaves version at 0, which
								// does not exceed the default or any non-negative current version,
								// so nothing is downloaded.
								version = Convert.ToInt32(httpClient.GetStringAsync(VersionUrl + cacheBreaker).Result);
							}
							catch (Exception ex)
							{
								Radium.LogAndReportError("An exception occurred while checking for a new configuration version.", ex);
							}

							if (version > CurrentConfiguration.Version)
							{
								try
								{
									var jsonResponse = httpClient.GetAsync(JsonUrl + cacheBreaker).Result;
									// The body is read both as bytes for the hash and as text for
									// parsing, so the checksum covers the exact bytes the server
									// sent.
									var jsonBytes = jsonResponse.Content.ReadAsByteArrayAsync().Result;
									var json = jsonResponse.Content.ReadAsStringAsync().Result;
									var checksumResponse = httpClient.GetStringAsync(ChecksumUrl + cacheBreaker).Result;

									Configuration configuration;

									var md5 = GetMD5(jsonBytes);
									var checksumMd5 = checksumResponse.Replace("\r", "").Replace("\n", ""); //in case the file has new lines at the end

									// On a mismatch the current configuration is kept, and the
									// next fetch cycle tries again because the remote version is
									// still higher.
									if (md5 == checksumMd5 && LoadConfiguration(json, out configuration))
									{
										// Swapped in before the event so handlers read the new
										// values, then saved so Initialize restores it on the next
										// launch.
										Interlocked.Exchange(ref CurrentConfiguration, configuration);

										OnConfigurationUpdated();
										FileManager.WriteKey(storageKey, json);

										Logger.Info("Updating configuration to version: " + version);
									}
								}
								catch (Exception ex)
								{
									Radium.LogAndReportError("An exception occurred while downloading or processing the configuration or checksum.", ex);
								}
							}

							foreach (var translation in CurrentConfiguration.Translations)
							{
							}
						}
					}
					catch (Exception ex)
					{
						// Catching here keeps the loop alive, and cycles is still reset, so after
						// a failure the next attempt waits a full interval.
						Radium.LogAndReportError("An exception occurred while downloading or processing a configuration or translation.", ex);
					}

					cycles = 0;
				}

				cycles++;

				Thread.Sleep(3000); //3000 just makes the cycles cleaner (100*3000 is on every 5 minutes)
			}
		}

		/// <summary>
		/// Returns false once the loop was stopped or a newer start has changed the generation.
		/// </summary>
		private static bool ContinueConfigurationCheck(int generation)
		{
			lock (ShouldCheckForNewConfigurationLock)
			{
				return ShouldCheckForNewConfiguration && generation == ConfigurationCheckGeneration;
			}
		}

		private static void OnConfigurationUpdated()
		{
			// Copied to a local so a handler removed on another thread between the null check and
			// the call cannot cause a null invocation.
			var handler = ConfigurationUpdated;

			if (handler != null)
				handler(null, EventArgs.Empty);
		}

		/// <summary>
		/// Raises TranslationUpdated with a null sender, using the same local-copy pattern as
		/// OnConfigurationUpdated.
		/// </summary>
		public static void OnTranslationUpdated(TranslationUpdatedEventArgs e)
		{
			var handler = TranslationUpdated;

			if (handler != null)
				handler(null, e);
		}

		/// <summary>
		/// Produces lowercase hex with no separators, so bytes 0xAB 0x01 become "ab01". The
		/// comparison is case-sensitive, so the downloaded checksum must be in this form.
		/// </summary>
		private static string GetMD5(byte[] bytes)
		{
			return BitConverter.ToString(MD5.Create().ComputeHash(bytes)).Replace("-", "").ToLower();	
		}

		/// <summary>
		/// Returns the current UTC time, rounded up to the next five-minute boundary, as seconds
		/// since the Unix epoch. Every check inside the same window therefore requests the same
		/// URL.
		/// </summary>
		private static string GetCacheBreaker()
		{
			//Limits the chances of two configuration checks happening at together with the same breaker to reduce CDN load caused by this check
			var now = DateTime.UtcNow;

			var fiveMinuteIntervals = new TimeSpan(0, 5, 0);
			// This is integer ceiling division. With a 300-second interval, 200 s becomes 300 s,
			// 301 s becomes 600 s and 300 s stays 300 s.
			var flooredTicks = ((now.Ticks + fiveMinuteIntervals.Ticks - 1) / fiveMinuteIntervals.Ticks) * fiveMinuteIntervals.Ticks;
			var flooredTimestamp = new DateTime(flooredTicks);

			// TotalSeconds is a double; it prints as a whole number because the rounded timestamp
			// lies on a five-minute boundary.
			var secondsFromEpoch = flooredTimestamp.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

			return secondsFromEpoch.ToString();
		}

		#region Client-Specific Code

		/// <summary>
		/// True when the running client version is below the Android minimum; the iOS minimum is
		/// not checked here. new Version throws if Radium.ClientVersion is not a parsable version
		/// string.
		/// </summary>
		public static bool ShouldForceUpgrade
		{
			get
			{
				var radiumVersion = new Version(Radium.ClientVersion);

				return CurrentConfiguration != null
				       && radiumVersion != null 
					   && CurrentConfiguration.MinimumVersionAndroid != null 
				       && radiumVersion < CurrentConfiguration.MinimumVersionAndroid;
			}
		}

		#endregion
	}
}
