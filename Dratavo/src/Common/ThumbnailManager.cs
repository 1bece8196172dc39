/*
 * Keeps an in-memory cache of Open Graph data per URL, guarded by a lock and stored as JSON under
 * one storage key. Initialize loads the stored cache on a background task. Entries set before
 * loading finishes win over the loaded ones. Each new entry rewrites the whole stored cache.
 */
namespace Common
{
	using System;
	using System.Collections.Generic;
	
	using Dratavo.Logging;
	using Dratavo.OpenGraph;

	using Newtonsoft.Json;

	using static Radium;

	using System.Threading.Tasks;

	public static class ThumbnailManager
	{
		private const string DBStorageKey = "radium-thumbnailmanager";

		private static Action pendingAction;

		private static readonly object SyncRoot = new object();

		private static Dictionary<string, GraphObject> Thumbnails = new Dictionary<string, GraphObject>();

		public static void Initialize()
		{
			Task.Factory.StartNew(
				delegate
				{
					// WaitOne returns after 5000 ms even if contacts never signal, so loading
					// still goes ahead.
					FriendsService.ContactsLoadedWaitHandler.WaitOne(5000);
					using (new SimpleTimer("ThumbnailManager->Initialize()"))
					{
						// The deserializer's buffer length and stream size limit are set before
						// any stored data is read.
						OpenGraphDeserializer.StreamBufferLength = 1024;
						OpenGraphDeserializer.StreamSizeLimit = 51200;
						DeserializeThumbnailsFromDisk();
					}
				}
			);
		}

		private static void SerializeThumbnailsToDisk()
		{
			string text = JsonConvert.SerializeObject(ThumbnailManager.Thumbnails);
			FileManager.WriteKey(ThumbnailManager.DBStorageKey, text);
		}

		private static void DeserializeThumbnailsFromDisk()
		{
			try
			{
				string text = FileManager.ReadKey(ThumbnailManager.DBStorageKey);

				if (string.IsNullOrEmpty(text))
				{
					return;
				}
				Dictionary<string, GraphObject> dictionary = JsonConvert.DeserializeObject<Dictionary<string, GraphObject>>(text);
				if (dictionary != null)
				{
					lock (ThumbnailManager.SyncRoot)
					{
						// Entries added by SetThumbnail while the disk read ran are copied over
						// the loaded ones, so they are not lost when the field is replaced.
						foreach (KeyValuePair<string, GraphObject> pair in ThumbnailManager.Thumbnails)
						{
							dictionary[pair.Key] = pair.Value;
						}
						ThumbnailManager.Thumbnails = dictionary;
					}
				}
			}
			catch (Exception exception)
			{
				MobileLogger.Error("ThumbnailManager->DeserializeThumbnailsFromDisk failed with an exception.", exception, true);
			}
		}
		
		public static GraphObject GetThumbnail(string url)
		{
			GraphObject collection;
			lock (ThumbnailManager.SyncRoot)
			{
				ThumbnailManager.Thumbnails.TryGetValue(url, out collection);
			}
			return collection;
		}

		public static void SetThumbnail(string url, GraphObject o)
		{
			lock (ThumbnailManager.SyncRoot)
			{
				// An existing URL keeps its first value and nothing is written. The save runs
				// inside the lock, so the dictionary can't change while it is being serialized.
				if (!ThumbnailManager.Thumbnails.ContainsKey(url))
				{
					ThumbnailManager.Thumbnails.Add(url, o);
					SerializeThumbnailsToDisk();
					return;
				}
			}
		}

	}
}
