/*
 * Holds the process-wide IPC endpoint and passes incoming calls out to listeners. Initialize
 * starts a Stub on a fixed port that serves IPC_Service, whose handlers call Received. Received
 * then delivers each call to every listener still alive; listeners are held only through weak
 * references guarded by one lock.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Stub;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    internal static class Ext
    {
        /// <summary>
        /// Returns the target, or null once it has been collected.
        /// </summary>
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            reference.TryGetTarget(out var result);
            return result;
        }
    }

    public class IPC_Stub : Singleton<IPC_Stub>
    {
        /// <summary>
        /// Because this field is static, every IPC_Stub shares one endpoint, and the finalizer
        /// disposes it.
        /// </summary>
        internal static Stub stub;

        private readonly string port = "DGP_STUB";

        /// <summary>
        /// Weak references let a receiver be collected even if it never unregisters. Dead entries
        /// stay in the list and are skipped by Received.
        /// </summary>
        private List<WeakReference<IReceived>> listeners = new List<WeakReference<IReceived>>();

        private object listenerLock = new object();

        /// <summary>
        /// Initialize and start listening for port
        /// </summary>
        public void Initialize()
        {
            // Returns early only when already listening. An existing stub that is not listening is
            // reused and told to listen again.
            if (stub != null && stub.IsListening())
            {
                return;
            }

            FSParallelThread.Task(delegate
            {
                FSLogger.DebugC();

                try
                {
                    if (stub == null)
                    {
                        stub = new Stub(port);
                    }

                    stub.Listen(typeof(IPC_Service));
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
                return null;
            }, null, false, 5000);
        }

        public void RegisterListener(IReceived listener)
        {
            FSLogger.DebugC(listener.GetType().Name);
            lock (listenerLock)
            {
                listeners.Add(new WeakReference<IReceived>(listener));
            }
        }

        public void UnregisterListener(IReceived listener)
        {
            FSLogger.DebugC(listener.GetType().Name);
            lock (listenerLock)
            {
                // Matches by reference, so a listener registered twice loses both entries.
                listeners.RemoveAll((WeakReference<IReceived> item) => item.Get() == listener);
            }
        }

        internal void Received(string process, string funcName, Bundle data)
        {
            FSLogger.DebugC(process);

            // Live targets are copied under the lock and called after it is released, so a
            // listener may register or unregister from inside Received.
            List<IReceived> list = new List<IReceived>();
            lock (listenerLock)
            {
                foreach (var item in listeners)
                {
                    item.TryGetTarget(out var resultItem);
                    if (resultItem != null)
                    {
                        list.Add(resultItem);
                    }
                }
            }
            foreach (var receiver in list)
            {
                receiver.Received(process, funcName, data);
            }
        }

        ~IPC_Stub()
        {
            FSLogger.DebugC("IPC_Stub finalize.. ");
            stub?.Dispose();
            stub = null;
        }
    }
}
