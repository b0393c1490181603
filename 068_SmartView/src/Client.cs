using System;
using System.Collections.Generic;
using System.Text.Json;
using Tizen;

namespace SmartView
{

    /// <summary>
    /// A class for channel client. It holds information about connected client.
    /// </summary>

    public class Client
    {

        static private PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";
        private const string ID_KEY = "id";
        private const string IS_HOST_KEY = "isHost";
        private const string CONNECT_TIME_KEY = "connectTime";
        private const string ATTRIBUTES_KEY = "attributes";

        /// <summary>
        /// The Channel Object
        /// </summary>

        public Channel Channel { get; }
        /// <summary>
        /// Client ID is the client identifier.
        /// </summary>

        public string Id { get; }
        /// <summary>
        /// Check whether the client is a host.
        /// </summary>
        public bool Host { get; }
        /// <summary>
        /// Connected time. Milliseconds since Epoch.
        /// </summary>

        public long ConnectTime { get; }
        /// <summary>
        /// Client attributes.
        /// </summary>
        public Dictionary<string, string> Attributes { get; }

        /// <summary>
        /// Builds a client from a decoded message map. The keys "id", "isHost", "connectTime" and
        /// "attributes" must all be present, or the indexer throws KeyNotFoundException.
        /// </summary>
        public static Client Create(Channel channel, Dictionary<string, object> data)
        {
            string id = data[ID_KEY].ToString();
            Log.Info(LogTag, "IS_HOST_KEY  " + data[IS_HOST_KEY].ToString());
            bool isHost = false;
            // Only the exact strings "True" or "true" mark a host. Anything else, including "TRUE"
            // or "1", leaves isHost false.
            if (data[IS_HOST_KEY].ToString()=="True" ||  data[IS_HOST_KEY].ToString()=="true") {
               Log.Info(LogTag, string.Format(" IS_HOST_KEY:: {0}", bool.Parse(data[IS_HOST_KEY].ToString())));
               isHost = true;
            }
            Log.Info(LogTag, "CONNECT_TIME_KEY  " + data[CONNECT_TIME_KEY].ToString());

            // The connect time must be a decimal integer string that fits in a long. For example
            // "1500000000000" parses, but "1.5e12" throws FormatException.
            long connectedTime = long.Parse(data[CONNECT_TIME_KEY].ToString());

            // The attributes value must be JSON text of a flat object with string values, such as
            // {"name":"tv"}. A literal null gives a null dictionary.
            Dictionary<string, string> attributes = JsonSerializer.Deserialize<Dictionary<string, string>>(data[ATTRIBUTES_KEY].ToString());
            return new Client(channel, id, isHost, connectedTime, attributes);
        }

        private Client(Channel channel, string id, bool host, long time, Dictionary<string, string> attributes)
        {
            try 
            {
                // The privilege check runs before any field is set, so a denied caller never gets
                // a Client instance.
                privTest.PrivilegeChecker();
                this.Channel = channel;
                this.Id = id;
                this.Host = host;
                this.ConnectTime = time;
                this.Attributes = attributes;
            }
            catch (MethodAccessException e)
            {
                Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw e;
            }
        }

        /// <summary>
        /// To string.
        /// Return Client details as a string.
        /// </summary>
        public override string ToString()
        {
            return "Client id: " + Id + "\nis host: " + Host.ToString() + "\nConnect time: " + ConnectTime.ToString();
        }
    }
}
