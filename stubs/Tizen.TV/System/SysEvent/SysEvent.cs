// Stand-in for the TV's system event bus helper (Tizen.TV.System.SysEvent.SysEvent): the bus of this headless TV is
// in-process and always ready (1, the ready answer its callers check).
namespace Tizen.TV.System.SysEvent
{
    public static class SysEvent
    {
        public enum BusType
        {
            System,
            Session
        }

        /// <summary>The ready answer of WaitDbusReady.</summary>
        public enum ErrorType
        {
            SUCCESS = 1
        }

        public static int WaitDbusReady(BusType busType, int timeoutMs) => 1;

        public static int WaitDbusReady(BusType busType) => 1;
    }
}
