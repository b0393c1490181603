using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.IO;

namespace SmartView
{
    public class MSFServiceFinder : SearchProvider
    {
        const String LogTag = "smartviewsdk-api";
        private static readonly string pattern = @"^((?:[0-9]{1,3}\.){3}[0-9]{1,3})(?:\s+\w+){2}\s+((?:[0-9A-Fa-f]{2}[:-]){5}(?:[0-9A-Fa-f]{2}))";
        /// <summary>
        /// Built once when the class is initialized. The PrivilegeUtil constructor throws when
        /// Cynara cannot start, so that failure appears as a TypeInitializationException on first
        /// use of MSFServiceFinder.
        /// </summary>
        private static PrivilegeUtil privTest = new PrivilegeUtil();
        public MSFServiceFinder(Search.ISearchListener searchListener) : base(searchListener) { }


        public MSFServiceFinder() {}

        private const int SOCKET_TImeOUT = 500;
        private const long DISCOVER_Start_DELAY = 100;
        /// <summary>
        /// The base unit for the scan loop's sleeps: 5 intervals plus 20 intervals make 25 seconds
        /// of waiting per pass.
        /// </summary>
        private const long DISCOVER_INTERVAL = 1000;
        /// <summary>
        /// Maps a service id to a long. UpdateAlive stores an expiry time in epoch milliseconds
        /// here, the result handler also writes entries, and the error path removes them.
        /// </summary>
        private volatile Dictionary<String, long> aliveMap = new Dictionary<String, long>();
        /// <summary>
        /// Keyed by host address. The scan loop skips any IP that has a key here, and ReapServices
        /// queries each stored value again.
        /// </summary>
        private volatile Dictionary<String, Service> responseSent = new Dictionary<String, Service>();        // to avoid the duplicate response and send ideal service
        /// <summary>
        /// Counts failures per error Name. The scan loop looks the count up by IP and stops probing
        /// an address once the count exceeds MAX_DISCOVER_NUM.
        /// </summary>
        private volatile Dictionary<String, int> uriErrorComes = new Dictionary<String, int>();
        /// <summary>
        /// Created in Start and shared by every probe and by ReapServices. While it is null,
        /// ReapServices only logs.
        /// </summary>
        private OnResultHandler<Service> handler=null;
        /// <summary>
        /// With a value of 3, an IP is still probed after three failures and is skipped from the
        /// fourth failure on.
        /// </summary>
        private const int MAX_DISCOVER_NUM = 3;
        /// <summary>
        /// Passed as the timeout to every GetByURI call, both for first probes and for reap checks.
        /// </summary>
        private const int SERVICE_CHECK_TImeOUT = 2000;

        private const String KEY_TYPE_STATE = "type";
        private const String KEY_TTL = "ttl";
        private const String KEY_SID = "sid";
        private const String KEY_DATA = "data";
        private const String KEY_VERSION_1 = "v1";
        private const String KEY_VERSION_2 = "v2";
        private const String KEY_URI = "uri";
        private const String TYPE_DISCOVER = "discover";
        private const String STATE_UP = "up";
        private const String STATE_DOWN = "down";
        private const String STATE_ALIVE = "alive";

        private const String ArpTablePath = "/proc/net/arp";

        private const bool resolveName = true;

        private static int upCount = 0;

        public bool Searching { get;private set; }

        /// <summary>
        /// Static, so every MSFServiceFinder instance takes the same lock when it accesses
        /// responseSent.
        /// </summary>
        private static object lockObj = new object();

        /// <summary>
        /// The one thread allowed to keep scanning. Assigning a new thread here makes an older
        /// thread leave its loop at its next check.
        /// </summary>
        private volatile Thread searchThread = null;

        /// <summary>
        /// Builds the finder without the privilege check that the overload taking a listener
        /// performs.
        /// </summary>
        public static SearchProvider Create()
        {
            return new MSFServiceFinder();
        }

        /// <summary>
        /// Runs the Cynara privilege check before building the finder. A denial is logged, and the
        /// MethodAccessException is passed on to the caller.
        /// </summary>
        public static SearchProvider Create(Search.ISearchListener searchListener)
        {
            //MethodAccessException privilege checker
            try
            {
                privTest.PrivilegeChecker();
                return new MSFServiceFinder(searchListener);
            }
            catch (MethodAccessException ex)
            {
                Tizen.Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw ex;
            }
        }

