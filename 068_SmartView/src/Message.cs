using System;
using Tizen;

namespace SmartView
{

    /// <summary>
    /// Message class to send query to the client. 
    /// This class containing sent request details. 
    /// </summary>

    public class Message
    {

        /// <summary>
        /// Every Message constructor call runs the shared privilege check.
        /// </summary>
        static private PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";

        /// <summary>
        /// Match the name of broadcast.
        /// </summary>
        public const string TARGET_BROADCAST = "broadcast";
        /// <summary>
        /// Broadcast to all clients.
        /// </summary>
        public const string TARGET_ALL = "all";
        /// <summary>
        /// Host client.
        /// </summary>
        public const string TARGET_HOST = "host";
        /// <summary>
        /// method to get the details
        /// </summary>
        public const string MEHOD_APPLICATION_GET = "ms.application.get";
        /// <summary>
        /// method to start the application
        /// </summary>
        public const string MEHOD_APPLICATION_START = "ms.application.start";
        /// <summary>
        /// method to stop the application
        /// </summary>
        public const string MEHOD_APPLICATION_STOP = "ms.application.stop";
        /// <summary>
        /// method to install the application
        /// </summary>
        public const string MEHOD_APPLICATION_Install = "ms.application.install";
        /// <summary>
        /// name of the method to get the details
        /// </summary>
        public const string MEHOD_WEB_APPLICATION_GET = "ms.webapplication.get";
        /// <summary>
        /// name of the method to start the web application
        /// </summary>
        public const string MEHOD_WEB_APPLICATION_START = "ms.webapplication.start";
        /// <summary>
        /// name of the method to stop the web application
        /// </summary>
        public const string MEHOD_WEB_APPLICATION_STOP = "ms.webapplication.stop";
        /// <summary>
        /// method to emit the channel details
        /// </summary>
        public const string METHOD_Emit = "ms.channel.emit";
        /// <summary>
        /// id
        /// </summary>
        public const string PROPERTY_meSSAGE_ID = "id";
        /// <summary>
        /// method information 
        /// </summary>
        public const string PROPERTY_METHOD = "method";
        /// <summary>
        /// params
        /// </summary>
        public const string PROPERTY_PARAMS = "params";
        /// <summary>
        /// event
        /// </summary>
        public const string PROPERTY_EVENT = "event";
        /// <summary>
        /// data
        /// </summary>
        public const string PROPERTY_DATA = "data";
        /// <summary>
        /// message information
        /// </summary>
        public const string PROPERTY_TO = "to";
        /// <summary>
        /// message value
        /// </summary>
        public const string PROPERTY_meSSAGE = "message";
        /// <summary>
        /// id
        /// </summary>
        public const string PROPERTY_ID = "id";
        /// <summary>
        /// client value
        /// </summary>
        public const string PROPERTY_CLIENTS = "clients";
        /// <summary>
        /// from information
        /// </summary>
        public const string PROPERTY_FROM = "from";
        /// <summary>
        /// operating system
        /// </summary>
        public const string PROPERTY_OS = "os";
        /// <summary>
        /// library
        /// </summary>
        public const string PROPERTY_LIBRARY = "library";
        /// <summary>
        /// version number
        /// </summary>
        public const string PROPERTY_VERSION = "version";
        /// <summary>
        /// model number
        /// </summary>
        public const string PROPERTY_MOD_NUMBER = "modelNumber";
        /// <summary>
        /// url
        /// </summary>
        public const string PROPERTY_URL = "url";
        /// <summary>
        /// "args" and "appName" are private keys, not exposed to callers.
        /// </summary>
        private const string PROPERTY_ARGS = "args";
        /// <summary>
        /// result
        /// </summary>
        public const string PROPERTY_RESULT = "result";
        /// <summary>
        /// error
        /// </summary>
        public const string PROPERTY_ERROR = "error";
        private const string PROPERTY_APP_NAme = "appName";
        private Channel channel;
        /// <summary>
        /// The payload array is stored as passed, with no copy made here, so later changes by the
        /// caller are visible through this message.
        /// </summary>
        private byte[] payload;
        /// <summary>
        /// Name of the event to received. 
        /// </summary>
        public string EventName { get; }
        /// <summary>
        /// Data for event.
        /// </summary>
        public object Data { get; }
        /// <summary>
        /// Client object of requester.
        /// </summary>
        public Client From { get; }

        /// <summary>
        /// To Create a Message class Object. 
        /// </summary>
        /// <param name="channel">Channel object. </param>
        /// <param name="eventName">Event name. </param>
        /// <param name="data">message data object. </param>
        /// <param name="from">From the client in message. </param>
        /// <param name="payload"> byte array of payload. </param>
        public Message(Channel channel, string eventName, object data, Client from, byte[] payload)
        {
            try 
            {
                // The privilege check runs before any field is assigned. Null arguments are
                // accepted without checks.
                privTest.PrivilegeChecker();
                this.channel = channel;
                this.EventName = eventName;
                this.Data = data;
                this.From = from;
                this.payload = payload;
            }
            catch (MethodAccessException e)
            {
                // The failure is logged at fatal level, then rethrown to the caller.
                Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw e;
            }
            
        }
    }
}
