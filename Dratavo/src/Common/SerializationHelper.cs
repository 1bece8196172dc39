/*
 * Stores objects as JSON text under string keys through FileManager and reads them back. Both
 * directions use the same Json.NET settings, so type names written by TypeNameHandling.Auto and
 * UTC ISO dates round-trip. Failures are logged and reported as false or default(T) rather than
 * thrown. ClearKey writes an empty string, which DeserializeFromKey treats as absent.
 */
using System;
using Newtonsoft.Json;

namespace Common
{
    public static class SerializationHelper
    {
        public static void ClearKey(string key)
        {
            try
            {
                FileManager.WriteKey(key, "");
            }
            catch (Exception e)
            {
                MobileLogger.Error("An exception was raised clearing key " + key, e);
            }
        }
        public static bool SerializeToKey(string key, object obj)
        {
            try
            {
                // Auto writes a $type entry wherever the runtime type differs from the declared
                // one, so a derived object stored through a base-typed member comes back as the
                // derived type. The read side therefore needs the same setting.
                var json = JsonConvert.SerializeObject(obj, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    DateParseHandling = DateParseHandling.DateTime
                });
                FileManager.WriteKey(key, json);
                return true;
            }
            catch (Exception e)
            {
                MobileLogger.Error("An exception was raised during serialization of " + key, e);
                return false;
            }
        }
        public static T DeserializeFromKey<T>(string key)
        {
            string json = FileManager.ReadKey(key);

            // Null or empty text, including a key emptied by ClearKey, returns default(T) without
            // parsing: null for reference types, zero for numbers.
            if (string.IsNullOrEmpty(json))
                return default(T);

            try
            {
                return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    DateParseHandling = DateParseHandling.DateTime
                });
            }
            catch (Exception e)
            {
                // Malformed or mismatched JSON is logged and reported as default(T), the same as
                // an absent key.
                MobileLogger.Error("An exception occurred during deserialization of " + key, e);
                return default(T);
            }
        }
    }
}
