using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Xml.Serialization;
using System.Xml;
using Tizen;
using Tizen.TV.Security;

namespace SmartView
{
    /// <summary>
    /// Search provider for multicast discovery; it fills the base class's service list through
    /// AddService and RemoveServiceAndNotify.
    /// </summary>
    public class MSFDSearchProvider : SearchProvider
    {
        const string TAG = "MSFDSearchProvider";
        const string LogTag = "smartviewsdk-api";

        /// <summary>
        /// Declared but not read anywhere in this class; resolving a service is bounded by
        /// SERVICE_CHECK_TImeOUT instead.
        /// </summary>
        private const long MAX_GET_SERVICE_INFO_WAIT_TIme = 15000;//max wait time for a service to response 

        const string MULTICAST_GROUP = "224.0.0.7";
        const int MULTICAST_PORT = 8001;
        /// <summary>
        /// Applied as the socket's ReceiveTimeout, in milliseconds.
        /// </summary>
        const int SOCKET_TImeOUT = 500;

        const long DISCOVER_Start_DELAY = 100;//delay before the first discover packet
        const long DISCOVER_INTERVAL = 1000;//interval to send discover packet
        const int MAX_DISCOVER_NUM = 3; //times to send discover packet

        /// <summary>
        /// Timeout in milliseconds passed to Service.GetByURI when a newly announced service is
        /// resolved.
        /// </summary>
        private const int SERVICE_CHECK_TImeOUT = 2000;

        /// <summary>
        /// Keys of the top-level announcement JSON; "data" holds a nested object whose "v2" object
        /// carries the service "uri".
        /// </summary>
        const string KEY_TYPE_STATE = "type";
        const string KEY_TTL = "ttl";
        const string KEY_SID = "sid";
        const string KEY_DATA = "data";
        const string KEY_VERSION_1 = "v1";
        const string KEY_VERSION_2 = "v2";
        const string KEY_URI = "uri";

        /// <summary>
        /// Values of the "type" key; "discover" packets are requests from searchers and are skipped
        /// by the listener.
        /// </summary>
        const string TYPE_DISCOVER = "discover";
        const string STATE_UP = "up";
        const string STATE_DOWN = "down";
        const string STATE_ALIVE = "alive";

        private DiscoverTask discoverTask;
        /// <summary>
        /// One socket is shared: DiscoverTask sends on it and ListenerTask receives on it, and Stop
        /// closes it.
        /// </summary>
        public UdpClient udpClient;
        private ListenerTask listenerTask;
        /// <summary>
        /// Shared by all instances; it runs the privilege check in the factory that takes a
        /// listener.
        /// </summary>
        private static PrivilegeUtil privTest = new PrivilegeUtil();

        /// <summary>
        /// Unlike the overload below, this factory runs no privilege check and sets no listener.
        /// </summary>
        public static SearchProvider Create()
        {
            return new MSFDSearchProvider();
        }

        public static SearchProvider Create(Search.ISearchListener searchListener)
        {
            try
            {
                // Runs before construction, so when the check throws a MethodAccessException no
                // provider is created.
                privTest.PrivilegeChecker();
                return new MSFDSearchProvider(searchListener);
            }
            catch (System.MethodAccessException e)
            {
                Tizen.Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                // The exception is logged and rethrown to the caller.
                throw e;
            }
        }

        private MSFDSearchProvider() { }

        private MSFDSearchProvider(Search.ISearchListener searchListener) : base(searchListener) { }

