using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// A service marks itself ready with a file: waits up to timeoutMs (0: looks once) for the file to be there.
    /// </summary>
    public static class ServiceReadyChecker
    {
        public static bool WaitServiceReady(string readyFile, int timeoutMs = 0)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!File.Exists(readyFile))
            {
                if (watch.ElapsedMilliseconds >= timeoutMs)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
