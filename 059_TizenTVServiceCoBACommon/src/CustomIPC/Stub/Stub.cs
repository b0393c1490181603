/*
 * Hosts an RPC port server that creates one ServiceBase instance per connected client and routes
 * that client's requests to it. Listen waits for system readiness and then starts the base
 * listener once; OnConnectedEvent builds a service of the type given to Listen and tags it with
 * the instance name, and OnReceivedEvent finds that service by instance and dispatches the parcel
 * by method ID. The disconnect and terminate events call OnTerminate and drop services. The
 * service list is shared by all these handlers and is set to null on Dispose, which each handler
 * checks so events arriving afterwards are ignored.
 */
namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Stub
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Threading;
    using Tizen.Applications.RPCPort;
    using Tizen.TV.System.SysEvent;

    /// <summary>
    /// Stub Class
    /// </summary>
    public sealed class Stub : StubBase, IStub
    {
        private bool disposed = false;

        /// <summary>
        /// Set by Listen and used by OnConnectedEvent with Activator.CreateInstance, so Listen must
        /// run before clients connect and the type needs a public parameterless constructor.
        /// </summary>
        private Type serviceType;

        private List<ServiceBase> serviceList = new List<ServiceBase>();

        private object autolock = new object();

        /// <summary>
        /// True once the base listener has started; guards against starting it twice and is reset
        /// by OnTerminatedEvent so Listen can start it again.
        /// </summary>
        private bool listen = false;

        /// <summary>
        /// Library Creator
        /// </summary>
        /// <param name="portName">Name of Port Server</param>
        public Stub(string portName) : base(portName)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("Create Stub, portName: %s1", portName);
        }

        ~Stub()
        {
            FSLogger.DebugC("");
            Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            FSLogger.DebugC("");
            if (disposed)
            {
                return;
            }
            // Each service gets OnTerminate before Dispose; nulling the list afterwards makes the
            // event handlers return early.
            if (disposing)
            {
                serviceType = null;
                foreach (ServiceBase service in serviceList)
                {
                    service.OnTerminate();
                    service.Dispose();
                }
                serviceList.Clear();
                serviceList = null;
                base.Dispose();
            }
            disposed = true;
        }

        /// <summary>
        /// Listen service
        /// </summary>
        /// <param name="type">Child type of ServiceBase class</param>
        public void Listen(Type type)
        {
            FSLogger.DebugC("");

            // Check if listen is called multiple times
            lock (autolock)
            {
                // This early check returns without waiting when already listening; the flag is
                // checked again under the lock before base.Listen, since another call may finish
                // in between.
                if (listen)
                {
                    return;
                }
            }

            // Argument check
            try
            {
                if (!typeof(ServiceBase).IsAssignableFrom(type))
                {
                    FSLogger.ErrorC("Not Vaild type");
                    throw new ArgumentException("Invalid type");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            // Polls every 100 milliseconds with no upper limit until the ready file exists, so
            // Listen blocks its caller until then.
            while (true)
            {
                if (File.Exists("/run/.amd_ready"))
                    break;
                Thread.Sleep(100);
                FSLogger.DebugC("Waiting for amd_ready...");
            }

            try
            {
                serviceType = type;
                // WaitDbusReady
                int retry = 3;
                // Makes up to three attempts; a return of 1 counts as ready, and after the last
                // failed attempt only a log is written and Listen returns without listening.
                while (retry > 0)
                {
                    int ret = SysEvent.WaitDbusReady(SysEvent.BusType.Session, 10000);
                    FSLogger.DebugC("ret: %d1, retry: %d2", ret, retry);
                    if (ret == 1)
                    {
                        lock (autolock)
                        {
                            if (listen)
                            {
                                return;
                            }
                            // Listen
                            base.Listen();
                            listen = true;
                        }
                        break;
                    }
                    else
                    {
                        if (retry == 1)
                        {
                            Exception e = new Exception("Dbus is not ready!!");
                            FSLogger.Exception(e);
                        }
                    }
                    retry--;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Listen check
        /// </summary>
        /// <returns>Is listening?</returns>
        public bool IsListening()
        {
            lock (autolock)
            {
                return listen;
            }
        }

        /// <summary>
        /// OnReceived event
        /// </summary>
        /// <param name="sender">Sender name</param>
        /// <param name="instance">Instance name</param>
        /// <param name="port">Receiver port</param>
        /// <returns>Result</returns>
        protected override bool OnReceivedEvent(string sender, string instance, Port port)
        {
            if (serviceList == null)
            {
                return false;
            }
            ServiceBase service = null;
            try
            {
                // The first service whose Instance equals the request's instance handles it; with
                // no match the request returns false.
                foreach (ServiceBase sb in serviceList)
                {
                    if (sb.Instance.Equals(instance))
                    {
                        service = sb;
                        break;
                    }
                }
                if (service == null)
                {
                    FSLogger.ErrorC("No service");
                    return false;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }
            Parcel parcel;
            try
            {
                parcel = new Parcel(port);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }
            // Declared before the try so the finally block can see which method was read and leave
            // the parcel open in the threaded case.
            var methodID = default(MethodId);
            try
            {
                methodID = (MethodId)parcel.ReadInt();
                FSLogger.DebugC("methodID: %s1", methodID.ToString());
                switch (methodID)
                {
                    // For Listener
                    case MethodId.RegisterListener:
                        {
                            // A new listener is built on the client's callback port for each
                            // request, so the object passed to UnregisterListener is never the
                            // reference that was registered; a service can match the two only by
                            // their fields, such as ListenerId.
                            var listener = new IPCListener(GetPort(Port.Type.Callback, instance), new WeakReference(service));
                            // Overwrites the constructor's once flag and IDs with the values the
                            // client sent.
                            ParcelUtil.ParseParcel(parcel, listener);
                            service.RegisterListener(listener);
                        }
                        break;
                    case MethodId.UnregisterListener:
                        {
                            var listener = new IPCListener(GetPort(Port.Type.Callback, instance), new WeakReference(service));
                            ParcelUtil.ParseParcel(parcel, listener);
                            service.UnregisterListener(listener);
                        }
                        break;
                    case MethodId.SendSync:
                        {
                            ParcelUtil.ParseParcel(parcel, out var functionID, out var functionParam);
                            service.GetFunction(functionID, out var function);
                            FSLogger.DebugC("functionID : %s1", functionID);
                            // An unknown function ID leaves function null, so resultParam is null
                            // and the reply carries the no_param marker that the client's
                            // ParseParcel turns back into null.
                            var resultParam = function?.Invoke(functionParam);

                            using (var resultParcel = new Parcel())
                            {
                                // The reply goes back on the same port with the Return method ID,
                                // echoing the request's function ID.
                                ParcelUtil.MakeParcel(
                                    resultParcel,
                                    (int)MethodId.Return,
                                    functionID,
                                    resultParam);
                                FSLogger.DebugC("Send Return");
                                resultParcel.Send(port);
                            }
                        }
                        break;
                    // For subscribe
                    case MethodId.SendAsync:
                        {
                            // Runs the function on this thread and sends no reply; its result is
                            // dropped.
                            ParcelUtil.ParseParcel(parcel, out var functionID, out var functionParam);
                            FSLogger.DebugC("functionID : %s1", functionID);
                            service.GetFunction(functionID, out var function);
                            function?.Invoke(functionParam);
                        }
                        break;
                    // For subscribe without response
                    case MethodId.SendAsyncByThread:
                        // The parcel is parsed inside the task, after this method has already
                        // returned true, so the task owns the parcel and disposes it itself; for
                        // that reason the finally block skips disposal for this method ID.
                        FSParallelThread.Task(o =>
                        {
                            ParcelUtil.ParseParcel(parcel, out var functionID, out var functionParam);
                            FSLogger.DebugC("SendThreadHandle functionID : %s1", functionID);
                            service.GetFunction(functionID, out var function);
                            function?.Invoke(functionParam);
                            parcel.Dispose();
                            return null;
                        }, null, false, 5000);
                        break;
                    default:
                        // Unknown method IDs are refused; the finally block still disposes the
                        // parcel.
                        return false;
                }
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }
            finally
            {
                if (methodID != MethodId.SendAsyncByThread)
                    parcel.Dispose();
            }
        }

        /// <summary>
        /// OnConnected event
        /// </summary>
        /// <param name="sender">Sender name</param>
        /// <param name="instance">Instance name</param>
        protected override void OnConnectedEvent(string sender, string instance)
        {
            if (serviceList == null)
            {
                return;
            }
            // A new service instance per connection, each with its own function table.
            ServiceBase serviceBase = Activator.CreateInstance(serviceType) as ServiceBase;
            if (serviceBase == null)
            {
                FSLogger.Exception(new Exception("Fail to create serviceType " + serviceType.ToString()));
                return;
            }
            serviceBase.Sender = sender;
            serviceBase.Instance = instance;
            FSLogger.ErrorC("OnConnectedEvent sender: %s1 instance: %s2", sender, instance);
            serviceList.Add(serviceBase);
            // OnConnected runs after Sender and Instance are set, so it can read them.
            serviceBase.OnConnected();
        }

        /// <summary>
        /// OnDisconnected event
        /// </summary>
        /// <param name="sender">Sender name</param>
        /// <param name="instance">Instance name</param>
        protected override void OnDisconnectedEvent(string sender, string instance)
        {
            FSLogger.ErrorC("");
            if (serviceList == null)
            {
                return;
            }
            foreach (ServiceBase service in serviceList)
            {
                // Only the first service with this instance is terminated and removed; breaking
                // right after Remove is required because continuing a foreach over a modified List
                // throws.
                if (service.Instance.Equals(instance))
                {
                    service.OnTerminate();
                    serviceList.Remove(service);
                    break;
                }
            }
        }

        /// <summary>
        /// OnTerminated event
        /// </summary>
        protected override void OnTerminatedEvent()
        {
            FSLogger.ErrorC("");
            if (serviceList == null)
            {
                return;
            }
            // Unlike Dispose, services get OnTerminate but not Dispose, and the list is cleared
            // rather than nulled; listen is then reset so a later Listen call starts the base
            // listener again.
            foreach (ServiceBase service in serviceList)
            {
                service.OnTerminate();
            }
            serviceList.Clear();
            lock (autolock)
            {
                listen = false;
            }
        }

        /// <summary>
        /// get service list
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ServiceBase> GetServices()
        {
            // Returns the live list rather than a copy, so it reflects later connects and
            // disconnects and is null after Dispose.
            return serviceList;
        }
    }
}
