// Stand-in for the CoSS service app's IPC service (no file holds it): each call of a resolver carried out by CoSS.
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Stub;
using Tizen.TV.Service.ContentSharing.Common;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace CoSSService
{
    /// <summary>
    /// One per connected resolver. A call's reply carries its result, or the exception it threw (serialized under
    /// the exception key). A request's end, and the providers after a Refresh, are sent to the resolver's listeners.
    /// </summary>
    public sealed class CoSSService : ServiceBase
    {
        private readonly List<IPCListener> listeners = new List<IPCListener>();

        public CoSSService()
        {
            RegisterFunction();
        }

        protected override void RegisterFunction()
        {
            functionList.Add("GetContentSharingFrameworkInfo", p => Reply(b =>
            {
                var info = CoSS.GetContentSharingFrameworkInfo();
                b.AddItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, Serializer.Serialize(info.AllContentProviders));
                b.AddItem(Globals.MessageKey.COSS_RESERVED_VERSION, info.Version);
            }));
            functionList.Add("GetContentProviderInfo", p => Reply(b =>
                b.AddItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, Serializer.Serialize(CoSS.GetContentProviderInfo(Sender)))));
            // Service mode keeps the shared cache: CacheManager refuses any other mode or size.
            functionList.Add("SetUserConfigurationInfo", p => Reply(b =>
            {
                var info = Serializer.Deserialize<UserConfigurationInfo>(Item(p, Globals.RequestKey.COSS_RESERVED_DATA));
                Tizen.TV.Service.ContentSharing.Cache.CacheManager.GetInstance(true, info.CacheMode, info.CacheSize);
            }));
            functionList.Add(RequestType.Insert.ToString(), p => Execute<SqlInsert>(RequestType.Insert, p));
            functionList.Add(RequestType.Query.ToString(), p => Execute<SqlQuery>(RequestType.Query, p));
            functionList.Add(RequestType.Update.ToString(), p => Execute<SqlUpdate>(RequestType.Update, p));
            functionList.Add(RequestType.Delete.ToString(), p => Execute<SqlDelete>(RequestType.Delete, p));
            functionList.Add(RequestType.Refresh.ToString(), p => Execute<SqlRefresh>(RequestType.Refresh, p));
            functionList.Add(RequestType.CopyTo.ToString(), p => Execute<SqlCopyTo>(RequestType.CopyTo, p));
            functionList.Add("GetResponseInfo", p =>
            {
                var bundle = new Bundle();
                var request = Serializer.Deserialize<Request>(Item(p, Globals.RequestKey.COSS_RESERVED_REQUEST_ID));
                bundle.AddItem(Globals.RequestKey.COSS_RESERVED_DATA, Serializer.Serialize(CoSS.GetResponseInfo(request)));
                return bundle;
            });
            functionList.Add(RequestType.CancelRequest.ToString(), p =>
            {
                string list = p == null ? null : Item(p, Globals.RequestKey.COSS_RESERVED_REQUEST_ID);
                CoSS.Cancel(list == null ? null : Serializer.Deserialize<List<Request>>(list));
                return null;
            });
        }

        public override void OnConnected()
        {
            CoSS.FrameworkChanged += OnFrameworkChanged;
        }

        public override void OnTerminate()
        {
            CoSS.FrameworkChanged -= OnFrameworkChanged;
            lock (listeners)
            {
                listeners.Clear();
            }
        }

        public override void RegisterListener(IPCListener listener)
        {
            lock (listeners)
            {
                listeners.Add(listener);
            }
        }

        public override void UnregisterListener(IPCListener listener)
        {
            lock (listeners)
            {
                listeners.RemoveAll(l => l.ListenerId == listener.ListenerId);
            }
        }

        private Bundle Execute<T>(RequestType type, Bundle param)
        {
            return Reply(b =>
            {
                var sql = Serializer.Deserialize<T>(Item(param, Globals.RequestKey.COSS_RESERVED_DATA));
                var request = CoSS.Execute(type, sql, args => Send(new Dictionary<string, string>
                {
                    { Globals.MessageKey.COSS_RESERVED_MESSAGETYPE, "Request" },
                    { Globals.MessageKey.COSS_RESERVED_MESSAGE, Serializer.Serialize(args) },
                }));
                b.AddItem(Globals.RequestKey.COSS_RESERVED_REQUEST_ID, Serializer.Serialize(request));
            });
        }

        private void OnFrameworkChanged(ContentSharingFrameworkInfo info)
        {
            Send(new Dictionary<string, string>
            {
                { Globals.MessageKey.COSS_RESERVED_MESSAGETYPE, "ContentSharingFrameworkEvent" },
                { Globals.MessageKey.COSS_RESERVED_EVENTTYPE, "AllContentProviderInfo" },
                { Globals.MessageKey.COSS_RESERVED_MESSAGE, Serializer.Serialize(info.AllContentProviders) },
                { Globals.MessageKey.COSS_RESERVED_VERSION, info.Version },
            });
        }

        private void Send(Dictionary<string, string> items)
        {
            List<IPCListener> targets;
            lock (listeners)
            {
                targets = new List<IPCListener>(listeners);
            }
            foreach (var listener in targets)
            {
                using (var bundle = new Bundle())
                {
                    foreach (var item in items)
                    {
                        bundle.AddItem(item.Key, item.Value);
                    }
                    listener.Invoke(bundle);
                }
            }
        }

        private static Bundle Reply(Action<Bundle> fill)
        {
            var bundle = new Bundle();
            try
            {
                fill(bundle);
            }
            catch (Exception ex)
            {
                bundle = new Bundle();
                bundle.AddItem(Globals.MessageKey.COSS_RESERVED_EXCEPTION, Serializer.Serialize(ex));
            }
            return bundle;
        }

        private static string Item(Bundle bundle, string key)
        {
            string value = null;
            bundle?.TryGetItem(key, out value);
            return value;
        }
    }
}
