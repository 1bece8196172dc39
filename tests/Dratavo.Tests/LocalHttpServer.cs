/*
 * Serves HTTP on a free loopback port for tests. The constructor picks the port and starts
 * listening. A background loop then answers each request with the handler's string and records the
 * request, its path and its body so a test can inspect them afterwards. Requests are handled one
 * at a time. Dispose closes the listener, which ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Dratavo.Tests
{
    /// <summary>A small HTTP listener on 127.0.0.1 that answers each request through a handler and keeps the last one.</summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public string Url { get; }
        public string LastPath, LastBody;
        public HttpListenerRequest LastRequest;

        public LocalHttpServer(Func<HttpListenerRequest, string, string> handler)
        {
            // Binding to port 0 lets the OS choose a free port; the port is freed again so
            // HttpListener can use it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContextAsync throws once the listener is closed, and catching that ends
                    // the loop.
                    try { context = await _listener.GetContextAsync(); } catch { return; }
                    LastRequest = context.Request;
                    LastPath = context.Request.Url.AbsolutePath;
                    // The body is read before the handler runs because the handler receives it as
                    // text.
                    LastBody = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var reply = Encoding.UTF8.GetBytes(handler(context.Request, LastBody));
                    context.Response.ContentType = "text/html";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => _listener.Close();
    }
}
