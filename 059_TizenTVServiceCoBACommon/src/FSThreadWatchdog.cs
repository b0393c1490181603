using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The watchdog of the runtime's threads: a call it watches is a CallObject naming the package that made it,
    /// which an exception dump reports. No file shows how it watches: it keeps no thread and Finish has nothing to
    /// stop.
    /// </summary>
    public sealed class FSThreadWatchdog
    {
        private static readonly FSThreadWatchdog instance = new FSThreadWatchdog();

        public class CallObject
        {
            public string name;
        }

        private FSThreadWatchdog()
        {
        }

        public static FSThreadWatchdog GetInstance()
        {
            return instance;
        }

        /// <summary>The file name of a source path (either separator).</summary>
        public static string GetFileName(string sourceFilePath)
        {
            if (string.IsNullOrEmpty(sourceFilePath))
            {
                return "";
            }
            return Path.GetFileName(sourceFilePath.Replace('\\', '/'));
        }

        public void Finish()
        {
        }
    }
}
