internal static partial class Interop
{
    /// <summary>
    /// The PVR service's log: every line at the fatal level, as its callers write them.
    /// </summary>
    internal static class Logger
    {
        private const string LogTag = "PvrService";

        internal static void Fatal(string message)
        {
            Tizen.Log.Fatal(LogTag, message);
        }
    }
}
