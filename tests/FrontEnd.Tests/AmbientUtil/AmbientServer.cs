/*
 * A loopback HTTP server for tests. The constructor finds a free port, starts an HttpListener on
 * it and runs an accept loop in the background. Each request's path and query is queued in
 * Requests. The handler then sets up the response and returns the body, which is sent as UTF-8 and
 * closes the response. Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace FrontEnd.Tests.AmbientUtil
{
    /// <summary>A server on this machine answering each request with the handler's status and body.</summary>
    internal sealed class AmbientServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerRequest, HttpListenerResponse, Task<string>> handler;

        public AmbientServer(Func<HttpListenerRequest, HttpListenerResponse, Task<string>> handler)
        {
            this.handler = handler;
            // Binding port 0 makes the OS choose a free port; the probe is stopped at once so that
            // HttpListener can take that port number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Uri = "http://localhost:" + port;
            // HttpListener requires each prefix to end with a slash, and Uri itself has none.
            listener.Prefixes.Add(Uri + "/");
            listener.Start();
            _ = Task.Run(Loop);
        }

        public string Uri { get; }

        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContextAsync throws once the listener is closed, and returning then is what
                // ends the loop after Dispose.
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                // Each request is handled on its own task, so a slow handler does not hold up
                // accepting the next one.
                _ = Task.Run(async () =>
                {
                    Requests.Enqueue(ctx.Request.Url.PathAndQuery);
                    string body = await handler(ctx.Request, ctx.Response);
                    // A null body sends zero bytes.
                    byte[] data = Encoding.UTF8.GetBytes(body ?? "");
                    // A length is set only when the handler did not switch the response to
                    // chunked. For example, "ok" gives ContentLength64 2.
                    if (!ctx.Response.SendChunked)
                    {
                        ctx.Response.ContentLength64 = data.Length;
                    }
                    try { ctx.Response.OutputStream.Write(data, 0, data.Length); ctx.Response.Close(); }
                    catch (Exception) { }
                });
            }
        }

        public void Dispose() => listener.Close();
    }
}
