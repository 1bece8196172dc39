/*
 * Holds one shared emoticon data set with two separate loading paths. Initialize runs on a
 * background task and fills the package list from the cached copy when it is under 12 hours old,
 * otherwise from the configured URL; a download is cached only when it parses. EmoticonRegex
 * builds lazily, on first read, a case-insensitive alternation from the bundled emoji asset plus
 * fixed aliases. While it builds, it fills Matches so that every token added to the pattern is
 * also a key there, mapped to the text it stands for.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Newtonsoft.Json;
using Dratavo.Logging;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Android.Content.Res;
using System.IO;
using Dalvoza.Android;

namespace Common
{
    public class EmoticonDatabase
    {
        /// <summary>
        /// The data and timestamp key pair handed to DatabaseHelper for the cached package list.
        /// </summary>
        private const string DBStorageKey = "radium-emoticonmanager";
        private const string CacheStorageKey = "radium-emoticonmanager-cachedate";

        public EmoticonDatabase()
        {
        }

        private static readonly EmoticonDatabase _Instance = new EmoticonDatabase();
        public static EmoticonDatabase Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Deserialization classes
        /// </summary>
        [Preserve(AllMembers = true)]
        class Package
        {
            public string Name;
            public List<Emoticon> Emoticons;
        }

        [Preserve(AllMembers = true)]
        class Emoticon
        {
            public string Name;
            public List<string> Tokens;
        }

        /// <summary>
        /// Lowercase field names bind to the asset's JSON properties by name. Only shortname,
        /// unicode and aliases_ascii are read below.
        /// </summary>
        public class EmojiOnePayload
        {
            public string unicode;
            public string unicode_alternates;
            public string name;
            public string shortname;
            public string emoji_order;
            public List<string> aliases; 
            public List<string> aliases_ascii;
            public List<string> keywords;
        }

        /// <summary>
        /// Replaced as a whole by LoadFromJson. The regex build does not read it.
        /// </summary>
        private List<Package> _Packages = new List<Package>();
        /// <summary>
        /// Maps each token in the regex to its replacement text. It is cleared and refilled on
        /// every build attempt.
        /// </summary>
        private Dictionary<string, string> _Matches = new Dictionary<string, string>();
        public Dictionary<string, string> Matches
        {
            get
            {
                return _Matches;
            }
        }

        private readonly object emoteBuildLock = new object();

        /// <summary>
        /// Static guard state shared with DatabaseHelper.InitializeLock, so overlapping Initialize
        /// calls see the same flag.
        /// </summary>
        private static object _IsIntializingLock = new object();
        private static bool _IsInitializing;

        /// <summary>
        /// Returns at once, while the work runs on a task. Failures such as the 7 second timeout
        /// surface through .Result as exceptions, which are logged rather than thrown. The finally
        /// block clears the guard flag.
        /// </summary>
        public static void Initialize()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DatabaseHelper.InitializeLock(_IsIntializingLock, ref _IsInitializing, "EmoticonManager");

                    using(new SimpleTimer("EmoticonManager->Initialize()"))
                    { 
                        string json;       
                        if(DatabaseHelper.ShouldUseStoredCache(DBStorageKey, CacheStorageKey, out json))
                        {
                            Instance.LoadFromJson(json);
                        }
                        else
                        {
                            using (var client = new HttpClient())
                            {
                                client.Timeout = new TimeSpan(0, 0, 7);

                                // .Result blocks this task's thread until the download finishes or
                                // fails.
                                var response = client.GetStringAsync(ConfigurationManager.CurrentConfiguration.EmoticonPackagesUrl).Result;
                                if(Instance.LoadFromJson(response))
                                    DatabaseHelper.WriteNewCache(response, DBStorageKey, CacheStorageKey);
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    Dratavo.Logging.Logger.Warn("EmoticonManager->Initialize() raised an exception.", e);
                }
                finally
                {
                    _IsInitializing = false;
                }
            });
        }

        /// <summary>
        /// Returns false only on a JsonException. A payload of JSON null deserializes to null and
        /// becomes an empty list, which still counts as success.
        /// </summary>
        private bool LoadFromJson(string emoticonPackagesJson)
        {
            bool success = true;
            try
            {
                _Packages = JsonConvert.DeserializeObject<List<Package>>(emoticonPackagesJson) ?? new List<Package>();
            }
            catch (JsonException)
            {
                success = false;
            }
            return success;
        }

        private Regex _emoticonRegex;
        /// <summary>
        /// Built on first read. If a build fails, the field stays null, this getter returns null,
        /// and the next read tries again.
        /// </summary>
        public Regex EmoticonRegex
        {
            get
            {
                if (_emoticonRegex == null)
                    BuildEmoticonRegex();

                return _emoticonRegex;
            }
        }

        /// <summary>
        /// Double-checked build: the getter tests the field without the lock, and the test repeated
        /// under the lock stops a second thread from rebuilding.
        /// </summary>
        private void BuildEmoticonRegex()
        {
            MobileLogger.Info("Building emoticon regex. This should only happen once per app session");
            try
            {
                lock (emoteBuildLock)
                {
                    if (_emoticonRegex != null)
                        return;

                    var pattern = "";
                    // Clearing first drops entries left by an earlier failed attempt. Without it,
                    // the Matches.Add calls below would throw on the retry.
                    Matches.Clear();

                    AssetManager assets = Android.App.Application.Context.Assets;

                    string emojiString;
                    using (var reader = new StreamReader(assets.Open("EmojiOne/emoji.json")))
                    {
                        emojiString = reader.ReadToEnd();
                    }
                    Dictionary<string, EmojiOnePayload> emojis = JsonConvert.DeserializeObject<Dictionary<string, EmojiOnePayload>>(emojiString);

                    // The shortname and each ASCII alias map to the entry's unicode value. A token
                    // seen again overwrites its Matches value, while the pattern gains a duplicate
                    // alternative.
                    foreach (var key in emojis.Keys)
                    {
                        EmojiOnePayload emojiObj;
                        if (emojis.TryGetValue(key, out emojiObj))
                        {
                            Matches[emojiObj.shortname] = emojiObj.unicode;
                            // Escaping keeps metacharacters literal. For example, ":+1:" becomes
                            // ":\+1:", so the plus sign is not read as a quantifier.
                            pattern += "(" + Regex.Escape(emojiObj.shortname) + ")|";
                            foreach (var ascii in emojiObj.aliases_ascii ?? new List<string>())
                            {
                                Matches[ascii] = emojiObj.unicode;
                                pattern += "(" + Regex.Escape(ascii) + ")|";
                            }
                        }
                    }

                    // Links asset shortnames to parenthesized alias tokens.
                    var replaceEmojiDict = new Dictionary<string, string>
                    {
                        { ":punch:", "(fistbump)" },
                        { ":+1:", "(thumbsup)" },
                        { ":-1:", "(thumbsdown)" },
                        { ":smile:", "(smile)" },
                        { ":cry:", "(sad)" },
                        { ":grin:", "(bigsmile)" },
                        { ":wink:", "(wink)" },
                        { ":angry:", "(angry)" },
                        { ":sunglasses:", "(cool)" },
                        { ":sob:", "(crying)" },
                        { ":smiling_imp:", "(evil)" },
                        { ":heart:", "(heart)" },
                        { ":joy:", "(joy)" },
                        { ":heart_eyes:", "(love)" },
                        { ":anguished:", "(pain)" },
                        { ":neutral_face:", "(speechless)" },
                        { ":open_mouth:", "(surprised)" },
                        { ":confused:", "(undecided)" },
                        { ":frowning:", "(worried)" },
                        { ":laughing:", "(XD)" },
                        { ":game_die:", "(dice)" },
                        { ":stuck_out_tongue_winking_eye:", "(silly)" },
                        { ":thumbsup:", "(Y)" },
                        { ":thumbsdown:", "(N)" }
                    };

                    // An alias is added only when its shortname came from the asset, and it gets
                    // that shortname's value. If ":heart:" was loaded, "(heart)" maps to the same
                    // unicode.
                    foreach (var key in replaceEmojiDict.Keys)
                    {
                        string value;
                        if (Matches.TryGetValue(key, out value))
                        {
                            string dratavoReplaceKey;
                            // This lookup always succeeds, because the key comes from this same
                            // dictionary.
                            replaceEmojiDict.TryGetValue(key, out dratavoReplaceKey);
                            Matches[dratavoReplaceKey] = value;
                            pattern += "(" + Regex.Escape(dratavoReplaceKey) + ")|";
                        }
                    }

                    pattern += "(" + Regex.Escape(":dratavo:") + ")|";
                    pattern += "(" + Regex.Escape("(dratavo)") + ")|";
                    // These values are fixed strings rather than asset values. Add throws if a key
                    // already exists; the catch then logs and leaves the regex null.
                    Matches.Add(":dratavo:", "curseflame");
                    Matches.Add("(dratavo)", "curseflame");

                    pattern += "(" + Regex.Escape(":cv:") + ")|";
                    pattern += "(" + Regex.Escape("(cv)") + ")|";
                    Matches.Add(":cv:", "cursevoice");
                    Matches.Add("(cv)", "cursevoice");

                    // Dropping the trailing '|' avoids an empty last alternative, which would
                    // match the empty string at every position.
                    if (pattern[pattern.Length - 1] == '|')
                        pattern = pattern.Substring(0, pattern.Length - 1);

                    // .NET alternation takes the first alternative that matches at a position, not
                    // the longest. Tokens from the asset therefore win over aliases appended later
                    // when both match at the same spot.
                    _emoticonRegex = new Regex(pattern, RegexOptions.IgnoreCase);
                }
            }
            catch (Exception e)
            {
                Dratavo.Logging.Logger.Warn("EmoticonManager->BuildEmoticonRegex() raised an exception.", e);
                // Reset so that EmoticonRegex retries the build on its next read.
                _emoticonRegex = null;
            }
        }
    }
}
