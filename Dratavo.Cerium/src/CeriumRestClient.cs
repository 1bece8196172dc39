/*
 * Sends a request object as JSON by HTTP POST to a URL made of a static base address and an action
 * name, and reads the JSON reply into the response type. Each Post builds a new HttpClient from
 * the shared Configuration and any subclass headers, disposes it once the request ends, and times
 * serialization, request and deserialization with SimpleTimer, which logs elapsed milliseconds at
 * debug level. Both static fields sit in a generic class, so each closed client type T has its own
 * Configuration and ServiceBaseUrl.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using Dratavo.Logging;
using Newtonsoft.Json;
using System.Collections.Specialized;
using System.Diagnostics;

namespace Dratavo.Cerium
{
    public class CeriumConfiguration
    {
        public bool DisableProxyDetection = true;
        public string UserAgent;
        public string ContentType = "application/json";
        public int TimeoutSeconds = 10;
        /// <summary>
        /// Must be a type derived from HttpClientHandler with a public parameterless constructor,
        /// since GetHttpClient creates it through Activator and casts it.
        /// </summary>
        public Type CustomHttpHandler;
    }

    public abstract class CeriumRestClient<T> where T : class
    {
        public static CeriumConfiguration Configuration = new CeriumConfiguration();

        protected static string ServiceBaseUrl;

        protected virtual HttpClient GetHttpClient()
        {
            HttpClientHandler httpClientHandler;

            if (Configuration.CustomHttpHandler != null)
                httpClientHandler = (HttpClientHandler)Activator.CreateInstance(Configuration.CustomHttpHandler);
            else
                httpClientHandler = new HttpClientHandler();

            // With the default DisableProxyDetection of true, UseProxy is false and requests
            // bypass any proxy.
            httpClientHandler.UseProxy = !Configuration.DisableProxyDetection;

            var httpClient = new HttpClient(httpClientHandler);
            httpClient.Timeout = TimeSpan.FromSeconds(Configuration.TimeoutSeconds);
            if (Configuration.UserAgent != null)
                httpClient.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", Configuration.UserAgent);

            if (Configuration.ContentType != null)
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(Configuration.ContentType));

            var customheaders = GetCustomHeaders();
            if (customheaders != null)
            {
                foreach (string k in customheaders.AllKeys)
                {
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation(k, customheaders[k]);
                }
            }
            return httpClient;
        }

        private static string GetUrl(string action)
        {
            // Plain concatenation with no separator, so a base ending in a slash plus action
            // GetUser yields that base followed by GetUser.
            return ServiceBaseUrl + action;
        }

        protected virtual TResponse Post<TRequest, TResponse>(TRequest body, string action = null)
        {
            if (action == null)
            {
                // A request type named GetUserRequest gives action GetUser; a type named GetUser
                // throws ArgumentException.
                action = typeof(TRequest).Name;
                if (!action.EndsWith("Request")) throw new ArgumentException("Action cannot be inferred from request type!", "action");
                action = action.Substring(0, action.LastIndexOf("Request", StringComparison.InvariantCulture));
            }

            string text;
            using (new SimpleTimer(action, "Serialization"))
            {
                text = JsonConvert.SerializeObject(body);
            }

            HttpResponseMessage response = null;

            var url = GetUrl(action);
            using (new SimpleTimer(action, "Request to " + url))
            {
                using (var httpClient = GetHttpClient())
                {
                    // Blocking on Result makes Post synchronous, and failures surface wrapped in
                    // an AggregateException.
                    response = httpClient.PostAsync(url, new StringContent(text, Encoding.UTF8, Configuration.ContentType)).Result;
                    // A non-success status throws HttpRequestException here, so nothing is
                    // deserialized; PostAsync has already buffered the body, which lets it be read
                    // after the client is disposed.
                    response.EnsureSuccessStatusCode();
                }
            }

            using (new SimpleTimer(action, "Deserialization"))
            {
                var responseBodyAsText = response.Content.ReadAsStringAsync().Result;
                return JsonConvert.DeserializeObject<TResponse>(responseBodyAsText);
            }
        }

        protected virtual NameValueCollection GetCustomHeaders()
        {
            return null;
        }
    }

    /// <summary>
    /// Starts timing when created and logs one line when disposed, such as "[GetUser]Serialization:
    /// 12 ms" for category GetUser.
    /// </summary>
    class SimpleTimer : IDisposable
    {
        private readonly Stopwatch _sw;
        private readonly string _description;

        public SimpleTimer(string category, string description)
        {
            _sw = Stopwatch.StartNew();
            _description = "[" + category + "]" + description;
        }

        public void Dispose()
        {
            _sw.Stop();
            Logger.Debug(_description + ": " + _sw.ElapsedMilliseconds + " ms", null);
        }
    }
}
