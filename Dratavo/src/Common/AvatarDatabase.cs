/*
 * Loads the avatar group list and the avatar host whitelist on a background task, storing both
 * under paired content and cache-time keys. For each, DatabaseHelper.ShouldUseStoredCache decides
 * between stored JSON and a fresh HTTP fetch. A fetch writes its response back to the cache.
 * Loaded groups are indexed by root id and by name for the instance lookups. The whitelist is
 * swapped into Constants.AvatarWhitelist, which ValidateUrl reads to accept or reject avatar URLs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dratavo.Logging;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using System.Net.Http;

namespace Common
{
	public class AvatarDatabase
	{
		const string DBStorageKey = "radium-avatardatabase";
		const string CacheStorageKey = "radium-avatardatabase-cachetime";

		const string WhitelistStorageKey = "radium-avatar-whitelist";
		const string WhitelistCacheStorageKey = "radium-avatar-whitelist-cachetime";

		public AvatarDatabase()
		{
		}

		public static AvatarDatabase Instance { get { return _Instance; } }

		private static readonly AvatarDatabase _Instance = new AvatarDatabase();

		private static bool _IsInitializing = false;
		private static object _IsIntializingLock = new object();

		public static bool IsInitializing { get { return _IsInitializing; } }

		private static bool _hasInitialized = false;
		public static bool HasInitialized { get { return _hasInitialized; } }

		public List<AvatarGroups> AllAvatars = new List<AvatarGroups>();
		/// <summary>
		/// These indexes are rebuilt as new dictionaries by PopulateAvatarDataStructures rather
		/// than cleared, so a lookup holding an old reference still sees a complete set.
		/// </summary>
		private System.Collections.Concurrent.ConcurrentDictionary<string, AvatarGroups> AvatarGroupsByName = new System.Collections.Concurrent.ConcurrentDictionary<string, AvatarGroups>();
		private System.Collections.Concurrent.ConcurrentDictionary<int, AvatarGroups> AvatarGroupsByGameId = new System.Collections.Concurrent.ConcurrentDictionary<int, AvatarGroups>();

		public static void Initialize()
		{
			// Returns at once; callers learn the outcome through IsInitializing and
			// HasInitialized.
			Task.Factory.StartNew( () =>
			{
				try {
					DatabaseHelper.InitializeLock( _IsIntializingLock, ref _IsInitializing, "AvatarDatabase" );
					using( new SimpleTimer( "AvatarDatabase->Initialize()" ) ) {
						// Get avatars
						try {
							string cachedContent = null;
							bool shouldUse = DatabaseHelper.ShouldUseStoredCache( DBStorageKey, CacheStorageKey, out cachedContent );
							if( shouldUse ) {
								Instance.AllAvatars = JsonConvert.DeserializeObject<AvatarGroups[]>( cachedContent ).ToList();
								PopulateAvatarDataStructures();
							} else {
								Instance.AllAvatars = GetAllAvatars().ToList();
								// GetAllAvatars returns an empty array on any failure, so stale
								// cached JSON, when present, is used instead of leaving the list
								// empty.
								if( Instance.AllAvatars.Count == 0 && !string.IsNullOrEmpty( cachedContent ) )
									Instance.AllAvatars = JsonConvert.DeserializeObject<AvatarGroups[]>( cachedContent ).ToList();
								PopulateAvatarDataStructures();
							}
						} catch( Exception ex ) {
							Radium.LogAndReportError( "Updating avatars raised an exception.", ex );
						}

						// Get whitelist
						try {
							string cachedContent = null;
							bool shouldUse = DatabaseHelper.ShouldUseStoredCache( WhitelistStorageKey, WhitelistCacheStorageKey, out cachedContent );
							if( shouldUse ) {
								UpdateAvatarWhitelist( JsonConvert.DeserializeObject<List<string>>( cachedContent ) );
							} else {
								UpdateAvatarWhitelist( GetAvatarWhitelist() );
							}
						} catch( Exception ex ) {
							Radium.LogAndReportError( "Updating the avatar whitelist raised an exception.", ex );
						}

						// Depends only on the avatar list; a failed whitelist update does not
						// clear it.
						_hasInitialized = Instance.AllAvatars.Count > 0;
					}
				} catch( Exception ex ) {
					Radium.LogAndReportError( "AvatarDatabase->Initialize() raised an exception.", ex );
				} finally {
					// Reset in finally so a thrown exception never leaves the flag set.
					_IsInitializing = false;
				}
			} );
		}

		public static AvatarGroups[] GetAllAvatars()
		{
			try {
				using( new SimpleTimer( "AvatarDatabase->GetAllAvatars()" ) ) {
					using( HttpClient httpClient = new HttpClient() ) {
						// .Result blocks this worker thread; a network failure surfaces as an
						// AggregateException and is caught below.
						var responseString = httpClient.GetStringAsync( ConfigurationManager.CurrentConfiguration.AvatarDatabaseUrl ).Result;
						var avatars = JsonConvert.DeserializeObject<AvatarGroups[]>( responseString );
						// The cache is written only after the response has deserialized without
						// throwing.
						DatabaseHelper.WriteNewCache( responseString, DBStorageKey, CacheStorageKey );
						return avatars;
					}
				}
			} catch( Exception ex ) {
				Logger.Error( "Unable to fetch avatars", ex );
				return new AvatarGroups[ 0 ];
			}
		}
		private static void PopulateAvatarDataStructures()
		{
			if( Instance.AllAvatars != null ) {
				Instance.AvatarGroupsByGameId = new System.Collections.Concurrent.ConcurrentDictionary<int, AvatarGroups>();
				Instance.AvatarGroupsByName = new System.Collections.Concurrent.ConcurrentDictionary<string, AvatarGroups>();

				foreach( var v in Instance.AllAvatars ) {
					// On a duplicate Root or Name, the later group in the list overwrites the
					// earlier one.
					Instance.AvatarGroupsByGameId[ v.Root ] = v;
					Instance.AvatarGroupsByName[ v.Name ] = v;
				}
			}
		}

		private static void UpdateAvatarWhitelist( List<string> whitelist )
		{
			if( whitelist.Any() ) {
				// The whole set is replaced in one atomic exchange, so ValidateUrl sees either the
				// old set or the new one. An empty list keeps the previous whitelist.
				System.Threading.Interlocked.Exchange( ref Constants.AvatarWhitelist, new HashSet<string>( whitelist ) );
			} else {
				Logger.Error( "Avatar whitelist length is zero.", null );
			}
		}

		public static List<string> GetAvatarWhitelist()
		{
			try {
				using( new SimpleTimer( "AvatarDatabase->GetAvatarWhitelist()" ) ) {
					using( HttpClient httpClient = new HttpClient() ) {
						var responseString = httpClient.GetStringAsync( ConfigurationManager.CurrentConfiguration.AvatarWhitelistUrl ).Result;
						var whitelist = JsonConvert.DeserializeObject<List<string>>( responseString );
						DatabaseHelper.WriteNewCache( responseString, WhitelistStorageKey, WhitelistCacheStorageKey );
						return whitelist;
					}
				}
			} catch( Exception ex ) {
				Logger.Error( "Unable to fetch avatar whitelist", ex );
				// An empty result makes UpdateAvatarWhitelist log and keep the current whitelist.
				return new List<string>();
			}
		}

		public static string ValidateUrl( string url )
		{
			try {
				if( string.IsNullOrEmpty( url ) ) {
					return null;
				}

				System.Uri uri = new Uri( url );
				// The lowercased host must equal an entry exactly, so only lowercase whitelist
				// entries can ever match.
				if( Constants.AvatarWhitelist.All( s => s != uri.Host.ToLowerInvariant() ) ) {
					return null;
				}

				UriBuilder builder = new UriBuilder( uri );
				// A port of -1 drops any explicit port from the rebuilt URL, and the host is
				// normalized to lowercase.
				builder.Port = -1;
				builder.Host = uri.Host.ToLowerInvariant();
				return builder.ToString();
			} catch( Exception e ) {
				// Reached when, for example, the Uri constructor rejects a malformed or relative
				// string; the caller gets null as for a rejected host.
				Logger.Error( e, null );
				return null;
			}
		}

		public AvatarGroups GetAvatarGroupByGameId( int gameId )
		{
			// An id absent from the index yields null rather than throwing.
			if( ( AvatarGroupsByGameId != null )
				&& AvatarGroupsByGameId.ContainsKey( gameId ) ) {
				return AvatarGroupsByGameId[ gameId ];
			} else {
				return null;
			}
		}

		public AvatarGroups GetAvatarGroupByGameName( string gameName )
		{
			if( ( AvatarGroupsByName != null )
				&& AvatarGroupsByName.ContainsKey( gameName ) ) {
				return AvatarGroupsByName[ gameName ];
			} else {
				return null;
			}
		}
	}
}
