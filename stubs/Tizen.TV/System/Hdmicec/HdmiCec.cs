// Stand-in for the TV's HDMI-CEC library (Tizen.TV.System.Hdmicec.HdmiCec): no CEC device is attached here, so no
// receiver is connected (0), no second depth is available (0) and no source is active (0); signal subscriptions are kept.
using System.Collections.Generic;

namespace Tizen.TV.System.Hdmicec
{
    public static class HdmiCec
    {
        private static readonly Dictionary<int, cec_signal_handler_cb> signalHandlers = new Dictionary<int, cec_signal_handler_cb>();
        private static bool receiverOn;

        /// <summary>Opens the connection to the CEC service (0, success).</summary>
        public static int CecInitProxy() => 0;

        public static int CecCloseProxy() => 0;

        /// <summary>Keeps the handler for a CEC signal (a CecSignalType number); no device here raises one.</summary>
        public static int CecSubscribeSignal(int signal, cec_signal_handler_cb callback, global::System.IntPtr userData)
        {
            lock (signalHandlers) signalHandlers[signal] = callback;
            return 0;
        }

        public static int CecUnsubscribeSignal(int signal)
        {
            lock (signalHandlers) signalHandlers.Remove(signal);
            return 0;
        }

        /// <summary>Whether an audio receiver is on the CEC bus: none here (0).</summary>
        public static int CecIsReceiverAvailable() => 0;

        /// <summary>Asks the receiver to power on; kept (no receiver here).</summary>
        public static int CecSetReceiverOn()
        {
            receiverOn = true;
            return 0;
        }

        /// <summary>Whether a CEC device is the active source: none here (0).</summary>
        public static int CecHasActiveSource() => 0;

        public static int CecIsOnlyReceiverConnected(int hdmiPort) => 0;

        public static int CecCheckIsSecondDepthAvailable() => 0;
    }
}
