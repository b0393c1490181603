// Stand-in for the TV's HDMI-CEC library (Tizen.TV.System.Hdmicec.cec_signal_handler_cb): the handler of a CEC signal (its message, the user data).
namespace Tizen.TV.System.Hdmicec
{
    public delegate void cec_signal_handler_cb(global::System.IntPtr signal_message, global::System.IntPtr user_data);
}
