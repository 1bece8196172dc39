/*
 * Scans a message for web links and attaches an Open Graph preview for each one to a shared sorted
 * list, keyed by the link's character offset. For each link whose offset is not yet in the list, a
 * cached thumbnail from ThumbnailManager is used if there is one. Otherwise OpenGraphDeserializer
 * builds the object, and a result with images is added and cached. Each link bumps a shared
 * counter exactly once, and completion runs once the count reaches the number of links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Dratavo.OpenGraph;

namespace Common
{
    public class OpenGraphMessageAddition : InstantMessageAddition
    {
        public OpenGraphMessageAddition(GraphObject obj)
        {
            GraphObject = obj;
            Url = obj.Url;
        }

        [JsonProperty]
        public GraphObject GraphObject { get; set; }

        private static readonly Regex LinkRegex = new Regex("((http:|https:[/][/]|www.)([a-z]|[A-Z]|[0-9]|[/.]|[~?=&%_:;+@*-])*)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Keys in sortedAdditions are character offsets into message. With no links, completion
        /// runs at once.
        /// </summary>
        public static void CreateAdditions(string message, SortedList<int, InstantMessageAddition> sortedAdditions, Action completion = null)
        {
            var links = FindLinks(message);
            if (links.Count == 0)
            {
                if (completion != null)
                {
                    completion();
                }

                return;
            }
            
            // Both locals are captured by the deserializer callbacks. Every path through the loop
            // (skip, cache hit or callback) must bump once, or completion never runs. Example:
            // with three links, a skip and a cache hit bring the count to 2, and the callback's
            // bump to 3 triggers completion.
            bool hasFoundLinks = false;
            int openGraphCount = 0;
            foreach (var link in links)
            {
                if (!ShouldAddObject(link.Key, sortedAdditions))
                {
                    BumpCount(ref openGraphCount, links.Count, ref hasFoundLinks, completion);
                    continue;
                }

                var thumb = ThumbnailManager.GetThumbnail(link.Value);

                if (thumb != null)
                {
                    AddObject(link.Key, thumb, sortedAdditions);
                    BumpCount(ref openGraphCount, links.Count, ref hasFoundLinks, completion);

                    continue;
                }

                // The predicate stops deserializing once properties are filled and images exist. A
                // null or imageless result is neither added nor cached, but still counts.
                OpenGraphDeserializer.CreateOpenGraphObject(link.Value, ShouldContinueDeserializing, (go) =>
                {
                    if (go != null && go.HasImages)
                    {
                        AddObject(link.Key, go, sortedAdditions);
                        ThumbnailManager.SetThumbnail(link.Value, go);
                    }

                    BumpCount(ref openGraphCount, links.Count, ref hasFoundLinks, completion);

                });
            }
        }

        /// <summary>
        /// Interlocked.Increment gives each caller a distinct count. The flag stays true once the
        /// count has equaled linksCount.
        /// </summary>
        private static void BumpCount(ref int count, int linksCount, ref bool hasFoundLinks, Action completion)
        {
            var newCount = Interlocked.Increment(ref count);
            hasFoundLinks |= newCount == linksCount;
            if (hasFoundLinks && completion != null)
            {
                completion();
            }
        }

        /// <summary>
        /// An existing entry at the same offset is kept, and the new object is dropped.
        /// </summary>
        private static void AddObject(int index, GraphObject obj, SortedList<int, InstantMessageAddition> sortedAdditions)
        {
            if (!sortedAdditions.ContainsKey(index))
            {
                sortedAdditions.Add(index, new OpenGraphMessageAddition(obj));
            }
        }

        private static bool ShouldAddObject(int index, SortedList<int, InstantMessageAddition> sortedAdditions)
        {
            return !sortedAdditions.ContainsKey(index);
        }

        private static bool ShouldContinueDeserializing(GraphObject obj)
        {
            return !(obj.HasPropertiesFilled && obj.HasImages);
        }

        /// <summary>
        /// Each match's start offset is its key. Matches never share a start, so Add never meets a
        /// duplicate key.
        /// </summary>
        public static SortedList<int, string> FindLinks(string message)
        {
            var urls = new SortedList<int, string>();
            MatchCollection matches = LinkRegex.Matches(message);
            foreach (Match match in matches)
            {
                if (match.Groups != null && match.Groups.Count > 0)
                {
                    urls.Add(match.Index, match.Groups[0].ToString());
                }
            }
            return urls;
        }
    }
}
