/*
 * Declares the P/Invoke binding to a native shared library at a fixed path, exposing its USB path
 * setting function as one static extern method.
 */
using System.Runtime.InteropServices;
using Tizen.TV.System;

internal static class Interop
{

    internal static class Libraries
    {
        public const string EP_DEVICE_ALARM_MANAGER_INTERFACE_API_SO = "/usr/lib/libep-device-alarm-manager-interface.so";
    }

    internal static class UsbSwitchAPIs
    {
        [DllImport(Libraries.EP_DEVICE_ALARM_MANAGER_INTERFACE_API_SO, EntryPoint = "ep_set_usb_path")]
        internal static extern int ep_set_usb_path(int nMode);

    }
}
