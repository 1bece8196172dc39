/*
 * Supports loading a data set that is cached for a limited time. It offers a lock-guarded guard
 * flag for starting initialization, a freshness test on a stored payload and its timestamp, and a
 * write of both under the same key pair. The timestamp written by WriteNewCache is the one
 * ShouldUseStoredCache parses back.
 */
using System;

namespace Common
{
    public class DatabaseHelper
    {
        /// <summary>
        /// Sets the caller's flag through ref while holding the lock. If the flag is already set,
        /// it logs and returns without waiting. Clearing the flag is left to the caller;
        /// EmoticonDatabase does it in a finally block.
        /// </summary>
        public static void InitializeLock(object lockObject, ref bool isInitializing, string lockName)
        {
            lock (lockObject)
            {
                if(isInitializing)
                {
                    MobileLogger.Warn(lockName + " already initializing. Skipping");
                    return;
                }
                isInitializing = true;
            }
            // This wait runs outside the lock, so other callers are not blocked during it. It
            // gives up after 5000 ms, and its result is ignored.
            Radium.FriendsService.ContactsLoadedWaitHandler.WaitOne(5000);
        }

        /// <summary>
        /// json is assigned even when the result is false. The result is true only for a parseable
        /// timestamp at most 12 hours old together with non-empty data. A timestamp 12.5 hours old
        /// gives false.
        /// </summary>
        public static bool ShouldUseStoredCache(string cachedDataKey, string cachedTimestampKey, out string json)
        {
            json = FileManager.ReadKey(cachedDataKey);
            DateTime cachedTimestamp;
            return DateTime.TryParse(FileManager.ReadKey(cachedTimestampKey), out cachedTimestamp) &&
                   (DateTime.Now - cachedTimestamp).TotalHours <= 12 &&
                   !string.IsNullOrEmpty(json);
        }

        public static void WriteNewCache(string json, string cachedDataKey, string cachedTimestampKey)
        {
            FileManager.WriteKey(cachedDataKey, json);
            // Local time is written in the current culture's format, which is the form
            // DateTime.TryParse reads back above.
            FileManager.WriteKey(cachedTimestampKey, DateTime.Now.ToString());
        }
    }
}