        /// <summary>
        /// Returns milliseconds since the Unix epoch in UTC. Adding 0.5 before the cast rounds to
        /// the nearest millisecond, so 1234.6 becomes 1235.
        /// </summary>
        public static long GetTime()
        {

            DateTime t = new DateTime(1970, 1, 1) ;
            return (long)((DateTime.Now.ToUniversalTime() - t).TotalMilliseconds + 0.5);
        }

        /// <summary>
        /// Records when the service will count as dead: with now at 1,000,000 and ttl at 5,000, the
        /// entry becomes 1,005,000. An existing entry is removed and added again, so the newer
        /// deadline replaces it.
        /// </summary>
        private void UpdateAlive(String id, long ttl)
        {
            long now = GetTime();
            long will_be_dead = now + ttl;
            if (aliveMap.ContainsKey(id))
            {
                aliveMap.Remove(id);
                Tizen.Log.Fatal(LogTag, " updated service " + id + " to " + will_be_dead);
            }
            aliveMap.Add(id, will_be_dead);
        }

        /// <summary>
        /// Sends a new GetByURI for the Uri of every service already reported, using the shared
        /// handler. A service that fails then takes the handler's error path, which removes it and
        /// reports it lost when the error Name matches its responseSent key.
        /// </summary>
        private void ReapServices()
        {

            try
            {
                Tizen.Log.Fatal(LogTag, "Reap Services MSF Finders");
                if (handler != null)
                {
                    List<KeyValuePair<String, Service>> sent;
                    lock (lockObj)
                    {
                        // Copies the map under the lock, so changes the handler makes to
                        // responseSent cannot disturb the enumeration below.
                        sent = new List<KeyValuePair<String, Service>>(responseSent);
                    }
                    foreach (var key_value in sent)
                    {
                        Tizen.Log.Fatal(LogTag, string.Format("URI {0}", key_value.Value.Uri));
                        Service.GetByURI(key_value.Value.Uri, SERVICE_CHECK_TImeOUT, handler);
                    }
                }
                else
                {
                    Tizen.Log.Fatal(LogTag, "Handler is empty");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so one failing request ends the remaining
                // checks of that reap.
                Tizen.Log.Fatal(LogTag, "Exception in Reap Services");
            }
        }


        /// <summary>
        /// Returns the IPv4 address of each ARP row that is not skipped. On any exception it stops
        /// reading and returns the addresses gathered so far.
        /// </summary>
        private List<string> ParseProcNetArp(Stream content)
        {
            List<string> info = null;
            try
            {
                info = new List<string>();
                StreamReader Reader = new StreamReader(content);
                // Drops the header row of /proc/net/arp.
                Reader.ReadLine();

                while (!Reader.EndOfStream)
                {
                    string line = Reader.ReadLine();
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        Tizen.Log.Fatal(LogTag, "Line is Empty");
                    }
                    try
                    {
                        Tizen.Log.Fatal(LogTag, "check for huart or p2p");
                        // Rows whose text contains "huart" or "p2p" anywhere are left out and
                        // never probed.
                        if (line.Contains("huart") || line.Contains("p2p"))
                        {
                            continue;
                        }
                        Match m = Regex.Match(line, pattern);

                        if (!m.Success || m.Groups.Count != 3)
                        {
                            Tizen.Log.Fatal(LogTag, "Line not support arp format");
                        }

                        Tizen.Log.Fatal(LogTag, "IPs : " + m.Groups[1].Value);

                        info.Add(m.Groups[1].Value);

                    }
                    catch (FormatException ex)
                    {
                        throw new PlatformNotSupportedException();
                    }
                }
            }
            catch(Exception e)
            {
                Tizen.Log.Fatal(LogTag, "Exception");
                return info;
            }
           
            return info;
        }

        /// <summary>
        /// A key and value pair that XmlSerializer writes as XML attributes rather than as child
        /// elements.
        /// </summary>
        internal class Item
        {
            [XmlAttribute]
            public String Key;

            [XmlAttribute]
            public String Value;
        }


