/*
 * Turns discovery values into found services. Start stops any running search, clears the service
 * list, and stores a callback. For each discovery value, the callback starts a background thread
 * that parses the value as a URI and asks Service.GetByURI for the service. A found service gets
 * an expiry time in aliveMap and is added through the base class. A failed lookup drops its
 * aliveMap entry. aliveMap is shared across these threads, so every read and write of it takes a
 * lock on the map.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Xml.Serialization;
using Tizen;

namespace SmartView
{
    /// <summary>
    /// An implementation of the SearchProvider for MDNS. 
    /// Seach various devices on the network which are broadcasting their presence via MDNS. 
    /// </summary>

    public class MDNSSearchProvider : SearchProvider
    {
       static private PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";
        private const string MULTICAST_GROUP = "224.0.0.7";
        private const int MULTICAST_PORT = 8001;
        private const int SOCKET_TImeOUT = 500;
        private const long DISCOVER_Start_DELAY = 100;
        private const long DISCOVER_INTERVAL = 1000;
        private const int MAX_DISCOVER_NUM = 3;
        private const int SERVICE_CHECK_TImeOUT = 2000;
        private const string KEY_TYPE_STATE = "type";
        private const string KEY_TTL = "ttl";
        private const string KEY_SID = "sid";
        private const string KEY_DATA = "data";
        private const string KEY_VERSION_1 = "v1";
        private const string KEY_VERSION_2 = "v2";
        private const string KEY_URI = "uri";
        private const string TYPE_DISCOVER = "discover";
        private const string STATE_UP = "up";
        private const string STATE_DOWN = "down";
        private const string STATE_ALIVE = "alive";

        /// <summary>
        /// Maps a key to an expiry time, in milliseconds since epoch. Worker threads change it, so
        /// each access locks on the map itself.
        /// </summary>
        private volatile Dictionary<string, long> aliveMap = new Dictionary<string, long>();

        /// <summary>
        /// Holds the delegate built in Start; each call to Start replaces it.
        /// </summary>
        private Interop.Query.CallbackDiscoveryValues callback;

        /// <summary>
        /// True if searching is in progress, false otherwise.
        /// </summary>
        public bool Searching { get; private set; }

        /// <summary>
        /// Constructor to create MDNSSearchProvider object.
        /// </summary>

        public MDNSSearchProvider(Search.ISearchListener searchListener) : base(searchListener)
        {

        }

        /// <summary>
        /// Default Constructor to create MDNSSearchProvider object.
        /// </summary>
        public MDNSSearchProvider()
        {

        }

        /// <summary>
        /// To create MDNSSearchProvider object.
        /// </summary>
        /// <returns>MDNSSearchProvider object</returns>     
        public static SearchProvider Create()
        {
            return new MDNSSearchProvider();
        }

        /// <summary>
        /// To create MDNSSearchProvider object.
        /// </summary>
        /// <param name="searchListener">SearchListener to call back on status.</param>
        /// <returns>MDNSSearchProvider object</returns>     
        public static SearchProvider Create(Search.ISearchListener searchListener)
        {
            try 
            {
                // The privilege check runs before construction. A MethodAccessException from it is
                // logged as fatal and rethrown, so no provider is returned.
                privTest.PrivilegeChecker();
                return new MDNSSearchProvider(searchListener);
            }
                
            catch (MethodAccessException e)
            {
                Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw e;
            }
        }

        /// <summary>
        /// Returns the time since epoch
        /// </summary>
        public static long GetTime()
        {
            DateTime Jan1st1970 = new DateTime(1970, 1, 1);
            // Returns UTC milliseconds since 1970-01-01. Adding 0.5 before the truncating cast
            // rounds to the nearest millisecond, so 1234.6 becomes 1235.1 and then 1235.
            return (long)((DateTime.Now.ToUniversalTime() - Jan1st1970).TotalMilliseconds + 0.5);
        }

        void UpdateAlive(string id, long ttl)
        {
            long now = GetTime();
            // The expiry is now plus ttl, so now = 1,000,000 and ttl = 10000 give 1,010,000.
            long expireAt = now + ttl;
            lock (aliveMap)
            {
                // Removing the key before Add lets an existing id be overwritten, because
                // Dictionary.Add throws ArgumentException on a duplicate key.
                if (aliveMap.ContainsKey(id))
                {
                    aliveMap.Remove(id);
                    Log.Fatal(LogTag, " updated service " + id + " to " + expireAt);
                }
                aliveMap.Add(id, expireAt);
            }
      }



        /// <summary>
        /// To Start the search.
        /// </summary>
        public override void Start()
        {
            Log.Fatal(LogTag, " -------------------START-------------- ");
            // A restart stops the running search first and then clears the services found so far.
            if (Searching)
            {
                Stop();
            }
            ClearServices();
            try 
            {
                Log.Fatal(LogTag, " START INTEROP ");
                callback = (discoveryValues) =>
                {
                    Log.Fatal(LogTag, "Discovery Values are  " + discoveryValues);
                    // Each value gets its own thread, so the callback returns without waiting up
                    // to the lookup timeout. Background threads do not keep the process alive.
                    Thread thread = new Thread(new ThreadStart(()=> 
                    {
                        // The discovery value must be an absolute URI; anything else is skipped.
                        Uri uri;
                        if (!Uri.TryCreate(discoveryValues, UriKind.Absolute, out uri))
                        {
                            return;
                        }
                        OnResultHandler<Service> handler = new OnResultHandler<Service>((result, er) => {
                            if (result != null)
                            {
                                // A found service counts as alive for 10000 ms from now and is
                                // then handed to the base class list.
                                UpdateAlive(result.Id, 10000);
                                AddService(result);
                            }
                            if (er != null)
                            {
                                lock (aliveMap)
                                {
                                    // The removed key is the raw discovery string, not the
                                    // result's Id used when the entry was added.
                                    aliveMap.Remove(discoveryValues.ToString());
                                }
                            }
                        });
                        // The lookup uses the 2000 ms check timeout and reports through handler
                        // with either a Service or an error.
                        Service.GetByURI(uri, SERVICE_CHECK_TImeOUT, handler);
                    }));
                    thread.IsBackground = true;
                    thread.Start();
                };
                // Searching becomes true only after the callback is built. If an exception is
                // thrown, it is logged and Searching keeps its earlier value.
                Searching = true;
            } 
            catch (Exception e) 
            {
                Log.Fatal(LogTag, e.ToString());
           }
        }

        void ClearServices()
        {
            // Forwards to the base class, which owns the service list.
            base.ClearServices();
        }
        /// <summary>
        /// To Stop the search.
        /// </summary>
        /// <return>true if stop succeeded, else false.</return>
        public override bool Stop()
        {
            Log.Fatal(LogTag, " STOP INTEROP-- skip ");
 
            return true;
        }
        /// <summary>
        /// Holds a key and value pair that XmlSerializer writes as XML attributes rather than child
        /// elements.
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
