// Stand-in for the OS app control (Tizen.Applications.AppControl): a request to an app; its native handle holds the app id.
// A launch request for an app running in another process of this machine goes to it through its local socket
// (LocalPorts, port "appcontrol" of its app id), and from there to its main loop as an app-control request.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Tizen.Applications.Exceptions;

namespace Tizen.Applications
{
    public class AppControl
    {
        private string applicationId;

        public AppControl()
        {
            SafeAppControlHandle = new SafeAppControlHandle();
            SafeAppControlHandle.Control = this;
            ExtraData = new ExtraDataCollection();
        }

        /// <summary>
        /// The app the request is for. The native handle keeps a copy, which the device libraries' stand-ins read.
        /// </summary>
        public string ApplicationId
        {
            get => applicationId;
            set
            {
                applicationId = value;
                SafeAppControlHandle.SetText(value);
            }
        }

        public SafeAppControlHandle SafeAppControlHandle { get; }

        public string Operation { get; set; } = AppControlOperations.Default;

        public string Uri { get; set; }

        public string Mime { get; set; }

        public string Category { get; set; }

        /// <summary>The request's extra data, both ways: the sender's and the receiver's.</summary>
        public ExtraDataCollection ExtraData { get; protected set; }

        public static void SendLaunchRequest(AppControl launchRequest)
        {
            SendLaunchRequest(launchRequest, null);
        }

        /// <summary>
        /// Launches the app the request names: the running app (this one, or one running in another process here) gets
        /// it as another app-control request (on its main loop); an app of this machine's packages is launched (logged;
        /// ApplicationManager counts it running and raises ApplicationLaunched). An app that isn't here throws
        /// AppNotFoundException. Nothing here replies.
        /// </summary>
        public static void SendLaunchRequest(AppControl launchRequest, AppControlReplyCallback replyAfterLaunching)
        {
            if (launchRequest == null)
            {
                throw new ArgumentNullException(nameof(launchRequest));
            }
            if (Launch(launchRequest) == AppControlResult.AppNotFound)
            {
                throw new AppNotFoundException("app not found: " + launchRequest.ApplicationId);
            }
        }

        public static Task<AppControlResult> SendLaunchRequestAsync(AppControl launchRequest)
        {
            return SendLaunchRequestAsync(launchRequest, null);
        }

        public static Task<AppControlResult> SendLaunchRequestAsync(AppControl launchRequest, AppControlReplyCallback replyAfterLaunching)
        {
            if (launchRequest == null)
            {
                throw new ArgumentNullException(nameof(launchRequest));
            }
            return Task.FromResult(Launch(launchRequest));
        }

        private static AppControlResult Launch(AppControl request)
        {
            string appId = request.ApplicationId;
            var self = Application.Current as CoreApplication;
            Log.Info("AppFW", $"launch request: app {appId}, operation {request.Operation}, extra data {request.ExtraData}");
            if (self != null && appId != null && appId == self.ApplicationInfo.ApplicationId)
            {
                var copy = request.Copy();
                MainLoop.Post(() => self.Deliver(copy, appId));
                return AppControlResult.None;
            }
            using (NetworkStream running = appId == null ? null : LocalPorts.Connect(Port, appId, false))
            {
                if (running != null)
                {
                    LocalPorts.Write(running, 0, request.Encode(ApplicationManager.CurrentId ?? PackageStore.CurrentAppId));
                }
                else if (PackageStore.PackageOfApp(appId) == null)
                {
                    Log.Warn("AppFW", "app not found: " + appId);
                    return AppControlResult.AppNotFound;
                }
            }
            ApplicationManager.Launched(appId);
            return AppControlResult.None;
        }

        internal const string Port = "appcontrol";

        // The caller, then the request's operation, uri, mime and category, then its extra data: a line each, the
        // last two as bundles (Bundle.Encode).
        private byte[] Encode(string callerId)
        {
            var head = new Bundle();
            var extra = new Bundle();
            foreach (var (key, value) in new[] { ("operation", Operation), ("uri", Uri), ("mime", Mime), ("category", Category) })
            {
                if (value != null)
                {
                    head.AddItem(key, value);
                }
            }
            foreach (string key in ExtraData.GetKeys())
            {
                if (ExtraData.Get(key) is string text)
                {
                    extra.AddItem(key, text);
                }
                else
                {
                    extra.AddItem(key, (IEnumerable<string>)ExtraData.Get(key));
                }
            }
            return Encoding.UTF8.GetBytes(callerId + "\n" + head.Encode() + "\n" + extra.Encode());
        }

