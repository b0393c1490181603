/*
 * Tests the SmartView client against an HttpListener on a free local port. Service.GetByURI
 * fetches the service description JSON from the endpoint and passes either the service or an error
 * to a callback, and the tests wait on an event for that answer. A channel created from the
 * service connects to the same prefix over a web socket. For that test, the server task first
 * answers the description request, then accepts the socket, reads the emitted message and sends
 * back an event.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SmartView;
using Xunit;

namespace FrontEnd.Tests.SmartView
{
    public class ServiceTests
    {
        /// <summary>
        /// Port 0 lets the system pick an unused port, which is read back from the bound endpoint
        /// before the probe is stopped.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Turns the callback API into a blocking call. The callback stores both results and sets
        /// the event, and the test fails if the event is not set within five seconds.
        /// </summary>
        private static (Service, Error) Get(Uri uri)
        {
            var done = new ManualResetEventSlim();
            (Service, Error) answer = (null, null);
            Service.GetByURI(uri, 2000, (result, error) => { answer = (result, error); done.Set(); });
            Assert.True(done.Wait(5000));
            return answer;
        }

        [Fact]
        public void ServiceIsReadFromItsEndpoint()
        {
            string prefix = $"http://localhost:{FreePort()}/api/v2/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The server answers a single request, the description, whose uri field points back at
            // the same prefix.
            Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                byte[] body = Encoding.UTF8.GetBytes("{\"id\":\"uuid:tv-1\",\"name\":\"Living Room TV\",\"uri\":\"" + prefix + "\"}");
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });

            var (service, error) = Get(new Uri(prefix));

            Assert.Null(error);
            Assert.Equal("uuid:tv-1", service.Id);
            Assert.Equal("Living Room TV", service.Name);
            // The service keeps the uri given in the body.
            Assert.Equal(new Uri(prefix), service.Uri);
        }

        [Fact]
        public void ChannelEmitsAndHearsEvents()
        {
            string prefix = $"http://localhost:{FreePort()}/api/v2/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            string emitted = null;
            Task.Run(async () =>
            {
                var info = await listener.GetContextAsync();
                byte[] body = Encoding.UTF8.GetBytes("{\"id\":\"uuid:tv-2\",\"name\":\"TV\",\"uri\":\"" + prefix + "\"}");
                await info.Response.OutputStream.WriteAsync(body);
                info.Response.Close();
                // The second request on the same prefix is the channel's web socket upgrade.
                var context = await listener.GetContextAsync();
                var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                var buffer = new byte[4096];
                var received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                // Only the first receive is read, and its text is kept for the asserts.
                emitted = Encoding.UTF8.GetString(buffer, 0, received.Count);
                // The reply carries an event named greet, which matches the listener added below.
                byte[] reply = Encoding.UTF8.GetBytes("{\"event\":\"greet\",\"data\":\"hello\"}");
                await socket.SendAsync(new ArraySegment<byte>(reply), System.Net.WebSockets.WebSocketMessageType.Text, true, CancellationToken.None);
            });
            var (service, _) = Get(new Uri(prefix));
            var heard = new ManualResetEventSlim();
            Message message = null;

            Channel channel = service.CreateChannel("com.example.remote");
            // The listener is added before Connect, so the server's reply cannot arrive before it
            // is in place.
            channel.AddOnMessageListener("greet", m => { message = m; heard.Set(); });
            channel.Connect();
            // The test waits up to 30 seconds for the connection before publishing.
            SpinWait.SpinUntil(channel.IsConnected, 30000);
            channel.Publish("greet", "hi", Message.TARGET_ALL);

            Assert.True(heard.Wait(30000));
            Assert.Equal("hello", message.Data);
            // The published message went out as an ms.channel.emit call addressed to "all".
            Assert.Contains("\"method\":\"ms.channel.emit\"", emitted);
            Assert.Contains("\"to\":\"all\"", emitted);
        }

        [Fact]
        public void UnreachableServiceGivesAnErrorNamedAfterItsHost()
        {
            // Nothing listens on the freshly freed port, so the request fails and the error is
            // named after the uri's host.
            var (service, error) = Get(new Uri($"http://localhost:{FreePort()}/api/v2/"));

            Assert.Null(service);
            Assert.Equal("localhost", error.Name);
        }
    }
}
