/*
 * Looks up image, album or gallery metadata for an Imgur URL through the Imgur API, and caches
 * non-null results per URL in a process-wide concurrent dictionary. Initialize must run first to
 * set the client ID and API key that GetResponse sends as headers. GetImageInfo derives an ID from
 * the URL path, picks an endpoint by path prefix, and calls GetResponse. GetResponse returns the
 * deserialized Data member, or default(T) when anything fails.
 */
using System;
using System.Collections.Concurrent;
using Dratavo.Logging;
using Dratavo.OpenGraph.ImgurSharp.Models;
using Dratavo.OpenGraph.ImgurSharp.Models.Base;
using ModernHttpClient;
using Newtonsoft.Json;
using System.Net.Http;

namespace Common
{
    public class ImgurSharp
    {
        /// <summary>
        /// Keyed by the exact URL string passed to GetImageInfo; only non-null results are stored.
        /// </summary>
        public static ConcurrentDictionary<string, BaseImgurData> ImgurCachedResponses = new ConcurrentDictionary<string, BaseImgurData>();

        private const string BaseApiUrl = "https://imgur-apiv3.p.mashape.com/3/";

        public static string ClientID
        {
            get;
            private set;
        }
        public static string MashapeKey
        {
            get;
            private set;
        }

        /// <summary>
        /// HasInitialized becomes true only once both credentials have been assigned.
        /// </summary>
        public static void Initialize(string clientId,string mashapeKey)
        {
            ClientID = clientId;
            MashapeKey = mashapeKey;
            HasInitialized = true;
        }
        public static bool HasInitialized
        {
            get;
            private set;
        }

        /// <summary>
        /// A non-success status (through EnsureSuccessStatusCode), a timeout or bad JSON is logged
        /// and yields default(T). For these reference types that is null, which GetImageInfo treats
        /// as not found.
        /// </summary>
        private static T GetResponse<T>(string url)
        {
            using (var httpClient = new HttpClient(new NativeMessageHandler()))
            {
                try
                {
                    httpClient.DefaultRequestHeaders.Add("X-Mashape-Key", MashapeKey);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Client-ID " + ClientID);
                    httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                    httpClient.Timeout = TimeSpan.FromSeconds(30);

                    var response = httpClient.GetAsync(BaseApiUrl + url).Result;
                    response.EnsureSuccessStatusCode();
                    string json = response.Content.ReadAsStringAsync().Result;
                    var deserializeObject = JsonConvert.DeserializeObject<ImgurResponse<T>>(json);
                    return deserializeObject.Data;
                }
                catch (Exception e)
                {
                    MobileLogger.Warn("ImgurSharp->GetResponse() failed to serialize json data into an imgur object.", e);
                }
            }
            return default(T);
        }
        public static BaseImgurData GetImageInfo(string url)
        {
            try
            {
                BaseImgurData response = null;
                // A cached hit returns before any URL parsing or network call.
                bool success = ImgurCachedResponses.TryGetValue(url, out response);
                if (response != null && success)
                    return response;

                if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                    return null;

                Uri uri = new Uri(url);
                // Example: for the path "/XyZ.png", startindex is 1 and extensionIndex is 4, so
                // the ID is "XyZ". A path such as "/a/" ends at its slash, so startindex equals
                // the length and the method returns null.
                int startindex = uri.PathAndQuery.LastIndexOf('/') + 1;
                if (startindex == -1 || startindex >= uri.PathAndQuery.Length)
                    return null;
                // A dot before the last slash is ignored, because it only counts when it lies past
                // startindex; the ID then runs to the end of the path and query.
                int extensionIndex = uri.PathAndQuery.LastIndexOf('.');
                string id = uri.PathAndQuery.Substring(startindex, extensionIndex > startindex ? extensionIndex - startindex : uri.PathAndQuery.Length - startindex);

                // "/a/" paths are albums. "/gallery/" paths try a gallery album first and fall
                // back to a gallery image when that returns null. All other paths are treated as
                // plain images.
                if (uri.PathAndQuery.StartsWith("/a/"))
                    response = GetResponse<ImgurAlbum>("album/" + id);
                else if (uri.PathAndQuery.StartsWith("/gallery/"))
                {
                    response = GetResponse<ImgurGalleryAlbum>("gallery/album/" + id);
                    if (response == null)
                        response = GetResponse<ImgurImage>("gallery/image/" + id);
                }
                else
                    response = GetResponse<ImgurImage>("image/" + id);

                if (response != null)
                {
                    // TryAdd never overwrites. Two concurrent lookups of the same URL may both
                    // fetch, but only the first result is kept.
                    if (!ImgurCachedResponses.ContainsKey(url))
                        ImgurCachedResponses.TryAdd(url, response);
                }
                return response;
            }
            catch (Exception ex)
            {
                MobileLogger.Error("ImgurSharp->GetImageInfo() failed with an exception.", ex);
                return null;
            }
        }
    }
}