        /// <summary>The running app takes launch requests from other processes on its socket (null without one):
        /// each goes to its main loop, as its caller's app-control request.</summary>
        internal static Socket Listen(CoreApplication app)
        {
            string appId = app.ApplicationInfo.ApplicationId;
            return LocalPorts.Listen(Port, appId, stream =>
            {
                if (!LocalPorts.Read(stream, out _, out byte[] data))
                {
                    return;
                }
                string[] lines = Encoding.UTF8.GetString(data).Split('\n');
                Bundle head = Bundle.Decode(lines[1]);
                Bundle extra = Bundle.Decode(lines[2]);
                var control = new AppControl { ApplicationId = appId };
                control.Operation = head.TryGetItem("operation", out string operation) ? operation : control.Operation;
                control.Uri = head.TryGetItem("uri", out string uri) ? uri : null;
                control.Mime = head.TryGetItem("mime", out string mime) ? mime : null;
                control.Category = head.TryGetItem("category", out string category) ? category : null;
                foreach (string key in extra.Keys)
                {
                    object value = extra.GetItem(key);
                    control.ExtraData.Set(key, value is string text ? text : new List<string>((string[])value));
                }
                MainLoop.Post(() => app.Deliver(control, lines[0]));
            });
        }

        /// <summary>A copy of the request with its own extra data.</summary>
        internal AppControl Copy()
        {
            var copy = new AppControl { ApplicationId = ApplicationId, Operation = Operation, Uri = Uri, Mime = Mime, Category = Category };
            foreach (string key in ExtraData.GetKeys())
            {
                copy.ExtraData.Set(key, ExtraData.Get(key));
            }
            return copy;
        }

        /// <summary>The extra data of an app control: keys with a text or a list of texts.</summary>
        public class ExtraDataCollection
        {
            private readonly Dictionary<string, object> items = new Dictionary<string, object>();
            private readonly List<string> order = new List<string>();

            internal void Set(string key, object value)
            {
                if (!items.ContainsKey(key))
                {
                    order.Add(key);
                }
                items[key] = value;
            }

            public void Add(string key, string value)
            {
                if (key == null || value == null)
                {
                    throw new ArgumentNullException(key == null ? nameof(key) : nameof(value));
                }
                if (items.ContainsKey(key))
                {
                    throw new ArgumentException("the key is already in the extra data: " + key);
                }
                Set(key, value);
            }

            public void Add(string key, IEnumerable<string> value)
            {
                if (key == null || value == null)
                {
                    throw new ArgumentNullException(key == null ? nameof(key) : nameof(value));
                }
                if (items.ContainsKey(key))
                {
                    throw new ArgumentException("the key is already in the extra data: " + key);
                }
                Set(key, new List<string>(value));
            }

            /// <summary>The value of a key: a string or a list of strings; throws KeyNotFoundException for a key not here.</summary>
            public object Get(string key)
            {
                if (key == null || !items.TryGetValue(key, out object value))
                {
                    throw new KeyNotFoundException("no extra data: " + key);
                }
                return value;
            }

            public T Get<T>(string key) where T : class
            {
                return Get(key) as T;
            }

            public bool TryGet(string key, out string value)
            {
                value = key != null && items.TryGetValue(key, out object item) ? item as string : null;
                return value != null;
            }

            public bool TryGet(string key, out IEnumerable<string> value)
            {
                value = key != null && items.TryGetValue(key, out object item) ? item as IEnumerable<string> : null;
                return value != null && !(value is string);
            }

            public IEnumerable<string> GetKeys()
            {
                return new List<string>(order);
            }

            public bool ContainsKey(string key)
            {
                return key != null && items.ContainsKey(key);
            }

            /// <summary>True when the key holds a list of texts; false for a key not here (Get then throws).</summary>
            public bool IsCollection(string key)
            {
                return key != null && items.TryGetValue(key, out object value) && !(value is string);
            }

            public int Count()
            {
                return items.Count;
            }

            public bool Remove(string key)
            {
                if (key == null || !items.Remove(key))
                {
                    throw new KeyNotFoundException("no extra data: " + key);
                }
                order.Remove(key);
                return true;
            }

            public override string ToString()
            {
                var parts = new List<string>();
                foreach (string key in order)
                {
                    parts.Add(key + "=" + (items[key] is string s ? s : string.Join(",", (IEnumerable<string>)items[key])));
                }
                return "{" + string.Join(" ", parts) + "}";
            }
        }
    }
}
