/*
 * Loads a table of games keyed by integer ID on a background task, choosing between a locally
 * stored JSON cache, a remote age check and a full download. Initialize picks the source, and
 * LoadFromJson parses the chosen JSON into a new dictionary. That dictionary is then swapped into
 * the Games field of the single Instance, so readers see the old table or the new complete one.
 * The static flags report whether loading is underway or has succeeded, and GetGameById reads from
 * whatever table is current.
 */
using System;
using System.Net.Http;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Text;
using Newtonsoft.Json;
using System.Threading;
using Dratavo.Logging;
using Android.Runtime;

namespace Common
{
	public class GameDatabase
	{
        private static readonly GameDatabase _Instance = new GameDatabase();
		public static GameDatabase Instance => _Instance;

        [Preserve(AllMembers = true)]
        public class GameDB
        {
            [JsonProperty("data")]
            public List<Game> Data { get; set; }

            [JsonProperty("timestamp")]
            public long Timestamp { get; set; }
        }

	    [Preserve(AllMembers = true)]
		public class Game
		{
			[JsonProperty("id")]
			public int ID { get; set; }

			[JsonProperty("name")]
            public string Name { get; set; }

            /// <summary>
            /// An ID of 0 gives an empty string; any other ID goes into the asset path, e.g. ID 12
            /// gives .../GameAssets/12/SessionBG.png.
            /// </summary>
            public string BannerUrl => ID == 0 ? "" : $"http://assets.example/GameAssets/{ID}/SessionBG.png";
        }

        /// <summary>
        /// LoadFromJson replaces this table as a whole rather than editing it, so a caller holding
        /// an old reference keeps a stale but complete table.
        /// </summary>
        public ConcurrentDictionary<int, Game> Games = new ConcurrentDictionary<int, Game>();

        private static bool _IsInitializing;
        public static bool IsInitializing => _IsInitializing;

        private static bool _hasInitialized;
        public static bool HasInitialized => _hasInitialized;

        /// <summary>
        /// Server-supplied timestamp from the last successful parse; after a download it is written
        /// to storage so later starts can compare it with the remote age.
        /// </summary>
        private long Timestamp = 0;
        private static readonly object _IsIntializingLock = new object();
        private const string DBStorageKey = "radium-gamedatabase";
        private const string CacheStorageKey = "radium-gamedatabase-cachedate";
        private const string TimestampStorageKey = "radium-gamedatabase-timestamp";

        public static void Initialize()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DatabaseHelper.InitializeLock(_IsIntializingLock, ref _IsInitializing, "GameDatabase");
                    using (new SimpleTimer("GameDatabase->Initialize()"))
                    {
                        // Attempt to fallback to a locally stored cache record if available
                        string storedCache;
                        // If the stored cache is accepted and yields at least one game, loading
                        // ends here without any network call; an empty result falls through to the
                        // checks below.
                        if (DatabaseHelper.ShouldUseStoredCache(DBStorageKey, CacheStorageKey, out storedCache)) {
                            Instance.LoadFromJson(storedCache);
                            if (Instance.Games.Count > 0)
                            {
                                _hasInitialized = true;
                                return;
                            }
                        }

                        // If we got a string, but we skipped using it, check for a timestamp changing
                        if (!string.IsNullOrEmpty(storedCache)) 
                        {
                            var timestampString = FileManager.ReadKey(TimestampStorageKey);
                            long storedTimestamp = 0;
                            // A missing or unparsable stored timestamp leaves 0, so any positive
                            // remote timestamp forces a download.
                            long.TryParse(timestampString, out storedTimestamp);

                            using (var client = new HttpClient()) {
                                client.Timeout = new TimeSpan(0, 0, 7);
                                string remoteTimestampString;
                                try
                                {
                                    remoteTimestampString = client.GetStringAsync(ConfigurationManager.CurrentConfiguration.GameDatabaseV2AgeUrl).Result;
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error("Unable to check game database age, using stored cache", ex);
                                    // If the age check fails, the cache is used as it is. Only
                                    // when the cache also fails to parse does the exception reach
                                    // the outer catch, which logs it and leaves HasInitialized
                                    // false.
                                    if (Instance.LoadFromJson(storedCache))
                                    {
                                        _hasInitialized = true;
                                        return;
                                    }
                                    throw;
                                }
                                long remoteTimestamp = 0;
                                // An unparsable remote reply gives 0. With a stored value of 1700,
                                // a remote 1700 keeps the cache, while 1800 moves on to the
                                // download below.
                                long.TryParse(remoteTimestampString, out remoteTimestamp);

                                if (remoteTimestamp <= storedTimestamp) {
                                    Instance.LoadFromJson(storedCache);
                                    _hasInitialized = true;
                                    return;
                                }
                            }
                        }

                        // Reached when there is no stored text or the remote copy is newer. A
                        // failed fetch or parse leaves HasInitialized false and the current table
                        // unchanged.
                        using (var client = new HttpClient())
                        {
                            client.Timeout = new TimeSpan(0, 0, 7);
                            var json = client.GetStringAsync(ConfigurationManager.CurrentConfiguration.GameDatabaseV2Url).Result;

                            if (Instance.LoadFromJson(json)) {
                                // Storage is written only after a successful parse, so JSON that
                                // fails to parse is not cached.
                                FileManager.WriteKey(TimestampStorageKey, Instance.Timestamp.ToString());
                                DatabaseHelper.WriteNewCache(json, DBStorageKey, CacheStorageKey);
                                _hasInitialized = true;
                            }
                        }
                    }
                }
	            catch (Exception ex)
	            {
		            Logger.Error("Unable to load game database", ex);
	            }
	            finally
	            {
		            // Runs on every exit, including the early returns from inside the using
		            // blocks.
		            _IsInitializing = false;
	            }
            });
        }

        /// <summary>
        /// Fills a new dictionary, where the last entry wins for a duplicate ID, and swaps it in
        /// only after every entry is added. Null input or missing data throws inside the try, so
        /// the method logs, returns false and leaves Games unchanged.
        /// </summary>
        private bool LoadFromJson(string gameDatabaseJson)
        {
            try
            {

                var games = new ConcurrentDictionary<int, Game>();
                var gameDb = JsonConvert.DeserializeObject<GameDB>(gameDatabaseJson);


                foreach (var item in gameDb.Data)
                {
                    games[item.ID] = item;
                }
                Timestamp = gameDb.Timestamp;

                Interlocked.Exchange(ref Instance.Games, games);

                return true;
            }
            catch (Exception ex)
            {
		        Logger.Error("Unable to deserialize game database", ex);
                return false;
            }
        }

        public Game GetGameById(int gameId)
        {
            // Returns null for any ID not in the current table.
            if (Games != null && Games.ContainsKey(gameId))
                return Games[gameId];

            return null;
        }
    }
}
