using System.Diagnostics;
using System.Net;

namespace Dratavo.ServiceClients {
    /// <summary>
    /// Response for a request to a web service
    /// </summary>
    /// <typeparam name="T">Type of object to assign the <see cref="Response"/> as</typeparam>
    public class ServiceResponse<T> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        HttpStatusCode _statusCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        T _response;

        /// <summary>
        /// Creates a new service response from a status code without a response body
        /// </summary>
        /// <param name="statusCode">Status code that came back from the response</param>
        public ServiceResponse(HttpStatusCode statusCode) {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Creates a new service response from a status code and a custom response body
        /// </summary>
        /// <param name="statusCode">Status code that came back from the response</param>
        /// <param name="response">Response body</param>
        public ServiceResponse(HttpStatusCode statusCode, T response) {
            StatusCode = statusCode;
            Response = response;
        }

        /// <summary>
        /// Status Code that was returned by the web request
        /// </summary>
        public HttpStatusCode StatusCode {
            get {
                return _statusCode;
            }
            set {
                _statusCode = value;
            }
        }

        /// <summary>
        /// A custom model that was serialized from the response body
        /// </summary>
        public T Response {
            get {
                return _response;
            }
            set {
                _response = value;
            }
        }

        /// <summary>
        /// Was the response status a succesful action (any 2xx code)
        /// </summary>
        public bool Success {
            get {
                return (int)StatusCode >= 200 && (int)StatusCode < 300;
            }
        }
    }

    public class ServiceResponse {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        HttpStatusCode _statusCode;

        /// <summary>
        /// Creates a new service response from a status code without a response body
        /// </summary>
        /// <param name="statusCode">Status code that came back from the response</param>
        public ServiceResponse(HttpStatusCode statusCode) {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Status Code that was returned by the web request
        /// </summary>
        public HttpStatusCode StatusCode {
            get {
                return _statusCode;
            }
            set {
                _statusCode = value;
            }
        }

        /// <summary>
        /// Was the response status a succesful action (any 2xx code)
        /// </summary>
        public bool Success {
            get {
                return (int)StatusCode >= 200 && (int)StatusCode < 300;
            }
        }
    }
}
