/*
 * Fetches a web page on a background task, pulls its Open Graph image, title and type out of the
 * HTML with regular expressions, and hands the result to a completion callback. Only hosts on the
 * whitelist are fetched, and a URL that already ends in an image extension is not downloaded at
 * all. The response is read in chunks. After each chunk, every byte read so far is decoded again
 * and the three setters run again, until the size cap, the caller's predicate or the end of the
 * stream stops the loop. The static limits are shared defaults that each call can override.
 */
using System;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dratavo.OpenGraph
{
    public class OpenGraphDeserializer
    {
        /// <summary>
        /// Milliseconds; TimeoutWebClient applies it to the request and, for HTTP, to each read of
        /// the response stream.
        /// </summary>
        public static int Timeout = 10000;              //How long it takes before a network call fails if there is a connection issue.
        public static int StreamSizeLimit = 100 * 1024; //How greater a stream of data can be until we cut bait on the deserialization.
        public static int StreamBufferLength = 1024;    //Length of the buffer when reading the stream.

        /// <summary>
        /// Image values may not contain spaces, because allowsWhiteSpace is false, while title and
        /// type values may.
        /// </summary>
        private static readonly Regex OGImageRegex = CreateOGRegex("image", false);
        private static readonly Regex OGTitleRegex = CreateOGRegex("title");
        private static readonly Regex OGTypeRegex = CreateOGRegex("type");
        /// <summary>
        /// Case-sensitive and anchored at the very end of the string, so "a.png?x=1" or "A.PNG" are
        /// not treated as direct image links.
        /// </summary>
        private static readonly Regex IsImageRegex = new Regex(@"(\.jpg|\.jpeg|\.png|\.gif|\.gifv)\z");

        /// <summary>
        /// Creates a GraphObject with title/type/url/image props read from the HTML of the provided url.
        /// </summary>
        /// <param name="url">Url of where the HTML data is located.</param>
        /// <param name="shouldContinueDeserializing">Func taking in the new graph object continully as the url stream is read (func returns false, deserialization stops).  Be careful with this one, because its return values determines how many bytes are read from the url stream.</param>
        /// <param name="completion">Action that returns the graph object.</param>
        /// <param name="timeout">Optional, if not set the default Timeout is used instead.</param>
        /// <param name="streamSize">Optional, if not set the default StreamSizeLimit is used instead.</param>
        /// <param name="streamBuffer">Optional, if not set the default StreamBuffer is used instead.</param>
        public static void CreateOpenGraphObject(
            string url,
            Func<GraphObject, bool> shouldContinueDeserializing,
            Action<GraphObject> completion,
            int? timeout = null,
            int? streamSize = null,
            int? streamBuffer = null)
        {
            // The work runs on a thread-pool task, so this method returns at once and completion
            // is invoked on that background thread.
            Task.Factory.StartNew(() => {
                try
                {
                    using (var client = new TimeoutWebClient())
                    {
                        // A value passed for this call wins over the shared static default.
                        var timeToUse = (timeout.HasValue) ? timeout.Value : OpenGraphDeserializer.Timeout;
                        client.Timeout = timeToUse;
                        var streamSizeToUse = (streamSize.HasValue) ? streamSize.Value : OpenGraphDeserializer.StreamSizeLimit;
                        var streamBufferToUse = (streamBuffer.HasValue) ? streamBuffer.Value : OpenGraphDeserializer.StreamBufferLength;
                        var obj = new GraphObject(url);

                        // A host that is not whitelisted gets back an object with only Url set,
                        // and no network request is made.
                        if (!OpenGraphWhiteList.IsAllowedToDeserialize(url))
                        {
                            completion(obj);
                            return;
                        }

                        // A URL ending in an image extension becomes its own single image, again
                        // with no download.
                        if (LinkIsImageAlready(url))
                        {
                            obj.ImageUrls.Add(url);
                            completion(obj);
                            return;
                        }

                        // Raw bytes are kept so the whole prefix can be decoded again on each
                        // pass, and a character split across two chunks is decoded whole once its
                        // remaining bytes arrive.
                        var allData = new List<byte>();
                        var uri = new UriBuilder(url).Uri;
                        using (var stream = client.OpenRead(uri))
                        {
                            // The size check runs before each read. With the defaults (limit
                            // 102400, buffer 1024), reading goes on while 102400 or fewer bytes
                            // are held, so the total can reach 103424. The predicate sees the
                            // partly filled object before every chunk; for example, it can return
                            // false once HasPropertiesFilled is true.
                            while (allData.Count <= streamSizeToUse && shouldContinueDeserializing(obj))
                            {
                                var buffer = new byte[streamBufferToUse];
                                var read = stream.Read(buffer, 0, buffer.Length);
                                // Trims the buffer to the bytes actually read; at end of stream
                                // read is 0 and the buffer becomes empty.
                                Array.Resize(ref buffer, read);
                                allData.AddRange(buffer);
                                var html = Encoding.Default.GetString(allData.ToArray());
                                // Each setter does nothing once its field is filled, so later
                                // passes only fill in what earlier passes missed.
                                SetOpenGraphImageFromHTML(html, obj);
                                SetOpenGraphTypeFromHTML(html, obj);
                                SetOpenGraphTitleFromHTML(html, obj);
                                // An empty buffer at end of stream counts as blank, and so does a
                                // chunk made only of zero bytes; either one ends the loop.
                                if (BufferIsBlank(buffer))
                                    break;
                            }
                            stream.Close();
                            // Also called when the loop stopped early, in which case it receives
                            // whatever was filled so far.
                            completion(obj);
                        }
                    }
                } catch (Exception x) {
                    // Any failure, such as a bad URL, a timeout or a network error, is reported as
                    // null instead of an object.
                    completion(null);
                    Console.WriteLine("OpenGraph Deserialization Failed for url: " + url + " exception: " + x);
                }
            });
        }

        private static void SetOpenGraphImageFromHTML(string html, GraphObject obj)
        {
            if (obj.ImageUrls == null || obj.ImageUrls.Count == 0)
            {
                var matches = OGImageRegex.Matches(html);

                foreach (Match match in matches)
                {
                    if (match.Groups == null || match.Groups.Count < 6)
                    {
                        return;
                    }

                    string imageUrl = (!string.IsNullOrEmpty(match.Groups[3].ToString())) ? match.Groups[3].ToString() : match.Groups[5].ToString();
                    if (imageUrl.StartsWith("//"))
                    {
                        imageUrl = "http:" + imageUrl;
                    }

                    obj.ImageUrls.Add(imageUrl);
                }
            }
        }

        /// <summary>
        /// Takes only the first og:title match, and only while Title is still empty; group 3 or
        /// group 5 is chosen in the same way as for images.
        /// </summary>
        private static void SetOpenGraphTitleFromHTML(string html, GraphObject obj)
        {
            if (string.IsNullOrEmpty(obj.Title))
            {
                var matches = OGTitleRegex.Matches(html);

                foreach (Match match in matches)
                {
                    if (match.Groups == null || match.Groups.Count < 4)
                    {
                        continue;
                    }

                    var title = (!string.IsNullOrEmpty(match.Groups[3].ToString())) ? match.Groups[3].ToString() : match.Groups[5].ToString();
                    obj.Title = title;

                    break;
                }
            }
        }

        /// <summary>
        /// Same first-match rule as for the title, applied to og:type.
        /// </summary>
        private static void SetOpenGraphTypeFromHTML(string html, GraphObject obj)
        {
            if (string.IsNullOrEmpty(obj.Type))
            {
                var matches = OGTypeRegex.Matches(html);

                foreach (Match match in matches)
                {
                    if (match.Groups == null || match.Groups.Count < 4)
                    {
                        continue;
                    }

                    var type = (!string.IsNullOrEmpty(match.Groups[3].ToString())) ? match.Groups[3].ToString() : match.Groups[5].ToString();
                    obj.Type = type;

                    break;
                }
            }
        }

        /// <summary>
        /// Returns true for an empty array, since it contains no non-zero byte.
        /// </summary>
        private static bool BufferIsBlank(byte[] buffer)
        {
            foreach (var b in buffer)
            {
                if (b != 0x00)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// WebClient has no timeout setting of its own, so each request it creates is given one
        /// here; ReadWriteTimeout also limits the stream reads inside the loop.
        /// </summary>
        private class TimeoutWebClient : WebClient
        {
            public int Timeout;

            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = base.GetWebRequest(address);
                if (request != null)
                {
                    request.Timeout = Timeout;
                    var http = request as HttpWebRequest;
                    if (http != null)
                        http.ReadWriteTimeout = Timeout;
                }
                return request;
            }
        }

        private static bool LinkIsImageAlready(string url)
        {
            var matches = IsImageRegex.Matches(url);
            return matches.Count > 0;
        }

        /// <summary>
        /// Builds a case-insensitive pattern for a meta tag in either attribute order: property
        /// then content (value in group 3), or content then property (value in group 5). The same
        /// property name fills {0} and {1}. When allowsWhiteSpace is true, {2} and {3} add a space
        /// to the allowed value characters. A property-first value stops at the first character
        /// outside the class, while a content-first value continues with any non-quote characters
        /// up to the closing quote.
        /// </summary>
        private static Regex CreateOGRegex(string property, bool allowsWhiteSpace = true)
        {
            return new Regex(
                String.Format(
                    @"(<meta property=""og:{0}""(.*?)content=""([a-zA-Z0-9/:\._\-\%\?\&\;=#{2}]*))|(<meta content=""([a-zA-Z0-9/:\._\-\%\?\&\;=#{3}][^""]*)"" property=""og:{1}""(.*?))",
                    property,
                    property,
                    (allowsWhiteSpace) ? " " : "",
                    (allowsWhiteSpace) ? " " : ""
                ),
                RegexOptions.IgnoreCase
            );
        }


    }
}
