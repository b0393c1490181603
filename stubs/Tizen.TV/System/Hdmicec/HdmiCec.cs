// Stand-in for the TV's HDMI-CEC library (Tizen.TV.System.Hdmicec.HdmiCec): no CEC device is attached here, so no
// receiver is connected (0) and no second depth is available (0).
namespace Tizen.TV.System.Hdmicec
{
    public static class HdmiCec
    {
        public static int CecIsOnlyReceiverConnected(int hdmiPort) => 0;

        public static int CecCheckIsSecondDepthAvailable() => 0;

        private static readonly global::System.Collections.Generic.Dictionary<int, cec_signal_handler_cb> subscribers =
            new global::System.Collections.Generic.Dictionary<int, cec_signal_handler_cb>();

        /// <summary>Opens the CEC proxy (nothing to open here).</summary>
        public static void CecInitProxy() { }

        public static void CecCloseProxy() { }

        /// <summary>Keeps the callback of a signal; no CEC device signals here.</summary>
        public static void CecSubscribeSignal(int signal, cec_signal_handler_cb callback, global::System.IntPtr userData)
        {
            lock (subscribers)
            {
                subscribers[signal] = callback;
            }
        }

        public static void CecUnsubscribeSignal(int signal)
        {
            lock (subscribers)
            {
                subscribers.Remove(signal);
            }
        }
    }
}
