using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Tizen.TV.Security.Privilege;
using Tizen.TV.System;

namespace Tizen.TV.Service.IoT.Sensor
{
    /// <summary>
    /// Class that provides wrapper of native  sensor
    /// </summary>
    public class IoTSensor
    {
        /// <summary>
        /// Enumeration for sensor type
        /// </summary>
        public enum SensorType
        {
            /// <summary>
            /// Default TV light sensor
            /// </summary>
            LightSensor,
            /// <summary>
            /// Default TV sound sensor
            /// </summary>
            SoundSensor,
            /// <summary>
            /// Default TV camera sensor
            /// </summary>
            CameraSensor,
        };

        private const string Tag = "lib_iot_sensor_cs";
        /// <summary>
        /// This is the single configuration key under which all ambient settings are stored as one
        /// JSON object. Every getter reads the whole document, and the setters go through the
        /// native API rather than writing this key directly.
        /// </summary>
        private static readonly string VOCNF_AMBIENT_INFO_SETTING = "db/ambient_info/setting";
        /// <summary>
        /// These key names must match the property names in the stored JSON, because the getters
        /// select properties by these strings.
        /// </summary>
        private static readonly string SETTING_TYPE_SENSITIVITY = "sensitivity";
        private static readonly string SETTING_TYPE_DISPLAY_TIME = "display_time";
        private static readonly string SETTING_TYPE_MESSAGE = "last_message";
        private static readonly string SETTING_TYPE_BG_CONTENT = "bg_content_name";
        private static readonly string SETTING_TYPE_SLIDE_TIME = "slide_time";
        private static readonly string SETTING_TYPE_WIDGET_ORDER = "widget_order";