        /// <summary>
        /// Restarts cleanly: any running search is stopped and the known services are cleared
        /// before a new socket is bound.
        /// </summary>
        public override void Start()
        {
            if (Searching)
            {
                Stop();
            }
            ClearServices();
            try
            {
                // Binds to the multicast port itself, so the socket receives group traffic on 8001
                // as well as replies sent to it.
                udpClient = new UdpClient(MULTICAST_PORT);
                udpClient.Client.ReceiveTimeout = SOCKET_TImeOUT;
                IPAddress multicastIP = IPAddress.Parse(MULTICAST_GROUP);
                udpClient.JoinMulticastGroup(multicastIP);
                // Discovery starts before the listener; its first packet goes out only after
                // DISCOVER_Start_DELAY, by which time the listener loop has started.
                discoverTask = new DiscoverTask(udpClient);
                discoverTask.Start();
                // Searching is set only after discovery has started, so a failure while binding,
                // joining or building the DiscoverTask leaves it false and the socket is closed
                // below.
                Searching = true;
                listenerTask = new ListenerTask(udpClient, this);
                listenerTask.Listen();

            }
            catch (Exception e)
            {
                Tizen.Log.Fatal(LogTag, e.ToString());
            }
            // Cleans up a partly opened socket when setup failed before Searching was set.
            if (!Searching)
            {
                if (udpClient != null)
                {
                    try
                    {
                        udpClient.Close();
                    }
                    catch (Exception e)
                    {
                        Tizen.Log.Fatal(LogTag, e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no search is running, true after shutting down.
        /// </summary>
        public override bool Stop()
        {
            if (!Searching)
            {
                return false;
            }
            // Cleared first so a repeated Stop call returns false right away.
            Searching = false;

            // Stopping the timer ends further discovery sends on the socket that is about to
            // close.
            if (discoverTask != null)
            {
                discoverTask.Stop();
            }
            if (listenerTask != null)
            {
                listenerTask.Stop();
            }
            if (udpClient != null)
            {
                // The socket is closed on a pool thread, and Stop waits for the close so the port
                // is free before any new bind. Closing is what ends a pending receive in the listener.
                UdpClient closingClient = udpClient;
                Task.Run(() =>
                {
                    try
                    {
                        Tizen.Log.Info(LogTag, "udpClient Close");
                        closingClient.Close();
                    }
                    catch (Exception ex)
                    {

                        Tizen.Log.Fatal(LogTag, "discovery packets send exception: " + ex.ToString());
                    }
                }).Wait();
            }
            return true;
        }
        /// <summary>
        /// Background receive loop that turns announcements into service additions, renewals and
        /// removals.
        /// </summary>
        public class ListenerTask
        {
            private volatile UdpClient udpclient;
            private volatile MSFDSearchProvider searchProvider;
            /// <summary>
            /// Maps a service id to its expiry time, in milliseconds since the Unix epoch, as
            /// computed by UpdateAlive.
            /// </summary>
            private volatile Dictionary<string, long> aliveMap = new Dictionary<string, long>();
            private volatile Task listenerTask = null;

            /// <summary>
            /// Created in Listen and disposed in Stop; Stop does nothing while it is null.
            /// </summary>
            private CancellationTokenSource cancellation;

            /// <summary>
            /// Loop flag checked before each receive; Stop clears it so the loop ends after the
            /// current iteration.
            /// </summary>
            public bool Receive { get; set; }

            public ListenerTask(UdpClient client, MSFDSearchProvider provider)
            {
                searchProvider = provider;
                udpclient = client;
                Receive = false;
            }

            /// <summary>
            /// Runs once per loop iteration, before each receive, so expired ids are dropped only
            /// while datagrams keep arriving or receives keep returning.
            /// </summary>
            private void ReapServices()
            {
                Console.WriteLine("MSFDSearchProvider ReapServices ");
                long timeNow = GetTime();
                // The keys are copied into an array so entries can be removed while iterating.
                var keys = new string[aliveMap.Keys.Count];
                aliveMap.Keys.CopyTo(keys, 0);

                foreach (var id in keys)
                {
                    long expires = aliveMap[id];
                    Log.Fatal(LogTag, "ReapServices check service " + id + " expires: " + expires);
                    // Example: an expiry of 6000 is reaped once GetTime returns 6001 or more.
                    if (expires < timeNow)
                    {
                        Log.Fatal(LogTag, " expires service " + id + " expires: " + expires + " now:  " + timeNow);

                        Service service = searchProvider.GetServiceById(id);

                        // The id is removed even when no service exists for it, which covers
                        // lookups that are still pending.
                        aliveMap.Remove(id);
                        if (service != null)
                        {
                            searchProvider.RemoveServiceAndNotify(service);
                        }
                    }
                }
            }


            /// <summary>
            /// Returns an empty map for null input and null when the JSON text is the literal null.
            /// JSON errors are not caught here and reach the caller's catch.
            /// </summary>
            public static Dictionary<string, object> ParseList(string data)
            {
                Dictionary<string, object> parsedMap = new Dictionary<string, object>();
                if (data == null)
                {
                    return parsedMap;
                }

                try
                {
                    parsedMap = JsonSerializer.Deserialize<Dictionary<string, object>>(data);
                    if (parsedMap != null)
                    {
                        // Unwraps JsonElement values: strings become string and integers that fit
                        // in Int64 become long, so later casts such as (long) ttl work. Objects,
                        // arrays, booleans and fractional numbers stay as JsonElement.
                        foreach (string key in parsedMap.Keys.ToList())
                        {
                            // A value kept as a JsonElement object gives its raw JSON text from
                            // ToString, which lets callers parse nested "data" and "v2" objects
                            // with this same method.
                            if (parsedMap[key] is JsonElement element)
                            {
                                if (element.ValueKind == JsonValueKind.String)
                                {
                                    parsedMap[key] = element.GetString();
                                }
                                else if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long number))
                                {
                                    parsedMap[key] = number;
                                }
                            }
                        }
                    }
                }
                catch (System.InvalidCastException e)
                {
                    Tizen.Log.Fatal(LogTag, e.ToString());
                }

                return parsedMap;
            }

            /// <summary>
            /// Replaces any earlier expiry for the id. Example: ttl 5000 at time 1000 stores expiry
            /// 6000; a ttl of 0 makes the id expire on the next reap after the current millisecond.
            /// </summary>
            private void UpdateAlive(string id, long ttl)
            {
                long now = GetTime();
                long expires = now + ttl;

                lock (aliveMap)
                {
                    if (aliveMap.ContainsKey(id))
                    {
                        aliveMap.Remove(id);
                        Log.Fatal(LogTag, " updated service " + id + " to " + expires);
                    }
                    aliveMap.Add(id, expires);
                }
            }

            /// <summary>
            /// Milliseconds since the Unix epoch in UTC, rounded to the nearest whole millisecond
            /// by adding 0.5 before truncating; 1.6 ms becomes 2.
            /// </summary>
            public static long GetTime()
            {
                DateTime epoch = new DateTime(1970, 1, 1);
                return (long)((DateTime.Now.ToUniversalTime() - epoch).TotalMilliseconds + 0.5);
            }
            /// <summary>
            /// Cancels the token and clears Receive. Closing the socket, done in the provider's
            /// Stop, is what ends a receive that is still waiting.
            /// </summary>
            public void Stop()
            {
                if (listenerTask != null && cancellation != null)
                {
                    cancellation.Cancel();
                    Receive = false;
                    cancellation.Token.WaitHandle.WaitOne();
                    cancellation.Dispose();
                    cancellation = null;
                }
            }

            /// <summary>
            /// Clears old expiry data and starts the receive loop on a pool thread.
            /// </summary>
            public void Listen()
            {
                aliveMap.Clear();
                Receive = true;

                cancellation = new CancellationTokenSource();

                listenerTask = Task.Run(async () =>
                {                    
                    while (Receive)
                    {
                        try
                        {
                            ReapServices();


                            // The await returns when a datagram arrives. If the socket is closed,
                            // an exception is thrown and handled by the catches at the end of the
                            // loop.
                            UdpReceiveResult receivedResults = await udpclient.ReceiveAsync();
                            if (receivedResults.Buffer.Length == 0)
                            {
                                continue;
                            }
                            var responseMap = new Dictionary<string, object>();
                            try
                            {
                                // Datagram bytes are decoded as ASCII before JSON parsing.
                                string response = System.Text.Encoding.ASCII.GetString(receivedResults.Buffer);
                                responseMap = ParseList(response);
                            }
                            catch (Exception ex)
                            {
                                Log.Fatal(LogTag, " parse response exception: " + ex.ToString());
                                continue;
                            }

                            Object state = null;
                            // Skips empty or unparsable packets and "discover" requests. On this
                            // path state is filled by TryGetValue and is reused below.
                            if (responseMap == null || responseMap.Count() == 0 ||
                                (responseMap.TryGetValue(KEY_TYPE_STATE, out state) && TYPE_DISCOVER.Equals(state)))
                            {
                                continue;
                            }

                            Log.Fatal(LogTag, " responseMap : " + responseMap);


                            Object id = null;
                            if (responseMap.TryGetValue(KEY_SID, out id))
                            {
                                // A null service here means the id is unknown to the provider, or
                                // still being resolved.
                                Service service = searchProvider.GetServiceById(id.ToString());

                                if (STATE_ALIVE.Equals(state) || STATE_UP.Equals(state))
                                {
                                    long ttl = 0;
                                    if (responseMap.ContainsKey(KEY_TTL))
                                    {
                                        // Throws InvalidCastException when ttl is not an integer;
                                        // the general catch below logs it and the packet is
                                        // dropped.
                                        ttl = (long)responseMap[KEY_TTL];
                                    }

                                    // First sighting only: an id already in aliveMap is either
                                    // known or has a lookup pending, so repeated announcements
                                    // just renew its expiry in the else branch.
                                    if (service == null && !aliveMap.ContainsKey(id.ToString()))
                                    {
                                        // Recorded before the lookup so further announcements of
                                        // the same id do not start a second GetByURI.
                                        UpdateAlive(id.ToString(), ttl);

                                        if (responseMap.ContainsKey(KEY_DATA))
                                        {
                                            Dictionary<string, object> dataMap;

                                            try
                                            {
                                                // Parsing errors here skip the packet with continue,
                                                // but the expiry just set stays until it is reaped
                                                // or renewed.
                                                dataMap = ParseList(responseMap[KEY_DATA].ToString());
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.Fatal(LogTag, " parse response exception: " + ex.ToString());
                                                continue;
                                            }

                                            if (dataMap != null)
                                            {
                                                // Only the "v2" endpoint data is used; a packet
                                                // carrying only "v1" adds nothing.
                                                if (dataMap.ContainsKey(KEY_VERSION_2))
                                                {
                                                    Dictionary<string, object> endpointMap = new Dictionary<string, object>();
                                                    try
                                                    {
                                                        endpointMap = ParseList(dataMap[KEY_VERSION_2].ToString());
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Log.Fatal(LogTag, " parse response exception: " + ex.ToString());
                                                        continue;
                                                    }

                                                    if (endpointMap != null)
                                                    {
                                                        if (endpointMap.ContainsKey(KEY_URI))
                                                        {
                                                            // An invalid uri string makes the Uri constructor
                                                            // throw; the general catch logs it and the loop
                                                            // continues.
                                                            string url = endpointMap[KEY_URI].ToString();
                                                            Uri uri = new Uri(url);


                                                            // Runs when the lookup completes; on success the
                                                            // service is renewed under its own Id and added.
                                                            OnResultHandler<Service> handler = (Service result, Error er) =>
                                                            {
                                                                if (result != null)
                                                                {
                                                                    UpdateAlive(result.Id, ttl);
                                                                    searchProvider.AddService(result);
                                                                }

                                                                // On failure the sid is removed from aliveMap, so
                                                                // the next announcement from that device starts a
                                                                // new lookup.
                                                                if (er != null)
                                                                {
                                                                    lock (aliveMap)
                                                                    {
                                                                        aliveMap.Remove(id.ToString());
                                                                    }
                                                                }
                                                            };

                                                            Service.GetByURI(uri, SERVICE_CHECK_TImeOUT, handler);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Known or pending id: only the expiry is moved forward.
                                        UpdateAlive(id.ToString(), ttl);
                                    }
                                }
                                else if (service != null && STATE_DOWN.Equals(state))
                                {
                                    // A "down" packet removes the service at once instead of
                                    // waiting for it to expire; a "down" for an unknown id is
                                    // ignored.
                                    aliveMap.Remove(id.ToString());
                                    searchProvider.RemoveServiceAndNotify(service);
                                }
                            }
                            // Reset so this packet's state does not carry into the next iteration.
                            state = null;
                        }
                        catch (SocketException ex)
                        {
                            // Any SocketException ends the loop; both branches break and only the
                            // log text differs.
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                Log.Fatal(LogTag, " listen socket timeout exception: " + ex.ToString());
                                break;
                            }
                            else
                            {
                                Log.Fatal(LogTag, " listen socket exception: " + ex.ToString());
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Other errors, such as a bad ttl cast or an invalid uri, are logged
                            // and the loop goes on to the next receive.
                            Log.Fatal(LogTag, " listen exception: " + ex.Message + " " + ex.StackTrace);
                        }
                    }
                }, cancellation.Token);
            }
        }

        /// <summary>
        /// Sends the discovery request to the multicast group from a System.Timers.Timer on pool
        /// threads.
        /// </summary>
        public class DiscoverTask
        {

            private readonly System.Timers.Timer taskTimer;
            /// <summary>
            /// Counts send attempts across timer ticks; it is incremented on every tick, including
            /// ticks that only stop the timer.
            /// </summary>
            int numDiscover = 0;
            private UdpClient udpClient = null;
            private String discovermessage = null;
            private IPEndPoint ep = null;

            public DiscoverTask(UdpClient client)
            {
                // One-shot first tick after DISCOVER_Start_DELAY milliseconds; StartTask then
                // switches the timer to repeating ticks.
                taskTimer = new System.Timers.Timer { AutoReset = false, Interval = DISCOVER_Start_DELAY };
                taskTimer.Elapsed += new ElapsedEventHandler(StartTask);

                udpClient = client;
                // Packets go to the same group and port that the listener socket joined.
                ep = new IPEndPoint(IPAddress.Parse(MULTICAST_GROUP), MULTICAST_PORT);
                discovermessage = CreateDiscovermessage();
            }

            /// <summary>
            /// Builds the JSON object {"type": "discover"} with indented formatting.
            /// </summary>
            private string CreateDiscovermessage()
            {
                var options = new JsonSerializerOptions { WriteIndented = true };
                Dictionary<string, object> map = new Dictionary<string, object>();
                map.Add(KEY_TYPE_STATE, TYPE_DISCOVER);

                return JsonSerializer.Serialize(map, options);
            }

            public void Start()
            {
                taskTimer.Start();
            }

            public void Stop()
            {
                taskTimer.Stop();
            }

            /// <summary>
            /// Changes the timer from the initial delay to a DISCOVER_INTERVAL period and
            /// subscribes ExecuteTask, so sends begin one interval after the first tick.
            /// </summary>
            private void StartTask(object sender, ElapsedEventArgs e)
            {
                taskTimer.Stop();
                taskTimer.Interval = DISCOVER_INTERVAL;
                taskTimer.AutoReset = true;
                taskTimer.Elapsed += new ElapsedEventHandler(ExecuteTask);

                taskTimer.Start();
            }

            /// <summary>
            /// Each tick sends the same ASCII-encoded request until the counter reaches
            /// MAX_DISCOVER_NUM. Post-increment means counts 0, 1 and 2 send and the fourth tick
            /// stops the timer.
            /// </summary>
            public void ExecuteTask(object sender, ElapsedEventArgs e)
            {

                try
                {
                    if (numDiscover++ < MAX_DISCOVER_NUM)
                    {
                        byte[] discoverBytes = System.Text.Encoding.ASCII.GetBytes(discovermessage);
                        Log.Fatal(LogTag, " send discovery packets send");
                        udpClient.Send(discoverBytes, discoverBytes.Length, ep);
                    }
                    else
                        taskTimer.Stop();
                }
                catch (Exception ex)
                {
                    // Send failures are logged and do not stop the timer.
                    Log.Fatal(LogTag, "discovery packets send exception: " + ex.ToString());
                }
            }
        }
        /// <summary>
        /// Key and Value are written as XML attributes rather than child elements when the class
        /// goes through XmlSerializer.
        /// </summary>
        internal class Item
        {
            [XmlAttribute]
            public string Key;
            [XmlAttribute]
            public string Value;
        }
    }
}
