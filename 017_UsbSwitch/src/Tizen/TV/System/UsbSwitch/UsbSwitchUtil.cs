/*
 * Holds one public static, writable string field, LogTag, with a fixed initial value.
 */
using static Interop;
using TvSystem = Tizen.TV.System;
using Security = Tizen.TV.Security;


namespace Tizen.TV.System.UsbSwitch
{
    internal class UsbSwitchUtil
    {
        public static string LogTag = "ep-device-mgr-itf-cs";
    }
}
