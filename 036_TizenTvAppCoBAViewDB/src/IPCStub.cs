/*
 * Starts the IPC listener that routes incoming messages to IPCService. Initialize does nothing
 * while the shared stub is already listening. Otherwise it creates the stub on the DGB_STUB port
 * once and starts listening on a parallel task, logging any failure. The stub is static, so all
 * instances share it, and the finalizer disposes it.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Stub;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    public class IPCStub : Singleton<IPCStub>
    {
        private string port = "DGB_STUB";
        internal static Stub stub = null;

        public void Initialize()
        {
            if (stub != null && stub.IsListening())
            {
                return;
            }

            FSParallelThread.Task((o) =>
            {
                FSLogger.DebugC("%s1", "");
                try
                {
                    // A stub that exists but is not listening is reused rather than recreated.
                    if (stub == null)
                    {
                        stub = new Stub(port);
                    }
                    stub.Listen(typeof(IPCService));
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception: %s1", e.Message);
                }
                return null;
            }, null, false, 5000);
        }

        ~IPCStub() 
        {
            stub?.Dispose();
            stub = null;
        }
    }
}
