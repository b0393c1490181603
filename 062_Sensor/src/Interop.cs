/*
 * Exposes a native TV sensor library to managed code. Callers can read or switch a sensor's active
 * state, register and unregister native callbacks for activation and ambient info, and push
 * ambient-info settings such as sensitivity, display time, message, background content, slide time
 * and widget order. Each member is an extern cdecl binding, and no managed logic sits between
 * caller and native call.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Service.IoT.Sensor;
using Tizen.TV.Security;

internal static class Interop
{
    internal static class SensorApi
    {
        /// <summary>
        /// Every binding loads from this absolute path, so a device lacking the library raises
        /// DllNotFoundException at the first call rather than at startup.
        /// </summary>
        private const string soFileName = "/usr/lib/libcapi-tvsensor-tv.so";

        /// <summary>
        /// The enum is passed as its underlying integer, and the bool return uses default
        /// marshaling as a 4-byte native value.
        /// </summary>
        [DllImport(soFileName, EntryPoint = "tv_sensor_get_active_value", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetActiveValue(IoTSensor.SensorType sensorType);

        [DllImport(soFileName, EntryPoint = "tv_sensor_set_active_value", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetActiveValue(IoTSensor.SensorType sensorType, bool bOn);

        /// <summary>
        /// cb is a raw function pointer. A delegate converted to it must stay referenced while
        /// registered, or the garbage collector may reclaim it while native code still calls it.
        /// </summary>
        [DllImport(soFileName, EntryPoint = "tv_sensor_register_activation_callback", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegisterActivationCallback(IntPtr cb, IntPtr userData);

        /// <summary>
        /// Takes only the function pointer, with no user data.
        /// </summary>
        [DllImport(soFileName, EntryPoint = "tv_sensor_unregister_activation_callback", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool UnregisterActivationCallback(IntPtr cb);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_register_callback", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegisterAmbientInfoCallback(IntPtr cb, IntPtr userData);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_unregister_callback", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool UnregisterAmbientInfoCallback(IntPtr cb);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_setting", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoSettingValue(string settingType, bool bOn);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_sensitivity_level", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoSensitivityLevel(int level);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_display_time", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoDisplayTime(int sec);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_message", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoMessage(string msg);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_background_content", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoBackgroundContent(string msg);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_slide_time", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoSlideTime(int sec);

        [DllImport(soFileName, EntryPoint = "tv_ambient_info_set_widget_order", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAmbientInfoWidgetOrder(string order);
    }
}
