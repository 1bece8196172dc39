// Stands in for the phone's network setting that reaches the app's content host (CDN): a proxy that sends only that host's requests to the stand-in server.
using System;
using System.Net;
using System.Net.Http;

namespace Dratavo.Device
{
    public sealed class CdnProxy : IWebProxy
    {
        /// <summary>The fixed host of the app's configuration check (ConfigurationManager's VersionUrl, JsonUrl, ChecksumUrl) and of its built-in data URLs.</summary>
        public const string Host = "clientupdate.appcdn.example";
        readonly IWebProxy direct = HttpClient.DefaultProxy; // the phone's network so far, for every other host
        readonly Uri server;

        CdnProxy(string serverUrl) { server = new Uri(serverUrl); }

        /// <summary>From now on the phone's HTTP requests for the CDN host go to the stand-in server at serverUrl.</summary>
        public static void Use(string serverUrl) => HttpClient.DefaultProxy = new CdnProxy(serverUrl);

        public ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) => IsCdn(destination) ? server : direct.GetProxy(destination);
        public bool IsBypassed(Uri host) => !IsCdn(host) && direct.IsBypassed(host);
        static bool IsCdn(Uri u) => string.Equals(u.Host, Host, StringComparison.OrdinalIgnoreCase);
    }
}