        /// <summary>
        /// This method checks the calling process for the platform privilege through Cynara. The
        /// user string passed to the check is empty, so the decision rests on the process label,
        /// the uid and the privilege string.
        /// </summary>
        static IoTSensor()
        {
            /* Privilege check */
            string appLabel = "";
            string systemSmackCurrentLabel;
            string uid;
            string privilege = "http://tizen.org/privilege/internal/default/platform";

            // The privilege check runs once per process, in the static constructor, before any
            // member of this class can be used. If it throws, every later access to the class
            // fails with a TypeInitializationException that wraps this exception.
            int result = Cynara.CynaraInitialize(false);
            if (result != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }

            // CynaraFinish sits in a finally block. Cynara is therefore released whether the label
            // read, the uid lookup or the check throws, and also when access is refused.
            try
            {
                // The process's own security label is read from procfs and passed as the client
                // label for the check. A failure to read it throws out of the static constructor,
                // just as a refusal does.
                systemSmackCurrentLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");

                uid = Cynara.GetUid();
                result = Cynara.CynaraCheck(systemSmackCurrentLabel, appLabel, uid, privilege);

                // Only a result of exactly 2 counts as granted. Any other return value, including
                // other non-negative codes, throws.
                if (result != 2)
                {
                    throw new MethodAccessException("You should add this privilege (" + privilege + ") in your app");
                }
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }

        /// <summary>
        /// Gets the sensor active value.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="sensorType">Sensor Type</param>
        /// <returns>Returns a value indicating whether sensor is active or not.</returns>
        public static bool GetSensorActiveValue(SensorType sensorType)
        {
            // No exception handling here. A failure in the interop call reaches the caller
            // directly.
            bool Result = Interop.SensorApi.GetActiveValue(sensorType);
            Log.Info(Tag, "GetSensorActiveValue : " + Result);
            return Result;
        }

        /// <summary>
        /// Sets the sensor active value.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="sensorType">Sensor Type</param>
        /// <param name="bOn">Sensor active status.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetSensorActiveValue(SensorType sensorType, bool bOn)
        {
            // Unlike the ambient setters, this method has no try/catch, so interop exceptions
            // propagate to the caller.
            bool Result = Interop.SensorApi.SetActiveValue(sensorType, bOn);
            Log.Info(Tag, "SetSensorActiveValue : " + Result);
            return Result;
        }

        /// <summary>
        /// Registers a sensor activation callback function.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="cb">Callback function</param>
        /// <param name="userData">Data to be delivered as parameter of callback function</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// Callback function return values when registered successfully \n
        /// DEVICED_ERROR_NONE: Succeeded in registering the callback function \n
        /// </remarks>
        public static bool RegisterSensorActivationCallback(Callback cb, IntPtr userData)
        {
            // A native function pointer is made from the delegate and handed to the sensor
            // service. The caller must keep the delegate reachable for as long as it stays
            // registered, because this method stores no reference to it.
            IntPtr funcPtr = Marshal.GetFunctionPointerForDelegate(cb);
            // The result reflects only whether registration succeeded. The callback itself is
            // invoked later from native code.
            bool Result = Interop.SensorApi.RegisterActivationCallback(funcPtr, userData);
            Log.Info(Tag, "RegisterSensorActivationCallback : " + Result);
            return Result;
        }

        /// <summary>
        /// Unregisters a sensor activation callback function.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="cb">Callback function</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool UnregisterSensorActivationCallback(Callback cb)
        {
            // Unregistration passes a pointer built from the delegate again. Pass the same
            // delegate instance that was registered, so that the pointer matches the registered
            // one.
            IntPtr funcPtr = Marshal.GetFunctionPointerForDelegate(cb);
            bool Result = Interop.SensorApi.UnregisterActivationCallback(funcPtr);
            Log.Info(Tag, "UnregisterSensorActivationCallback : " + Result);
            return Result;
        }

        /// <summary>
        /// Registers a ambient info callback function.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="cb">Callback function</param>
        /// <param name="userData">Data to be delivered as parameter of callback function</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns> 
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool RegisterAmbientInfoCallback(AmbientInfoCallback cb, IntPtr userData)
        {
            // The same lifetime rule as for the activation callback applies here. This class does
            // not hold the delegate, so the caller has to keep it alive while it is registered.
            IntPtr funcPtr = Marshal.GetFunctionPointerForDelegate(cb);
            bool Result = Interop.SensorApi.RegisterAmbientInfoCallback(funcPtr, userData);
            Log.Info(Tag, "RegisterAmbientInfoCallback : " + Result);
            return Result;
        }

        /// <summary>
        /// Unregisters a ambient info callback function.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="cb">Callback function</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool UnregisterAmbientInfoCallback(AmbientInfoCallback cb)
        {
            // Unlike the activation-callback methods, this method turns any exception, such as a
            // marshalling failure, into a logged false.
            try
            {
                IntPtr funcPtr = Marshal.GetFunctionPointerForDelegate(cb);
                bool Result = Interop.SensorApi.UnregisterAmbientInfoCallback(funcPtr);
                Log.Info(Tag, "UnregisterAmbientInfoCallback : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads all ambient information.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>string type is value in json format.</returns> 
        public static string GetAmbientInfoAllSettingValues()
        {
            // A read failure returns an empty string, which callers cannot tell apart from an
            // empty stored value.
            try
            {
                // This returns the raw JSON object for all ambient settings, as the configuration
                // key holds it. A read failure is logged and an empty string is returned instead
                // of the exception.
                return Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
            }
            /** @cond */
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return "";
            }
            /** @endcond */
        }

        /// <summary>
        /// Gets the ambient information setting value.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="settingType">SETTING_TYPE_SENSITIVITY \n SETTING_TYPE_DISPLAY_TIME \n SETTING_TYPE_MESSAGE\n SETTING_TYPE_BG_CONTENT\n SETTING_TYPE_SLIDE_TIME\n SETTING_TYPE_WIDGET_ORDER.</param>
        /// <returns>Returns a value indicating whether getting the information setting was successful or not.</returns> 
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool GetAmbientInfoSettingValue(string settingType)
        {
            // Any exception, including a JSON parse error, ends in a logged false.
            try
            {
                string settings;
                // Every getter below reads the whole settings document again on each call. Nothing
                // is cached, so each value reflects what the configuration holds at that moment.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                // A missing or empty configuration value is reported as false, not as an error.
                if (string.IsNullOrEmpty(settings))
                {
                    return false;
                }

                else
                {
                    JObject jsonObject;
                    // JObject.Parse throws on malformed JSON or on a top-level value that is not
                    // an object, and that exception lands in the catch block. The null check that
                    // follows only guards against a null result.
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return false;
                    }
                    JToken token;
                    // SelectToken treats settingType as a JSON path. A plain key such as
                    // "sensitivity" selects that property; a string containing dots or brackets
                    // would be read as a path.
                    token = jsonObject.SelectToken(settingType);
                    // When the key is absent, the setting is written through the native API as off
                    // before false is returned. A read of a missing key therefore has a side
                    // effect.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(settingType) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoSettingValue(settingType, false);
                        return false;
                    }
                    string strResult;
                    // The call returns true only when the token's text is exactly "on", which is
                    // case-sensitive. Any other value, such as "off", "ON" or a number, gives
                    // false.
                    strResult = token.ToString();
                    /** @cond */
                    Log.Info(Tag, "strSettings[" + settings + "], strResult[" + strResult + "]");
                    /** @endcond */
                    return (strResult == "on") ? true : false;
                }
            }
            /** @cond */
            catch (Exception e)
            {
                // Only the stack trace is logged here, not the exception message.
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return false;
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information setting value.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="settingType">SETTING_TYPE_SENSITIVITY \n SETTING_TYPE_DISPLAY_TIME \n SETTING_TYPE_MESSAGE\n SETTING_TYPE_BG_CONTENT\n SETTING_TYPE_SLIDE_TIME\n SETTING_TYPE_WIDGET_ORDER.</param>
        /// <param name="bOn">Returns a value indicating whether informs that setting was successful or not.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoSettingValue(string settingType, bool bOn)
        {
            try
            {
                // Any exception from the native call is logged and reported as false, so callers
                // see a failure rather than an exception.
                bool Result = Interop.SensorApi.SetAmbientInfoSettingValue(settingType, bOn);
                Log.Info(Tag, "SetSensorActiveValue : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the ambient information sensitivity level.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>Returns a value indicating whether getting the information sensitivity level was successful or not.</returns> 
        /// <remarks>
        /// return type is int, over 0 is success, less than 0 is fail.\n
        /// </remarks>
        public static int GetAmbientInfoSensitivityLevel()
        {
            // The return value is one of three things: the parsed level, -1 for absent data, or 0
            // after an exception.
            try
            {
                string settings;
                // Sensitivity level: -1 means the settings are empty or the key is missing.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                if (string.IsNullOrEmpty(settings))
                {
                    return -1;
                }

                else
                {
                    /** @cond */
                    Log.Info(Tag, "strSettings : " + settings);
                    /** @endcond */

                    JObject jsonObject;
                    // Malformed JSON throws here and goes to the catch block, which returns 0
                    // rather than -1. Callers that test only for values below 0 will treat that
                    // case as a valid level of 0.
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return -1;
                    }
                    JToken token;
                    token = jsonObject.SelectToken(SETTING_TYPE_SENSITIVITY);
                    // A missing sensitivity key is filled by writing -1 through the native API,
                    // and then -1 is returned.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(SETTING_TYPE_SENSITIVITY) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoSensitivityLevel(-1);
                        return -1;
                    }
                    string strResult;
                    strResult = token.ToString();
                    int iSensitivity;
                    // The parse uses NumberStyles.Any with the invariant culture. A token of "3"
                    // gives 3, and so does " 3 ". A token of "3.0" also gives 3, because Any
                    // allows a decimal point when the fraction is zero, while "3.5" throws. A
                    // value outside the int range throws an OverflowException, which the catch
                    // turns into 0.
                    iSensitivity = int.Parse(strResult, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    /** @cond */
                    Log.Info(Tag, string.Format("strResult[{0}], iSensitivity[{1}]", strResult, iSensitivity));
                    /** @endcond */
                    return iSensitivity;
                }

            }
            /** @cond */
            catch (Exception e)
            {
                // The return value here is 0, which differs from the -1 used for an empty or
                // missing setting.
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return 0;
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information sensitivity level.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="level">Setting level.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoSensitivityLevel(int level)
        {
            try
            {
                // The level is passed to the native layer without range checks in this method.
                bool Result = Interop.SensorApi.SetAmbientInfoSensitivityLevel(level);
                Log.Info(Tag, "SetSensorActiveValue : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the ambient information display time.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>Returns a value indicating whether getting the information display time was successful or not.</returns> 
        /// <remarks>
        /// return type is int, over 0 is success, less than 0 is fail.\n
        /// </remarks>
        public static int GetAmbientInfoDisplayTime()
        {
            // The return value is the parsed display time, -1 for absent data, or 0 after an
            // exception.
            try
            {
                string settings;
                // Display time follows the same pattern as sensitivity: -1 for empty settings or a
                // missing key, and 0 when parsing throws.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                if (string.IsNullOrEmpty(settings))
                {
                    return -1;
                }

                else
                {
                    /** @cond */
                    Log.Info(Tag, "strSettings : " + settings);
                    /** @endcond */

                    JObject jsonObject;
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return -1;
                    }
                    JToken token;
                    token = jsonObject.SelectToken(SETTING_TYPE_DISPLAY_TIME);
                    // A missing display_time key is written back as -1 before -1 is returned.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(SETTING_TYPE_DISPLAY_TIME) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoDisplayTime(-1);
                        return -1;
                    }
                    string strResult;
                    strResult = token.ToString();
                    int iDisplaytime;
                    // For example, "30" gives 30 and "1e2" gives 100, because NumberStyles.Any
                    // includes exponents. A non-numeric or out-of-range token throws, which leads
                    // to 0.
                    iDisplaytime = int.Parse(strResult, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    /** @cond */
                    Log.Info(Tag, string.Format("strResult[{0}], iDisplaytime[{1}]", strResult, iDisplaytime));
                    /** @endcond */
                    return iDisplaytime;
                }
            }
            /** @cond */
            catch (Exception e)
            {
                // As with sensitivity, an exception gives 0, not -1.
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return 0;
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information display time.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="sec">Setting display time.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoDisplayTime(int sec)
        {
            try
            {
                // The seconds value goes to the native layer as given, with no check that it is
                // positive.
                bool Result = Interop.SensorApi.SetAmbientInfoDisplayTime(sec);
                Log.Info(Tag, "SetSensorActiveValue : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the ambient information display message to show
        /// that message will be used in RWD widget
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>Returns a value indicating whether getting the information display message was successful or not.</returns>
        /// <returns>string type is option string, it can be empty.</returns>
        public static string GetAmbientInfoMessage()
        {
            // The return value is the message token's text, or an empty string in every failure
            // case.
            try
            {
                string settings;
                // For the message, an empty string covers three cases: no settings, a missing key,
                // and an error. A stored empty message looks the same to callers.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                if (string.IsNullOrEmpty(settings))
                {
                    return "";
                }

                else
                {
                    /** @cond */
                    Log.Info(Tag, "strSettings : " + settings);
                    /** @endcond */

                    JObject jsonObject;
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return "";
                    }
                    JToken token;
                    // SelectToken matches the key "last_message" exactly.
                    token = jsonObject.SelectToken(SETTING_TYPE_MESSAGE);
                    // A missing key is initialised by storing an empty message through the native
                    // API.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(SETTING_TYPE_MESSAGE) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoMessage("");
                        return "";
                    }
                    string strResult;
                    // For a JSON string token, ToString yields the JSON text, including the
                    // surrounding quotes, rather than the bare value. Callers receive the text in
                    // that form.
                    strResult = token.ToString();
                    /** @cond */
                    Log.Info(Tag, " strResult[" + strResult + "]");
                    /** @endcond */
                    return strResult;
                }
            }
            /** @cond */
            catch (Exception e)
            {
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return "";
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information display message to show.
        /// that message will be used in RWD widget
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="msg">Setting message.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoMessage(string msg)
        {
            try
            {
                // A null msg is passed to the native call unchanged.
                bool Result = Interop.SensorApi.SetAmbientInfoMessage(msg);
                Log.Info(Tag, "SetSensorActiveValue : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the ambient information background content
        /// Content means such as gradations background picture or animation
        /// and content will be used in RWD background
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>Returns a value indicating whether getting the ambient information background content was successful or not.</returns> 
        /// <remarks>
        /// return type is option string, it can be empty.\n
        /// </remarks>
        public static string GetAmbientInfoBackgroundContent()
        {
            // The return value is the background content token's text, or an empty string in every
            // failure case.
            try
            {
                string settings;
                // For the background content, an empty string again stands for no settings, a
                // missing key, or an exception.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                if (string.IsNullOrEmpty(settings))
                {
                    return "";
                }

                else
                {
                    /** @cond */
                    Log.Info(Tag, "strSettings : " + settings);
                    /** @endcond */

                    JObject jsonObject;
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return "";
                    }
                    JToken token;
                    token = jsonObject.SelectToken(SETTING_TYPE_BG_CONTENT);
                    // A missing bg_content_name key is stored as an empty string before returning.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(SETTING_TYPE_BG_CONTENT) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoBackgroundContent("");
                        return "";
                    }
                    string strResult;
                    // As with the message, ToString on a string token returns JSON text and not
                    // the unquoted value.
                    strResult = token.ToString();
                    /** @cond */
                    Log.Info(Tag, " strResult[" + strResult + "]");
                    /** @endcond */
                    return strResult;
                }
            }
            /** @cond */
            catch (Exception e)
            {
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return "";
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information background content
        /// Content means such as gradations background picture or animation
        /// and content will be used in RWD background
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="bgname">Setting background content.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoBackgroundContent(string bgname)
        {
            try
            {
                // A null bgname is forwarded to the native call without a check.
                bool Result = Interop.SensorApi.SetAmbientInfoBackgroundContent(bgname);
                Log.Info(Tag, "SetAmbientInfoBackgroundContent : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the ambient information slide time.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>Returns a value indicating whether getting the ambient information slide time was successful or not.</returns> 
        /// <remarks>
        /// return type is int, over 0 is success, less than 0 is fail.\n
        /// </remarks>
        public static int GetAmbientInfoSlideTime()
        {
            // The return value is the parsed slide time, -1 for absent data, or 0 after an
            // exception.
            try
            {
                string settings;
                // Slide time: -1 for empty settings or a missing key, and 0 when parsing or
                // reading throws.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                if (string.IsNullOrEmpty(settings))
                {
                    return -1;
                }

                else
                {
                    /** @cond */
                    Log.Info(Tag, "strSettings : " + settings);
                    /** @endcond */

                    JObject jsonObject;
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return -1;
                    }
                    JToken token;
                    token = jsonObject.SelectToken(SETTING_TYPE_SLIDE_TIME);
                    // A missing slide_time key is written back as -1 through the native API.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(SETTING_TYPE_SLIDE_TIME) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoSlideTime(-1);
                        return -1;
                    }
                    string strResult;
                    strResult = token.ToString();
                    int iSlidetime;
                    // This uses the same invariant, NumberStyles.Any parse as the other integer
                    // settings. "10" gives 10, and a token that cannot be parsed leads to 0
                    // through the catch block.
                    iSlidetime = int.Parse(strResult, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    /** @cond */
                    Log.Info(Tag, string.Format("strResult[{0}], iSlidetime[{1}]", strResult, iSlidetime));
                    /** @endcond */
                    return iSlidetime;
                }
            }
            /** @cond */
            catch (Exception e)
            {
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return 0;
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information slide time.
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="sec">Setting slide time.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns>
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoSlideTime(int sec)
        {
            try
            {
                // The value is not validated before the native call.
                bool Result = Interop.SensorApi.SetAmbientInfoSlideTime(sec);
                Log.Info(Tag, "SetAmbientInfoSlideTime : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the ambient information widget order
        /// Widget Order means sequence for show Widgets (time, weather, news and etc ..)
        /// and that order will be used in RWD background
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <returns>string type is option string, it can be empty.</returns> 
        public static string GetAmbientInfoWidgetOrder()
        {
            // The return value is the widget order token's text, or an empty string in every
            // failure case.
            try
            {
                string settings;
                // The widget order is returned as the token's JSON text. If the stored value is an
                // array or an object, the result is its serialized, indented JSON and not a flat
                // list.
                settings = Vconf.GetString(VOCNF_AMBIENT_INFO_SETTING);
                if (string.IsNullOrEmpty(settings))
                {
                    return "";
                }

                else
                {
                    /** @cond */
                    Log.Info(Tag, "strSettings : " + settings);
                    /** @endcond */

                    JObject jsonObject;
                    jsonObject = JObject.Parse(settings);
                    if (null == jsonObject)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject == null");
                        /** @endcond */
                        return "";
                    }
                    JToken token;
                    token = jsonObject.SelectToken(SETTING_TYPE_WIDGET_ORDER);
                    // A missing widget_order key is initialised by storing an empty string.
                    if (null == token)
                    {
                        /** @cond */
                        Log.Info(Tag, "jsonObject.SelectToken(SETTING_TYPE_WIDGET_ORDER) == null");
                        /** @endcond */

                        /*SETTING */
                        Interop.SensorApi.SetAmbientInfoWidgetOrder("");
                        return "";
                    }
                    string strResult;
                    // Token.ToString on an array produces multi-line formatted JSON, so callers
                    // that parse the result must accept whitespace.
                    strResult = token.ToString();
                    /** @cond */
                    Log.Info(Tag, " strResult[" + strResult + "]");
                    /** @endcond */
                    return strResult;
                }
            }
            /** @cond */
            catch (Exception e)
            {
                Log.Error(Tag, "Exception StackTrace: " + e.StackTrace);
                return "";
            }
            /** @endcond */
        }

        /// <summary>
        /// Sets the ambient information widget order
        /// Widget Order means sequence for show Widgets (time, weather, news and etc ..)
        /// and that order will be used in RWD background
        /// </summary>
        /// <remarks>
        /// Privilege required : http://tizen.org/privilege/internal/default/platform \n
        /// Registering privilege in Test mode, required in Tizen Studio to check platform permission\n
        /// 1. When creating a project, turn on the Test Mode.\n
        /// 2. In the /opt/share/privilege-db/mode_spec directory, delete spec data.\n
        /// 3. Activate test mode by rebooting with tizen rebot command\n
        /// 4. In the wearable and emulator environment of Tizen Studio, set the debugging connection tool to sdb shell.\n
        /// 5. Run and log in to the sdb shell at the command prompt.\n
        /// 6. Input this command in sdb shell: smack-rule-reload.sh.\n
        /// 7. In Tizen Studio, run the wanted project in F5 or F6 key.\n
        /// </remarks>
        /// <param name="order">Setting widget order.</param>
        /// <returns>Returns a value indicating whether setting was successful or not.</returns> 
        /// <remarks>
        /// return type is bool, true is success, false is fail.\n
        /// </remarks>
        public static bool SetAmbientInfoWidgetOrder(string order)
        {
            try
            {
                // The order string is handed to the native layer as given. Its format is not
                // checked in this method.
                bool Result = Interop.SensorApi.SetAmbientInfoWidgetOrder(order);
                Log.Info(Tag, "SetAmbientInfoWidgetOrder : " + Result);
                return Result;
            }
            catch (Exception e)
            {
                Log.Error(Tag, "[catch error] : " + e.Message);
                return false;
            }
        }
    }
}
