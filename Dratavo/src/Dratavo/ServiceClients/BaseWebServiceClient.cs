/*
 * Sends JSON requests to a web service rooted at a fixed base url and wraps each reply in a
 * ServiceResponse carrying the status code and, for the generic variants, a body deserialized with
 * Json.NET. Every Post, Delete and Get builds the full url with GetUrl, then creates a fresh
 * HttpClient through GetHttpClient, which applies the shared static Configuration and adds an
 * AuthenticationToken header whenever ServiceAuthentication.Token is set. Each call blocks on
 * .Result until the request finishes. A non-2xx reply goes to SerializedBadResponse. Any exception
 * is logged through ServicesConfiguration.LogWarning and reported as InternalServerError, so
 * callers only ever receive a response object.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace Dratavo.ServiceClients {
    /// <summary>
    /// Base-level web service client, provides base methods for a subclass to use in order to build consuming clients
    /// </summary>
    public abstract class BaseWebServiceClient {
        /// <summary>
        /// Fixed at construction and never empty; GetUrl prefixes it to every action.
        /// </summary>
        private readonly string _url;

        /// <summary>
        /// Global configuration object that provides client-level overrides for request and connection definitions
        /// </summary>
        public static ServicesConfiguration Configuration = new ServicesConfiguration();

        /// <summary>
        /// Request and connection configuration for a subclass client
        /// </summary>
        /// <param name="url">Base Url for all of the web service's endpoints</param>
        /// <exception cref="ArgumentNullException">No value to use as the url was provided</exception>
        protected BaseWebServiceClient(string url) {
            // GetType().Name reports the concrete subclass, so the message names the client that
            // was built without a url.
            if(string.IsNullOrEmpty(url)) {
                throw new ArgumentNullException("url", "Url must be supplied for service: " + GetType().Name);
            }
            _url = url;
        }

        /// <summary>
        /// The base url for the service
        /// </summary>
        public string Url {
            get {
                return _url;
            }
        }

        /// <summary>
        /// Returns null rather than an empty dictionary when there is no token, and GetHttpClient
        /// checks for that null.
        /// </summary>
        private IDictionary<string, string> GetHeaders() {
            // The Token getter calls ServicesConfiguration.RefreshToken before it returns, and
            // Token is read twice here, so the refresh runs twice and the value sent is the one
            // from the second read.
            if(ServiceAuthentication.Token != null) {
                return new Dictionary<string, string> {
                    { "AuthenticationToken", ServiceAuthentication.Token }
                };
            }
            return null;
        }

        /// <summary>
        /// Creates a new <see cref="HttpClient"/> with the configured timeout, user-agent and headers
        /// </summary>
        protected virtual HttpClient GetHttpClient() {
            // A new handler is made per client and is disposed along with the HttpClient that owns
            // it, because HttpClient disposes the handler passed to its constructor by default.
            HttpClientHandler handler;

            // CustomHttpHandler is used as a type to instantiate and is cast to HttpClientHandler.
            // A type that does not derive from it throws here, and the calling request method
            // turns that into an InternalServerError response.
            if(ServicesConfiguration.CustomHttpHandler != null) {
                handler = (HttpClientHandler)Activator.CreateInstance(ServicesConfiguration.CustomHttpHandler);
            }
            else {
                handler = new HttpClientHandler();
            }

            // Configuration is read on every call, so a change to the static object applies to
            // every client created afterwards, across all subclasses.
            handler.UseProxy = !BaseWebServiceClient.Configuration.DisableProxyDetection;

            // Set the client-level default headers and throw it away when the request is done
            HttpClient client = new HttpClient(handler) {
                Timeout = TimeSpan.FromSeconds(BaseWebServiceClient.Configuration.TimeoutSeconds)
            };
            // TryAddWithoutValidation lets a free-form agent string through that strict header
            // parsing might reject.
            if(BaseWebServiceClient.Configuration.UserAgent != null) {
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", BaseWebServiceClient.Configuration.UserAgent);
            }
            if(BaseWebServiceClient.Configuration.ContentType != null) {
                // The same ContentType is sent as the Accept header here and as the body media
                // type in the Post overloads that take a body.
                client.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue(BaseWebServiceClient.Configuration.ContentType)
                );
            }

            // Runs last, after the user-agent and Accept headers have been set.
            IDictionary<string, string> headers = GetHeaders();
            if(headers != null) {
                foreach(KeyValuePair<string, string> header in headers) {
                    client.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return client;
        }

        private string GetUrl(string action) {
            return _url + "/" + action;
        }

        /// <summary>
        /// Performs a request without a body with the provided action and with a response to the specified model
        /// </summary>
        /// <returns>Response object with the provided model of the <typeparamref name="TResponse"/> and <see cref="HttpResponseMessage.StatusCode"/> from the request</returns>
        protected virtual ServiceResponse<TResponse> Post<TResponse>(string action) {
            // The url is built outside the try so the catch block can include it in the log
            // message.
            string url = GetUrl(action);

            try {
                HttpResponseMessage response = null;
                using(new SimpleTimer(action, "Request to " + url)) {
                    using(HttpClient client = GetHttpClient()) {
                        // Sends a POST request with no content.
                        response = client.PostAsync(url, null).Result;
                    }
                }

                // Only codes 200 through 299 count as success, matching ServiceResponse.Success.
                // For example, 204 goes on to deserialization, while 404 or 500 is handed to
                // SerializedBadResponse.
                if((int)response.StatusCode < 200 || (int)response.StatusCode >= 300) {
                    return SerializedBadResponse<TResponse>(response);
                }

                TResponse responseObject;
                using(new SimpleTimer(action, "Deserialization")) {
                    // The content is still readable after the client has been disposed because
                    // PostAsync completes only after the response body has been buffered.
                    string serializedResponse = response.Content.ReadAsStringAsync().Result;
                    responseObject = JsonConvert.DeserializeObject<TResponse>(serializedResponse);
                }
                return new ServiceResponse<TResponse>(response.StatusCode, responseObject);
            }
            catch(Exception ex) {
                // Timeouts, connection failures, handler casts and JSON errors all end up here.
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                // A transport failure is reported with the same status as a real 500 from the
                // server, so callers cannot tell the two apart.
                return new ServiceResponse<TResponse>(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Performs a request with a body that can be serialized to the specified action and with a response to the specified model
        /// </summary>
        /// <param name="body">Object to serialize and send with the request, method MUST serialize with <see cref="JsonConvert.SerializeObject(object)"/> and be accepted by <see cref="StringContent"/>, accepts string or object</param>
        /// <returns>Response object with the provided model of the <typeparamref name="TResponse"/> and <see cref="HttpResponseMessage.StatusCode"/> from the request</returns>
        protected virtual ServiceResponse<TResponse> Post<TResponse>(string action, object body) {
            string url = GetUrl(action);

            try {
                string serializedBody;
                using(new SimpleTimer(action, "Serialization")) {
                    // Any object is turned into JSON, and a plain string is encoded as a quoted
                    // JSON string literal. For example, the body "abc" is sent as "\"abc\"", and a
                    // null body is sent as the text null.
                    serializedBody = JsonConvert.SerializeObject(body);
                }

                HttpResponseMessage response = null;
                using(new SimpleTimer(action, "Request to " + url)) {
                    using(HttpClient client = GetHttpClient()) {
                        // The body is sent as UTF-8 with the configured ContentType as its media
                        // type.
                        response = client.PostAsync(url, new StringContent(serializedBody, Encoding.UTF8, BaseWebServiceClient.Configuration.ContentType)).Result;
                    }
                }

                if((int)response.StatusCode < 200 || (int)response.StatusCode >= 300) {
                    return SerializedBadResponse<TResponse>(response);
                }

                TResponse responseObject;
                using(new SimpleTimer(action, "Deserialization")) {
                    string serializedResponse = response.Content.ReadAsStringAsync().Result;
                    responseObject = JsonConvert.DeserializeObject<TResponse>(serializedResponse);
                }
                return new ServiceResponse<TResponse>(response.StatusCode, responseObject);
            }
            catch(Exception ex) {
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                return new ServiceResponse<TResponse>(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// The non-generic overloads never read the body. Every status, including 4xx, is passed
        /// through unchanged, and only exceptions are turned into InternalServerError.
        /// </summary>
        protected virtual ServiceResponse Post(string action) {
            string url = GetUrl(action);

            try {
                HttpResponseMessage response = null;
                using(new SimpleTimer(action, "Request to " + url)) {
                    using(HttpClient client = GetHttpClient()) {
                        response = client.PostAsync(url, null).Result;
                    }
                }
                // The caller checks Success on the result, because no status is treated as an
                // error here.
                return new ServiceResponse(response.StatusCode);
            }
            catch(Exception ex) {
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                return new ServiceResponse(HttpStatusCode.InternalServerError);
            }
        }

        protected virtual ServiceResponse Post(string action, object body) {
            string url = GetUrl(action);

            try {
                string serializedBody;
                using(new SimpleTimer(action, "Serialization")) {
                    serializedBody = JsonConvert.SerializeObject(body);
                }

                HttpResponseMessage response = null;
                using(new SimpleTimer(action, "Request to " + url)) {
                    using(HttpClient client = GetHttpClient()) {
                        response = client.PostAsync(url, new StringContent(serializedBody, Encoding.UTF8, BaseWebServiceClient.Configuration.ContentType)).Result;
                    }
                }
                return new ServiceResponse(response.StatusCode);
            }
            catch(Exception ex) {
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                return new ServiceResponse(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Uses the same flow as the body-less Post and reports only the status code.
        /// </summary>
        protected virtual ServiceResponse Delete(string action) {
            string url = GetUrl(action);

            try {
                HttpResponseMessage response = null;
                using(new SimpleTimer(action, "Request to " + url)) {
                    using(HttpClient client = GetHttpClient()) {
                        response = client.DeleteAsync(url).Result;
                    }
                }
                return new ServiceResponse(response.StatusCode);
            }
            catch(Exception ex) {
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                return new ServiceResponse(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Follows the same success, error and deserialization path as Post&lt;TResponse&gt;, but
        /// sends a DELETE request.
        /// </summary>
        protected virtual ServiceResponse<TResponse> Delete<TResponse>(string action) {
            string url = GetUrl(action);

            try {
                HttpResponseMessage response = null;
                using(new SimpleTimer(action, "Request to " + url)) {
                    using(HttpClient client = GetHttpClient()) {
                        response = client.DeleteAsync(url).Result;
                    }
                }

                if((int)response.StatusCode < 200 || (int)response.StatusCode >= 300) {
                    return SerializedBadResponse<TResponse>(response);
                }

                TResponse responseObject;
                using(new SimpleTimer(action, "Deserialization")) {
                    string serializedResponse = response.Content.ReadAsStringAsync().Result;
                    responseObject = JsonConvert.DeserializeObject<TResponse>(serializedResponse);
                }
                return new ServiceResponse<TResponse>(response.StatusCode, responseObject);
            }
            catch(Exception ex) {
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                return new ServiceResponse<TResponse>(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Performs a query string-less request with the provided action and with a response to the specified model
        /// </summary>
        /// <returns>Response object with the provided model of the <typeparamref name="TResponse"/> and <see cref="HttpResponseMessage.StatusCode"/> from the request</returns>
        protected virtual ServiceResponse<TResponse> Get<TResponse>(string action) {
            string url = GetUrl(action);

            try {
                // The client is kept open until the body has been read and deserialized. In the
                // Post and Delete methods it is disposed right after the request.
                using(HttpClient client = GetHttpClient()) {
                    HttpResponseMessage response;
                    using(new SimpleTimer(action, "Request to " + url)) {
                        response = client.GetAsync(url).Result;
                    }

                    if((int)response.StatusCode < 200 || (int)response.StatusCode >= 300) {
                        return SerializedBadResponse<TResponse>(response);
                    }

                    TResponse responseObject;
                    using(new SimpleTimer(action, "Deserialization")) {
                        string serializedResponse = response.Content.ReadAsStringAsync().Result;
                        responseObject = JsonConvert.DeserializeObject<TResponse>(serializedResponse);
                    }
                    return new ServiceResponse<TResponse>(response.StatusCode, responseObject);
                }
            }
            catch(Exception ex) {
                ServicesConfiguration.LogWarning(ex, "Service call failed to: " + url);
                return new ServiceResponse<TResponse>(HttpStatusCode.InternalServerError);
            }
        }

        protected virtual NameValueCollection GetCustomHeaders() {
            return null;
        }

        /// <summary>
        /// Error bodies are deserialized into the same TResponse type as success bodies. This lets
        /// a caller read the server's error details whenever the error JSON fits that type.
        /// </summary>
        private ServiceResponse<TResponse> SerializedBadResponse<TResponse>(HttpResponseMessage response) {
            try {
                // Reading and parsing have their own catch, so a body that cannot be read or
                // parsed never reaches the caller's catch and is never logged as a failed call.
                string serializedResponse = response.Content.ReadAsStringAsync().Result;
                TResponse responseObject = JsonConvert.DeserializeObject<TResponse>(serializedResponse);
                return new ServiceResponse<TResponse>(response.StatusCode, responseObject);
            }
            catch {
                // Falls back to the real status code with no body, so the caller still learns the
                // status the server returned.
                return new ServiceResponse<TResponse>(response.StatusCode);
            }
        }
    }
}