        /// <summary>
        /// Installs the result handler, creates the scan thread, stops any running search and
        /// clears state, and only then starts the thread. Exceptions are logged and not rethrown,
        /// so the caller cannot tell whether a search began.
        /// </summary>
        public override void Start()
        {
            string uri_result;
            int timer_service = 0;

            List<string> arpFinding= null;
            Tizen.Log.Fatal(LogTag, " -------------  Search Start is Called -----------");
            try
            {
                handler = new OnResultHandler<Service>((Service result, Error er) =>
                {
                    Tizen.Log.Fatal(LogTag, "Result Handler of getbyuri Name [" + result?.Name + "]");
                    // On an error, er.Name is used as the failure key. If it matches a
                    // responseSent host, that service is reported lost and dropped from aliveMap
                    // and responseSent, so later scans may probe it again until its failure count
                    // exceeds MAX_DISCOVER_NUM.
                    if (er != null)
                    {
                        Tizen.Log.Fatal(LogTag, "Error comes " + er.Name);

                        int count = 0;
                        if (uriErrorComes.ContainsKey(er.Name)){
                            count = uriErrorComes[er.Name];
                        }
                        count++;
                        Tizen.Log.Fatal(LogTag, string.Format("{0} :: {1}", er.Name,count));
                        uriErrorComes[er.Name] = count;
                        
                        // The lock covers the whole if block, so the lookup and the removal from
                        // responseSent happen together.
                        lock (lockObj)
                        if (responseSent.ContainsKey(er.Name))
                        {
                            Tizen.Log.Fatal(LogTag, "Error For :   " + er.Name);
                            //to handle on Lost Details
                            Service ERROR_SERVICE = GetServiceByIP(er.Name);
                            if (ERROR_SERVICE != null)
                            {
                                Tizen.Log.Fatal(LogTag, string.Format("on lost call for  Name [{0}]  &&  URI [{1}]",ERROR_SERVICE.Name,ERROR_SERVICE.Uri));

                                RemoveServiceAndNotify(ERROR_SERVICE);
                                aliveMap.Remove(ERROR_SERVICE.Id);
                            }
                            else
                            {
                                Tizen.Log.Fatal(LogTag, "Service Not found");
                            }
                            responseSent.Remove(er.Name);

                        }
                    }
                    else if (result != null)
                    {
                        //update Response Count to Current Count State.
                        long i;
                        try
                        {
                            // A result whose Id is not yet in aliveMap throws here. The catch then
                            // sets i to 0, so the write below creates the entry with 0.
                            i = aliveMap[result.Id];
                            Tizen.Log.Fatal(LogTag, string.Format("resultID {0} - result.Uri.Host -{1}:: count_till {2}", result.Id, result.Uri.Host,i));
                            aliveMap[result.Id] = (i + 1);
                        }
                        catch (Exception exception)
                        {
                            Tizen.Log.Fatal(LogTag, string.Format("{0}", exception));                // exception may be occur here for concurrency
                            i = 0;
                        }
                        aliveMap[result.Id] = i;

                        //Sent Response
                        lock (lockObj) responseSent[result.Uri.Host] = result;
                        //Add Device Details
                        AddService(result);
                    }
                });

                // Each pass reads the ARP table, probes every new address and then sleeps.
                // timer_service counts the passes, so ReapServices runs after passes 3, 6, 9 and
                // so on.
                Thread searchResultsThread = new Thread(new ThreadStart(() =>
                {
                    Tizen.Log.Fatal(LogTag, string.Format(" -------------  New Thread Creation {0} -----------", Thread.CurrentThread.ManagedThreadId ));

                    // Both checks are needed. Stop clears Searching, and a restart replaces
                    // searchThread, so an old thread ends even after a new search has set
                    // Searching back to true.
                    while (Searching && searchThread == Thread.CurrentThread)
                    {
                        Tizen.Log.Fatal(LogTag, string.Format("Reading all IPs {0}", timer_service++));
                        if (File.Exists(ArpTablePath))
                        {
                            FileStream f = new FileStream(ArpTablePath, FileMode.Open, FileAccess.Read);
                            // If the file is missing, arpFinding is not reassigned, so the
                            // previous pass's list is probed again.
                            arpFinding = ParseProcNetArp(f);


                            f.Close();
                        }
                        else
                        {
                            Tizen.Log.Fatal(LogTag, "File is not exist");
                        }

                        Tizen.Log.Fatal(LogTag, string.Format(" ip found ::  {0}  ", arpFinding?.Count));

                        if (arpFinding != null)
                        {
                            foreach (string ip in arpFinding)
                            {
                                try
                                {
                                    int uri_error_count = 0;
                                    // Only the REST endpoint on port 8002 is tried. If the Uri
                                    // constructor throws on a malformed address, the catch below
                                    // skips that IP.
                                    uri_result = "https://" + ip + ":8002/api/v2/";       //to reduce the processing time considering the REST API part only
                                    Uri uri = new Uri(uri_result);

                                    if (uriErrorComes.ContainsKey(ip))
                                    {
                                        try
                                        {
                                             uri_error_count = uriErrorComes[ip];
                                        }
                                        catch
                                        {
                                            Tizen.Log.Fatal(LogTag, "Try GetVale exception for " + ip);
                                        }
                                    }
                                    bool response_sent;
                                    lock (lockObj) { response_sent = responseSent.ContainsKey(ip); }
                                    // Hosts already reported, and addresses with more failures
                                    // than MAX_DISCOVER_NUM, are not asked again until
                                    // ClearServices empties the maps.
                                    if ((response_sent || (uri_error_count > MAX_DISCOVER_NUM)))  // ensure that service cannot be called
                                    {
                                        Tizen.Log.Fatal(LogTag, "Service Sent to Process || Not Reachable already " + ip);
                                        continue;
                                    }
                                    Tizen.Log.Fatal(LogTag, "Request for URI :  " + uri.ToString());
                                    Service.GetByURI(uri, SERVICE_CHECK_TImeOUT, handler);

                                }
                                catch (Exception)
                                {
                                    Tizen.Log.Fatal(LogTag, "Exception occurs for " + ip);

                                    continue;
                                }
                            }
                        }
                        if (Searching && searchThread == Thread.CurrentThread)
                        {
                            // The while condition is only checked again after these sleeps, so a
                            // stopped thread can stay alive for up to about 25 more seconds.
                            Thread.Sleep((int)(5 * DISCOVER_INTERVAL));
                            if(timer_service%3 == 0)
                            {
                                ReapServices();
                            }
                            Thread.Sleep((int)(20 * DISCOVER_INTERVAL));
                        }
                        else
                        {
                            break;
                        }

                    }

                    Tizen.Log.Fatal(LogTag, string.Format(" -------------  Exit Thread {0} -----------", Thread.CurrentThread.ManagedThreadId ));
                }));
                // Restarting clears the state and sets Searching to false first. A running thread
                // only sees this when it next checks the flag, and then ends because it is no
                // longer the current search thread.
                if (Searching)
                {
                    Stop();
                }


                // The maps are cleared before Searching is set, so the new thread starts with
                // empty state. searchThread is assigned before Start, so the thread's first loop
                // check finds itself current.
                ClearServices();
                searchThread = searchResultsThread;
                Searching = true;
                // As a background thread, the scan does not keep the process alive.
                searchResultsThread.IsBackground = true;
                searchResultsThread.Start();

            }
            catch (Exception e)
            {
                Tizen.Log.Fatal(LogTag, e.ToString());
            }
            
            Tizen.Log.Fatal(LogTag, " -------------  Return Function to Caller -----------");

        }

        /// <summary>
        /// Empties the base service list and all three tracking maps. responseSent is cleared under
        /// the shared lock, as elsewhere.
        /// </summary>
        private void ClearServices()
        {

            Tizen.Log.Fatal(LogTag, " Clear Services ");

            base.ClearServices();
            lock (lockObj) responseSent.Clear();
            uriErrorComes.Clear();
            aliveMap.Clear();
        }

        /// <summary>
        /// Clears state at once but only lowers the flag; the scan thread is not joined. Always
        /// returns true.
        /// </summary>
        public override bool Stop()
        {

            Tizen.Log.Fatal(LogTag, " STOP Discovery ");

            ClearServices();
            Searching = false;

            return true;
        }
    }
}
