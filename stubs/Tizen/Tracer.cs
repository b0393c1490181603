// Stand-in for the OS tracer (Tizen.Tracer): trace marks, written to standard error.
namespace Tizen
{
    public static class Tracer
    {
        public enum TraceLogic
        {
            None,
            EDENVIEW,
        }

        public static void TraceValue(TraceLogic logic, string value)
        {
            Log.Debug("TRACE", $"{logic}: {value}");
        }
    }
}
