// Stand-in for the CoSS service app (no file holds it): starts and stops its IPC service in this process.
using System.IO;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Stub;
using Tizen.TV.Service.ContentSharing;
using Tizen.TV.Service.ContentSharing.Common;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace CoSSService
{
    /// <summary>
    /// Start runs CoSS in Service mode, listens on the CoSS port (059's Stub waits for the OS's /run/.amd_ready) and
    /// writes the flag file that tells resolvers the service runs; Stop ends both.
    /// </summary>
    public static class CoSSServiceHost
    {
        private static Stub stub;

        public static void Start()
        {
            CoSS.Initialize(RuntimeMode.Service);
            stub = new Stub(Globals.IPC_PORT);
            stub.Listen(typeof(CoSSService));
            Directory.CreateDirectory(Path.GetDirectoryName(ContentResolverFactory.COSS_SERVICE_MODE_RUNNING_FLAG));
            File.WriteAllText(ContentResolverFactory.COSS_SERVICE_MODE_RUNNING_FLAG, "");
        }

        public static void Stop()
        {
            File.Delete(ContentResolverFactory.COSS_SERVICE_MODE_RUNNING_FLAG);
            stub?.Dispose();
            stub = null;
        }
    }
}
