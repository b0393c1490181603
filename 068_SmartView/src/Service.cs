using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace SmartView
{
    /// <summary>
    /// A TV's service as its REST endpoint (…/api/v2/) describes it.
    /// </summary>
    public class Service
    {
        private const string ID_KEY = "id";
        private const string NAME_KEY = "name";
        private const string URI_KEY = "uri";

        /// <summary>
        /// No file gives the local service's address; this is the TV's own discovery port on this machine.
        /// </summary>
        private static readonly Uri LocalUri = new Uri("http://localhost:8001/api/v2/");

        public string Id { get; }
        public string Name { get; }
        public Uri Uri { get; }

        private Service(string id, string name, Uri uri)
        {
            Id = id;
            Name = name;
            Uri = uri;
        }

        /// <summary>
        /// Asks the service at uri for its description, within timeout milliseconds. The handler gets the service, or an
        /// error whose name is the service's host.
        /// </summary>
        public static void GetByURI(Uri uri, int timeout, OnResultHandler<Service> handler)
        {
            Task.Run(async () =>
            {
                Service service = null;
                Error error = null;
                try
                {
                    using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeout) })
                    {
                        string body = await client.GetStringAsync(uri).ConfigureAwait(false);
                        var data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body);
                        string id = data[ID_KEY].GetString();
                        string name = data.TryGetValue(NAME_KEY, out JsonElement n) ? n.GetString() : "";
                        Uri serviceUri = data.TryGetValue(URI_KEY, out JsonElement u) ? new Uri(u.GetString()) : uri;
                        service = new Service(id, name, serviceUri);
                    }
                }
                catch (Exception e)
                {
                    error = Error.Create(-1, uri.Host, e.Message);
                }
                handler?.Invoke(service, error);
            });
        }

        /// <summary>
        /// The service of the TV this runs on.
        /// </summary>
        public static void GetLocal(OnResultHandler<Service> handler)
        {
            GetByURI(LocalUri, 5000, handler);
        }

        /// <summary>
        /// A channel of this service by name; it is not yet connected.
        /// </summary>
        public Channel CreateChannel(string channelName)
        {
            return new Channel(this, channelName);
        }
    }
}
