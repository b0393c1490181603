// Stand-in for the TV's PISA IPC client (Tizen.TV.Service.Pisa.IPC): no PISA service runs on this machine, so a
// connection never opens (no OPENED event, IsConnected false) and a bundle sent reaches no one; callbacks are kept.
using System.Collections.Generic;

namespace Tizen.TV.Service.Pisa.IPC
{
    public delegate void PisaIPCProxyUserCallback(string response, object data);

    public delegate void PisaIPCProxyBundleCallback(PisaIPCBundle bundle, object data);

    public class PisaIPCProxy
    {
        private readonly Dictionary<PisaIPCProxyCallbackTypes, PisaIPCProxyUserCallback> userCallbacks =
            new Dictionary<PisaIPCProxyCallbackTypes, PisaIPCProxyUserCallback>();
        private PisaIPCProxyBundleCallback bundleCallback;

        public void RegisterUserCallback(PisaIPCProxyCallbackTypes type, PisaIPCProxyUserCallback callback, object data)
        {
            userCallbacks[type] = callback;
        }

        public void UnregisterUserCallback(PisaIPCProxyCallbackTypes type)
        {
            userCallbacks.Remove(type);
        }

        public void RegisterBundleCallback(PisaIPCProxyBundleCallback callback, object data)
        {
            bundleCallback = callback;
        }

        public void UnregisterBundleCallback()
        {
            bundleCallback = null;
        }

        public void SetConnect(int port, string callerName)
        {
            Tizen.Log.Info("PISA", "connect to port " + port + " as " + callerName + ": no PISA service here");
        }

        public void SetDisconnect()
        {
        }

        public bool IsConnected()
        {
            return false;
        }

        public void SendBundle(PisaIPCBundle bundle)
        {
            Tizen.Log.Info("PISA", "bundle sent while not connected");
        }
    }
}
