using System;
using System.Runtime.InteropServices;
using Tizen;
using System.Text.Json;

namespace Tizen.TV.System.Mbr
{
    public class Mbr
    {
        /// <summary>
        /// Holds the delegate most recently passed to RegisterEventCallback, so the garbage
        /// collector cannot reclaim it while native code may still call it through a function
        /// pointer. Only one delegate is kept, and a later registration replaces the earlier one.
        /// </summary>
        private static MBREventCallBack myCallback;

        ///<summary>
        /// Gets the maximum number of activities that can be registered in MBR.
        ///</summary>
        ///<returns>The maximum number of activities.</returns>
        public static int GetMaxActivityNumber()
        {
            // Every public method checks the privilege first, so no logging and no native call
            // happens without the declared permission.
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Enter GetMaxActivityNumber!!");

            int retValue = 0;

            retValue = Interop.Mbr.mbr_get_max_activity_number();

            Log.Info("cs_mbr", "GetMaxActivityNumber Called!! retValue: " + retValue);

            return retValue;
        }
        ///<summary>
        /// Gets the index of the current activity registered in MBR.
        ///</summary>
        ///<returns>Return Tizen.TV.System.Mbr.MbrActivityIndex.</returns>
        public static MbrActivityIndex GetActivityIndex()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Enter MbrGetActivityIndex!!");

            MbrActivityIndex retValue;

            retValue = Interop.Mbr.mbr_get_activity_index();

            Log.Info("cs_mbr", "GetActivityIndex Called!! retValue: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Obtains information for the activity registered in the MBR.
        ///</summary>
        ///<param name="activityInfoRet">[OUT] Receives the method's return value that is Tizen.TV.System.Mbr.ActivityInfo.</param>
        ///<remarks>
        /// Tizen.TV.System.Mbr.ActiivtyInfo is a data frame in which information of an activity is contained.
        ///</remarks>
        public static void GetActivityInfo(out ActivityInfo activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Enter GetActivityInfo!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info();
            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetActivityInfo Return Null!!");
                // A null pointer from native code is reported as an exception rather than as an
                // empty result, so callers must catch it to handle "nothing registered".
                throw new NullReferenceException("Return Null");
            }
            ActivityInfo activityInfo = new ActivityInfo();

            // Copies the bytes up to the first null into a managed string, so the JSON held in
            // jsonString does not depend on ret after this line.
            string jsonString = Marshal.PtrToStringAnsi(ret);

            using JsonDocument jsonDocument = JsonDocument.Parse(jsonString);
            JsonElement jsonElementRoot;
            int activityNum;

            jsonElementRoot = jsonDocument.RootElement;
            // The root must carry an integer "Activity Number"; the per-activity data sits under
            // "ActivityNum Index" and is read by JsonStringParse.
            jsonElementRoot = jsonElementRoot.GetProperty("Activity Number");
            activityNum = jsonElementRoot.GetInt32();

            Log.Info("cs_mbr", "activityNum:: " + activityNum);
            activityInfo.activityNumber = activityNum;

            // When "Activity Number" is 0 or negative, no unit is filled, and activityNumber still
            // receives the raw value.
            for (int i = 0; i < activityNum; i++)
            {
                // Each call parses the whole JSON again, so n activities cost n + 1 parses; for
                // example, 3 activities mean 4 parses of the same string. activityInfoUnit must
                // have at least activityNum slots.
                JsonStringParse(ret, i, out activityInfo.activityInfoUnit[i]);
            }

            // Freed only after the loop, because every JsonStringParse call reads the native
            // string from ret again.
            Marshal.FreeHGlobal(ret);

            activityInfoRet = activityInfo;
        }

        ///<summary>
        /// Obtains the information of the current activity registered with the MBR.
        ///</summary>
        ///<param name="activityInfoRet">[OUT]Obtains the information of the current activity registered with the MBR.</param>
        ///<remarks>
        /// Works as in this Tizen.TV.System.Mbr.Mbr.GetCurrentActivityInfo(out Tizen.TV.System.Mbr.ActivityInfoUnit).
        ///</remarks>
        public static void GetCurrentActivityInfo(out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Call GetCurrentActivityInfo!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_current_activity_info();

            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetCurrentActivityInfo Return Null!!");
                throw new NullReferenceException("Return Null");
            }
            else
            {
                Log.Info("cs_mbr", "Return Something!!");
                // The single-activity replies use the same JSON shape as the lists, so the
                // activity is entry 0 of "ActivityNum Index".
                JsonStringParse(ret, 0, out activityInfoRet);
            }

            Marshal.FreeHGlobal(ret);
        }

        ///<summary>
        /// Gets information about an activity registered in the MBR based on the source type.
        ///</summary>
        ///<param name="sourceType">The source type.</param>
        ///<param name="activityInfoRet">[OUT] Gets information for the activity source type registered in MBR.</param>
        ///<remarks>
        /// Works as in Tizen.TV.System.Mbr.Mbr.GetActivityInfoBySource(int, out Tizen.TV.System.Mbr.ActivityInfoUnit).
        ///</remarks>
        public static void GetActivityInfoBySource(int sourceType, out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Call GetActivityInfoBySource!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info_by_source(sourceType);
            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetActivityInfoBySource Return Null!!");
                throw new NullReferenceException("Return Null");
            }
            else
            {
                JsonStringParse(ret, 0, out activityInfoRet);
            }

            Marshal.FreeHGlobal(ret);

            // firstBrand is a managed copy made during parsing, so logging it after the native
            // buffer is freed is unaffected by the free.
            Log.Info("cs_mbr", "Activity FirstBrand is " + activityInfoRet.firstBrand);
        }

        ///<summary>
        /// Gets information about an activity of an STB (set-top box) registered in the MBR based on the source type.
        ///</summary>
        ///<param name="sourceType">The source type.</param>
        ///<param name="activityInfoRet">Gets the source type of an. activity of an stb (set-top box) registered in MBR.</param>
        ///<remarks>
        /// Obtains information about the set-top box activity based on the source type.
        ///</remarks>
        public static void GetActivityInfoBySourceForStb(int sourceType, out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Call GetActivityInfoBySourceForStb!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info_by_source_for_stb(sourceType);
            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetActivityInfoBySourceForStb Return Null!!");
                throw new NullReferenceException("Return Null");
            }
            else
            {
                JsonStringParse(ret, 0, out activityInfoRet);
            }
            Marshal.FreeHGlobal(ret);
        }

        ///<summary>
        /// Obtains information about an activity of an STB (set-top box) device (based on those that are registered in MBR) that was lastly played.
        ///</summary>
        ///<param name="activityInfoRet">Obtains the latest activity of an STB (set-top box)device registered in MBR.</param>
        ///<remarks>
        /// Obtains information about the set-top box activity.
        ///</remarks>
        public static void GetActivityInfoForLastStb(out ActivityInfoUnit activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Call GetActivityInfoForLastStb!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_activity_info_for_last_stb();
            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetActivityInfoForLastStb Return Null!!");
                throw new NullReferenceException("Return Null");
            }
            else
            {
                JsonStringParse(ret, 0, out activityInfoRet);
            }
            Marshal.FreeHGlobal(ret);
        }

        /// <summary>
        /// Parses one entry of the root "ActivityNum Index" array in the native JSON into an
        /// ActivityInfoUnit. Each field lookup starts again from the root element. A missing
        /// property or an index past the end of an array throws from System.Text.Json, and so does
        /// a value of the wrong JSON type. The string is read afresh from the pointer on every
        /// call, so the caller must keep the pointer valid until all calls are done.
        /// </summary>
        private static void JsonStringParse(IntPtr ret, int activityInfoIndex, out ActivityInfoUnit activityInfoRet)
        {
            // Repeats the privilege check, although both callers have already passed it.
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "JsonStringParse String Start");
            string jsonString = Marshal.PtrToStringAnsi(ret);

            using JsonDocument jsonDocument = JsonDocument.Parse(jsonString);
            ActivityInfoUnit activityInfoUnit = new ActivityInfoUnit();
            JsonElement jsonElementRoot;

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("activityindex");
            // The integer is cast straight to the enum with no range check, so a value the enum
            // does not define is stored as it is. The same holds for the other enum fields below.
            activityInfoUnit.activityIndex = (MbrActivityIndex)jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityMode");
            activityInfoUnit.activityMode = (MbrActivityMode)jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("VideoSource");
            activityInfoUnit.videoSource = jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("First Device Type");
            activityInfoUnit.firstDeviceType = (MbrDeviceType)jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("Second Device Type");
            activityInfoUnit.secondDeviceType = (MbrDeviceType)jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("First MBR Setting Method");
            activityInfoUnit.firstMBRSettingMethod = jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("Second MBR Setting Method");
            activityInfoUnit.secondMBRSettingMethod = jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("Activity Name");
            activityInfoUnit.activityName = jsonElementRoot.GetString();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("First Brand");
            activityInfoUnit.firstBrand = jsonElementRoot.GetString();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("Second Brand");
            activityInfoUnit.secondBrand = jsonElementRoot.GetString();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("Codeset For First");
            activityInfoUnit.codesetForFirst = jsonElementRoot.GetString();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
            jsonElementRoot = jsonElementRoot[activityInfoIndex];
            jsonElementRoot = jsonElementRoot.GetProperty("Codeset For Second");
            activityInfoUnit.codesetForSecond = jsonElementRoot.GetString();

            Log.Info("cs_mbr", "JsonStringParse String activityIndex:" + activityInfoUnit.activityIndex);
            Log.Info("cs_mbr", "JsonStringParse String videoSource:" + activityInfoUnit.videoSource);
            Log.Info("cs_mbr", "JsonStringParse String activityName:" + activityInfoUnit.activityName);

            int i = 0;

            // Always reads exactly 80 key map entries. Both "Supported Key Map For ... Index"
            // arrays must hold at least 80 objects, and both supportedKeyMap arrays on the unit
            // must have room for 80 booleans.
            for (i = 0; i < 80; i++)
            {
                jsonElementRoot = jsonDocument.RootElement;
                jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
                jsonElementRoot = jsonElementRoot[activityInfoIndex];
                jsonElementRoot = jsonElementRoot.GetProperty("Supported Key Map For First Index");
                jsonElementRoot = jsonElementRoot[i];
                jsonElementRoot = jsonElementRoot.GetProperty("Supported Key Map For First");
                activityInfoUnit.supportedKeyMapForFirst[i] = jsonElementRoot.GetBoolean();

                jsonElementRoot = jsonDocument.RootElement;
                jsonElementRoot = jsonElementRoot.GetProperty("ActivityNum Index");
                jsonElementRoot = jsonElementRoot[activityInfoIndex];
                jsonElementRoot = jsonElementRoot.GetProperty("Supported Key Map For Second Index");
                jsonElementRoot = jsonElementRoot[i];
                jsonElementRoot = jsonElementRoot.GetProperty("Supported Key Map For Second");
                activityInfoUnit.supportedKeyMapForSecond[i] = jsonElementRoot.GetBoolean();
            }

            activityInfoRet = activityInfoUnit;
        }

        ///<summary>
        /// Determines whether or not MBR is available.
        ///</summary>
        ///<returns>Determines whether or not MBR is available in the form of TRUE and FALSE.</returns>
        ///<remarks>
        /// Determines whether or not MBR is available.
        ///</remarks>
        public static bool IsSupported()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_is_supported();

            Log.Info("cs_mbr", "IsSupported Called!! retValue: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Sends the Built-in DTV TV channel structure to another device.
        ///</summary>
        ///<param name="major">The Major Channel Number.</param>
        ///<param name="minor">The Minor Channel Number.</param>
        ///<remarks>
        /// 1. To check whether the command has been executed, use Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType).
        /// 2. During the execution, DTV App must be launched.
        /// 3. This command is unavailable for other external devices that are not a DTV source.
        ///</remarks>
        public static void SendChannelNumber(int major, int minor)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_send_channel_number(major, minor);

            Log.Info("cs_mbr", "SendChannelNumber Called!! retValue: " + retValue);

            // A false native result becomes an InvalidOperationException; the message repeats the
            // method name so the failing call can be told apart in logs.
            if (retValue == false)
            {
                Log.Info("cs_mbr", "SendChannelNumber Fail!!");
                throw new InvalidOperationException("SendChannelNumber Fail!!");
            }
        }

        ///<summary>
        /// Transfers a 2-part channel number value based on the source type to another device.
        ///</summary>
        ///<param name="major">The Major Channel Number.</param>
        ///<param name="minor">The Minor Channel Number.</param>
        ///<param name="sourceType">Source Type.</param>
        ///<remarks>
        /// 1. To check if the code has been executed, use Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType)
        /// 2. During the execution, DTV App must be launched.
        /// 3. This code is unavailable for other external devices that are not a DTV source.
        ///</remarks>
        public static void SendChannelNumberWithSourceType(int major, int minor, int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_send_channel_number_with_source_type(major, minor, sourceType);

            Log.Info("cs_mbr", "SendChannelNumberWithSourceType Called!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "SendChannelNumberWithSourceType Fail!!");
                throw new InvalidOperationException("SendChannelNumberWithSourceType Fail!!");
            }
        }

        ///<summary>
        /// Transfers a 2-part channel number value based on the STB (set-top box) device to another device.
        ///</summary>
        ///<param name="major">The Major Channel Number.</param>
        ///<param name="minor">The Minor Channel Number.</param>
        ///<param name="sourceType">Source Type.</param>
        ///<remarks>
        ///No change is made in an internal source changed, differing from Tizen.TV.System.Mbr.Mbr.SendChannelNumberWithSourceType(int, int, int).
        ///</remarks>
        public static void SendChannelNumberWithSourceTypeNoChangeSource(int major, int minor, int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_send_channel_number_with_source_type_no_change_source(major, minor, sourceType);

            Log.Info("cs_mbr", "SendChannelNumberWithSourceTypeNoChangeSource Called!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "SendChannelNumberWithSourceTypeNoChangeSource Fail!!");
                throw new InvalidOperationException("SendChannelNumberWithSourceTypeNoChangeSource Fail!!");
            }
        }

        ///<summary>
        /// Transfers a key input code to another device through the MBR module.
        ///</summary>
        ///<param name="keyIndex">keyIndex.</param>
        ///<param name="deviceType">deviceType.</param>
        ///<param name="fromIR">fromIR.</param>
        ///<remarks>
        /// 1. To check if the code has been executed, use Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType).
        /// 2. During the execution, DTV App must be running.
        /// 3. This code is unavailable for other external devices that are not a DTV source.
        ///</remarks>
        public static void SendKeyIndex(MbrKeyIndex keyIndex, MbrDeviceType deviceType, bool fromIR)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_send_key_index(keyIndex, deviceType, fromIR);

            Log.Info("cs_mbr", "SendKeyIndex Called!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "SendKeyIndex Fail!!");
                throw new InvalidOperationException("SendKeyIndex Fail!!");
            }
        }

        ///<summary>
        /// Transfers a key input code through the MBR module to the device corresponding to the specific MBR activity.
        ///</summary>
        ///<param name="keyIndex">keyIndex.</param>
        ///<param name="deviceType">deviceType.</param>
        ///<param name="fromIR">fromIR.</param>
        ///<param name="index">index.</param>
        ///<remarks>
        /// 1. To check whether the command has been executed, use Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType).
        /// 2. During the execution, DTV App must be running.
        /// 3. This code is unavailable for other external devices that are not a DTV source.
        ///</remarks>
        public static void SendKeyIndexToActivity(MbrKeyIndex keyIndex, MbrDeviceType deviceType, bool fromIR, MbrActivityIndex index)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_send_key_index_to_activity(keyIndex, deviceType, fromIR, index);

            Log.Info("cs_mbr", "SendKeyIndexToActivity Called!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "SendKeyIndexToActivity Fail!!");
                throw new InvalidOperationException("SendKeyIndexToActivity Fail!!");
            }
        }

        ///<summary>
        /// Selects as the current MBR device the device corresponding to the activity index value.
        ///</summary>
        ///<param name="index">The activity index.</param>
        public static void SetActivityIndex(MbrActivityIndex index)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // The native call gives back nothing that is checked here, so this method reports no
            // failure after the permission check.
            Interop.Mbr.mbr_set_activity_index(index);

            Log.Info("cs_mbr", "SetActivityIndex Called!!!!");
        }

        ///<summary>
        /// Determines whether a key input code is supported or not through the DTV source.
        ///</summary>
        ///<param name="keyCode">The key value.</param>
        ///<returns>Determines whether the key value is supported or not.</returns>
        public static bool IsSupportedKeycode(int keyCode)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_is_supported_keycode(keyCode);

            Log.Info("cs_mbr", "mbr_is_supported_keycode Called!!!! retValue:: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Registers a callback that is invoked when an event is received from an external device through the MBR module.
        ///</summary>
        ///<param name="callback">This is the method that will be invoked when an event is received from the external device. [Cautions] The receieved event via the callback is delivered in the MBR App only.</param>
        ///<param name="userData">This is the value to be transferred to the callback. It is an optional value used for the key input code bypass to the event callback registered by Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType) to pass a key input code to the event callback. The default value is 0.</param>
        ///<param name="receiveType">This is the value that determines how to deliver the key events that are transferred from the MBR_supported device.[Caution] You can transfer a key input code to the registered event callback only in case of Tizen.TV.System.Mbr.ReceiveType.ExceptAppEvents and Tizen.TV.System.Mbr.ReceiveType.AllEvents, not Tizen.TV.System.Mbr.ReceiveType.SystemEvents. Therefore, do not select Tizen.TV.System.Mbr.ReceiveType.SystemEvents in the case of an APP that wants to communicate with the app through the key input code.</param>
        ///<remarks>
        /// 1. In the test environment, you can receive a key input code through a keyboard in the Emulator or T20. On the T20, the keys corresponding to the color buttons in the remote control are not set.
        /// 2. The method is inevitably implemented because the method registered in MBR works as an indispensable callback methed whenever an event is received from an external device.
        /// 3. You can transfer a key input code to the share value() of the method received by the callback.
        ///</remarks>
        public static void RegisterEventCallback(MBREventCallBack callback, IntPtr userData, ReceiveType receiveType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "RegisterEventCallback Called!!!!");

            // Null is rejected before anything is stored or registered, so a null never replaces
            // the held delegate.
            if (callback == null)
            {
                Log.Info("cs_mbr", "callBack is null!!");
                throw new ArgumentNullException("Input value is Null");
            }

            // The delegate is stored before the native registration so it is already reachable by
            // the time native code can first invoke it. It stays stored even when registration
            // then fails.
            myCallback = callback;

            bool retValue = false;

            // userData and receiveType go to native code unchanged; this layer does not check
            // them.
            retValue = Interop.Mbr.CS_mbr_register_event_callback(callback, userData, receiveType);
            if (retValue == false)
            {
                Log.Info("cs_mbr", "RegisterEventCallback Fail!!");
                throw new InvalidOperationException("RegisterEventCallback Fail!!");
            }
        }

        ///<summary>
        /// Unregisters the callback registered by Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType).
        ///</summary>
        ///<param name="callback">This is the callback method called when the external device transmits events.</param>
        ///<param name="userData">This is the value that will be transferred to the callback. It's an optional value used for the key input code bypass to the event callback registered by Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(Tizen.TV.System.Mbr.MBREventCallBack, System.IntPtr, Tizen.TV.System.Mbr.ReceiveType).</param>
        public static void UnregisterEventCallback(MBREventCallBack callback, IntPtr userData)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "UnregisterEventCallback Called!!!!");

            // Null is rejected before the native call; the delegate is matched by native code, not
            // here.
            if (callback == null)
            {
                Log.Info("cs_mbr", "callBack is null!!");
                throw new ArgumentNullException("Input value is Null");
            }

            bool retValue = false;

            // The stored delegate is not cleared here, so it stays reachable after unregistering
            // until another registration replaces it.
            retValue = Interop.Mbr.CS_mbr_unregister_event_callback(callback, userData);
            if (retValue == false)
            {
                Log.Info("cs_mbr", "UnregisterEventCallback Fail!!");
                throw new InvalidOperationException("UnregisterEventCallback Fail!!");
            }
        }

        ///<summary>
        /// Makes synchronization for a specific source by using the SI information corresponding to a EasyRemote App that is a remote controller based on the MBR technology.
        ///</summary>
        ///<param name="nSourceType">The source type.</param>
        ///<remarks>
        /// 1. The forcible internal source change and the control of service element in the EasyRemote App are all ignored if the condition of Mbr.Powersync(int) is not satisfied.
        /// 2. The code is unavailable on an SNOBC model that does not have any SNOBC flash memory. However, for a different model that utilizes an SNOBC flash memory, it may also be used for other applications.
        ///</remarks>
        public static void Powersync( int nSourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // No result is checked, so this method gives no sign of whether the sync took place.
            Interop.Mbr.mbr_powersync(nSourceType);

            Log.Info("cs_mbr", "mbr_powersync Called!! nSourceType: " + nSourceType);
        }

        ///<summary>
        /// This method is exclusively used for a unit test.
        ///</summary>
        ///<param name="deviceType">deviceType.</param>
        ///<param name="sourceType">sourceType.</param>
        public static void SettingForUT( MbrDeviceType deviceType, int sourceType )
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "SettingForUT Called!!!! start");
            // Sets up native unit-test state for the given device and source; nothing here keeps
            // it out of non-test use.
            Interop.Mbr.CS_mbr_unit_test_init(deviceType, sourceType);
        }

        ///<summary>
        /// Access the information about all activities registered in MBR based on the source type.
        ///</summary>
        ///<param name="sourceType">The source type.</param>
        ///<param name="activityInfoRet">[OUT] Obtains the activities registered in MBR for the source type.</param>
        ///<remarks>
        /// Tizen.TV.System.Mbr.ActivityInfoUnit is the information unit of the activity Tizen.TV.System.Mbr.ActivityInfo.
        ///</remarks>
        public static void GetAllActivityInfoBySource(int sourceType, out ActivityInfo activityInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Enter GetAllActivityInfoBySource!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_all_activity_info_by_source(sourceType);
            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetAllActivityInfoBySource Return Null!!");
                throw new NullReferenceException("Return Null");
            }
            ActivityInfo activityInfo = new ActivityInfo();

            string jsonString = Marshal.PtrToStringAnsi(ret);

            using JsonDocument jsonDocument = JsonDocument.Parse(jsonString);
            JsonElement jsonElementRoot;
            int activityNum;

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("Activity Number");
            activityNum = jsonElementRoot.GetInt32();

            Log.Info("cs_mbr", "activityNum:: " + activityNum);
            activityInfo.activityNumber = activityNum;

            // Same shape and same rules as in GetActivityInfo: "Activity Number" gives the count,
            // each entry is reparsed from ret, and the array must have room for activityNum units.
            for (int i = 0; i < activityNum; i++)
            {
                JsonStringParse(ret, i, out activityInfo.activityInfoUnit[i]);
            }

            // Freed only after the loop, because each JsonStringParse call reads the native string
            // from ret.
            Marshal.FreeHGlobal(ret);

            activityInfoRet = activityInfo;
        }

        ///<summary>
        /// Verifies the source input value.
        ///</summary>
        ///<param name="sourceType">Source type.</param>
        ///<returns>Source validity value.</returns>
        ///<remarks>
        /// 1. A related approachable ENUM value of the source type values is stored in the TO_Type_Names[] structure.
        /// 2. The source values that are not defined in a specific project may exist among the values that are stored in the TO_Type_Names[] structure. For instance, Thumbnail may be one of such values.
        /// 3. A false value is returned if the corresponding source input valueis not defined in : Tizen.TV.System.Mbr.MbrSourceType.
        ///</remarks>
        public static bool IsInputSourceValid(int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;

            retValue = Interop.Mbr.mbr_is_input_source_valid(sourceType);

            Log.Info("cs_mbr", "mbr_is_input_source_valid Called!!!! retValue:: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Transfers the IR key signal to the device.
        ///</summary>
        ///<param name="keyName">keyName.</param>
        ///<param name="fromIR">fromIR.</param>
        public static void SendIR(string keyName, bool fromIR)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            // keyName is passed to native code unchanged; a false result is turned into an
            // exception below.
            retValue = Interop.Mbr.mbr_send_ir(keyName, fromIR);

            Log.Info("cs_mbr", "mbr_send_ir Called!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "mbr_send_ir Fail!!");
                throw new InvalidOperationException("mbr_send_ir Fail!!");
            }
        }

        ///<summary>
        /// Transfers a device power ON/OFF key input code based on the type of OUT_MUTE_TYPE.
        ///</summary>
        ///<param name="opticalHTS">Optical or HTS.</param>
        public static void SendPowerIR(bool opticalHTS)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_send_power_ir(opticalHTS);

            Log.Info("cs_mbr", "mbr_send_power_ir!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "mbr_send_power_ir Fail!!");
                throw new InvalidOperationException("mbr_send_power_ir Fail!!");
            }
        }

        ///<summary>
        /// Validates the mbr mode.
        ///</summary>
        ///<returns>Verifies the mbr mode.</returns>
        public static bool MBRMode()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_mode();

            Log.Info("cs_mbr", "mbr_mode Called!!!! retValue:: " + retValue);

            return retValue;
        }

        public static bool MBRHandled(string keyName)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            // Returns the native answer for keyName as it is; no exception is raised on false.
            retValue = Interop.Mbr.mbr_handled(keyName);

            Log.Info("cs_mbr", "mbr_handled Called!!!! retValue:: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Determines whether a key input code is supported or not based on the specified source.
        ///</summary>
        ///<param name="keyCode">Key code.</param>
        ///<param name="sourceType">Source type.</param>
        ///<returns>A key supported value or not.</returns>
        ///<remarks>
        /// The key input code is supported or not by the device model corresponding to the key input code and the device corresponding to the source are both supported.
        ///</remarks>
        public static bool IsSupportedKeycodeBySource(int keyCode, int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            retValue = Interop.Mbr.mbr_is_supported_keycode_by_source(keyCode, sourceType);

            Log.Info("cs_mbr", "mbr_is_supported_keycode_by_source Called!!!! retValue:: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Removes an activity from the MBR activity list.
        ///</summary>
        ///<param name="index">index.</param>
        ///<remarks>
        /// The activity cannot be removed if there is only one activity because activity is required for a successful operation.
        ///</remarks>
        public static void RemoveActivity(MbrActivityIndex index)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // No result is checked here; any rule about keeping at least one activity is left to
            // native code.
            Interop.Mbr.mbr_remove_activity(index);

            Log.Info("cs_mbr", "mbr_remove_activity Called!! index: " + index);
        }

        ///<summary>
        /// This method removes from the MBR activity list all activities that are based on the device input type.
        ///</summary>
        ///<param name="sourceType">The source type.</param>
        ///<remarks>
        /// Activities cannot be removed if there is only one activity on the list because the activities are required for the operation to be executed successfully.
        ///</remarks>
        public static void RemoveActivityAllBySource(int sourceType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // As with RemoveActivity, the native outcome is not inspected.
            Interop.Mbr.mbr_remove_activity_all_by_source(sourceType);

            Log.Info("cs_mbr", "mbr_remove_activity_all_by_source Called!! sourceType: " + sourceType);
        }

        ///<summary>
        /// Removes from the MBR activity list all activities excluding HDMI AND STB.
        ///</summary>
        public static void RemoveAllActivity()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // The native outcome is not inspected; which activities are kept is decided by native
            // code.
            Interop.Mbr.mbr_remove_all_activity();

            Log.Info("cs_mbr", "mbr_remove_all_activity Called!!");
        }

        ///<summary>
        /// Parses information about a virtual remote control registered in the MBR.
        ///</summary>
        ///<param name="ret">The JSON string returned by the native layer.</param>
        ///<param name="virtualRemoteInfoRet">[OUT] Information about a virtual remote control registered in MBR.</param>
        private static void JsonStringParseVIrtualRemoteInfo(IntPtr ret, out VirtualRemoteInfo virtualRemoteInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "JsonStringParseVIrtualRemoteInfo String Start");
            // Reads the root as a flat object: "LayoutName", "ButtonSize", the two update flags,
            // "DefaultFocusButtonName" and the "ButtonIndex" array.
            string jsonString = Marshal.PtrToStringAnsi(ret);

            using JsonDocument jsonDocument = JsonDocument.Parse(jsonString);
            VirtualRemoteInfo virtualRemoteInfo = new VirtualRemoteInfo();
            JsonElement jsonElementRoot;

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("LayoutName");
            virtualRemoteInfo.virtualRemoteInfoLayoutName = jsonElementRoot.GetString();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("ButtonSize");
            virtualRemoteInfo.virtualRemoteInfoSize = jsonElementRoot.GetInt32();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("NeedUpdateLayout");
            virtualRemoteInfo.virtualRemoteInfoNeedUpdateLayout = jsonElementRoot.GetBoolean();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("NeedUpdateCodeset");
            virtualRemoteInfo.virtualRemoteInfoNeedUpdateCodeset = jsonElementRoot.GetBoolean();

            jsonElementRoot = jsonDocument.RootElement;
            jsonElementRoot = jsonElementRoot.GetProperty("DefaultFocusButtonName");
            virtualRemoteInfo.virtualRemoteInfoDefaultFocusUnitName = jsonElementRoot.GetString();

            Log.Info("cs_mbr", "virtualRemoteInfo virtualRemoteInfoLayoutName:" + virtualRemoteInfo.virtualRemoteInfoLayoutName);
            Log.Info("cs_mbr", "virtualRemoteInfo virtualRemoteInfoSize:" + virtualRemoteInfo.virtualRemoteInfoSize);
            Log.Info("cs_mbr", "virtualRemoteInfo virtualRemoteInfoNeedUpdateLayout:" + virtualRemoteInfo.virtualRemoteInfoNeedUpdateLayout);
            Log.Info("cs_mbr", "virtualRemoteInfo virtualRemoteInfoNeedUpdateCodeset:" + virtualRemoteInfo.virtualRemoteInfoNeedUpdateCodeset);
            Log.Info("cs_mbr", "virtualRemoteInfo virtualRemoteInfoDefaultFocusUnitName:" + virtualRemoteInfo.virtualRemoteInfoDefaultFocusUnitName);

            // Runs "ButtonSize" times, so the "ButtonIndex" array must hold at least that many
            // objects and virtualRemoteInfoUnit must have that many slots. A size of 0 or less
            // leaves the units unset.
            for (int i = 0; i < virtualRemoteInfo.virtualRemoteInfoSize; i++)
            {
                VirtualRemoteInfoUnit virtualRemoteInfoUnit = new VirtualRemoteInfoUnit();

                jsonElementRoot = jsonDocument.RootElement;
                jsonElementRoot = jsonElementRoot.GetProperty("ButtonIndex");
                jsonElementRoot = jsonElementRoot[i];
                jsonElementRoot = jsonElementRoot.GetProperty("Name");
                virtualRemoteInfoUnit.name = jsonElementRoot.GetString();

                jsonElementRoot = jsonDocument.RootElement;
                jsonElementRoot = jsonElementRoot.GetProperty("ButtonIndex");
                jsonElementRoot = jsonElementRoot[i];
                jsonElementRoot = jsonElementRoot.GetProperty("SID");
                virtualRemoteInfoUnit.SID = jsonElementRoot.GetString();

                jsonElementRoot = jsonDocument.RootElement;
                jsonElementRoot = jsonElementRoot.GetProperty("ButtonIndex");
                jsonElementRoot = jsonElementRoot[i];
                jsonElementRoot = jsonElementRoot.GetProperty("Translated");
                virtualRemoteInfoUnit.translated = jsonElementRoot.GetString();

                jsonElementRoot = jsonDocument.RootElement;
                jsonElementRoot = jsonElementRoot.GetProperty("ButtonIndex");
                jsonElementRoot = jsonElementRoot[i];
                jsonElementRoot = jsonElementRoot.GetProperty("KeyCode");
                virtualRemoteInfoUnit.keyCode = jsonElementRoot.GetInt32();

                Log.Info("cs_mbr", "virtualRemoteInfoUnit name:" + virtualRemoteInfoUnit.name);
                Log.Info("cs_mbr", "virtualRemoteInfoUnit SID:" + virtualRemoteInfoUnit.SID);
                Log.Info("cs_mbr", "virtualRemoteInfoUnit translated:" + virtualRemoteInfoUnit.translated);
                Log.Info("cs_mbr", "virtualRemoteInfoUnit keyCode:" + virtualRemoteInfoUnit.keyCode);

                virtualRemoteInfo.virtualRemoteInfoUnit[i] = virtualRemoteInfoUnit;
            }

            virtualRemoteInfoRet = virtualRemoteInfo;
        }

        ///<summary>
        /// Loads a virtual remote control based on the information registered in MBR.
        ///</summary>
        ///<param name="virtualRemoteInfoRet">[OUT] Virtual remote control's information is obtained.</param>
        public static void GetVirtualRemoteInfo(out VirtualRemoteInfo virtualRemoteInfoRet)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            Log.Info("cs_mbr", "Call GetVirtualRemoteInfo!!");
            IntPtr ret = Interop.Mbr.CS_mbr_get_virtual_remote_info();

            if (ret == IntPtr.Zero)
            {
                Log.Info("cs_mbr", "GetVirtualRemoteInfo Return Null!!");
                throw new NullReferenceException("Return Null");
            }
            else
            {
                // The out value is assigned only on this branch; the null branch leaves the method
                // by throwing, so a caller never sees an unassigned result.
                JsonStringParseVIrtualRemoteInfo(ret, out virtualRemoteInfoRet);
            }

            // Freed after parsing has finished; the parsed values are managed copies.
            Marshal.FreeHGlobal(ret);
        }

        public static bool UpdateCurrentDeviceFromOnline()
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;

            // Returns the native result as it is instead of throwing on false, unlike SetActivity.
            retValue = Interop.Mbr.mbr_update_current_device_from_online();

            Log.Info("cs_mbr", "mbr_update_current_device_from_online Called retValue: " + retValue);

            return retValue;
        }

        ///<summary>
        /// Adds an activity to the MBR device or modify it.
        ///</summary>
        ///<param name="sourceType">The source type.</param>
        ///<param name="deviceType">deviceType.</param>
        ///<param name="deviceName">deviceName.</param>
        ///<param name="codesetName">codesetName.</param>
        ///<param name="online">online.</param>
        ///<param name="setType">setType.</param>
        ///<remarks>
        /// This method does not send a key input code to the applied device, but only registers it in the MBR.
        ///</remarks>
        public static void SetActivity(int sourceType, int deviceType, string deviceName, string codesetName, bool online, MBRSettingType setType)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            bool retValue = false;
            // deviceType here is a plain int, unlike the MbrDeviceType used by the key-sending
            // methods; it is passed on unchanged.
            retValue = Interop.Mbr.mbr_set_activity(sourceType, deviceType, deviceName, codesetName, online, setType);

            Log.Info("cs_mbr", "SetActivity Called!! retValue: " + retValue);

            if (retValue == false)
            {
                Log.Info("cs_mbr", "SetActivity Fail!!");
                throw new InvalidOperationException("SetActivity Fail!!");
            }
        }

        ///<summary>
        /// This method is called when the EasyRemote app is launced to acquire the information necessary for the EasyRemote app.
        ///</summary>
        ///<param name="nStateFrom">nStateFrom.</param>
        ///<param name="strHeadendID">strHeadendID.</param>
        ///<param name="strDeviceType">strDeviceType.</param>
        ///<param name="strProviderName">strProviderName.</param>
        public static void SetMbrActivateData(int nStateFrom, string strHeadendID, string strDeviceType, string strProviderName)
        {
            if (!MbrPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // No result is checked, so a failure in native code is not reported to the caller.
            Interop.Mbr.set_mbr_activate_data(nStateFrom, strHeadendID, strDeviceType, strProviderName);

            Log.Info("cs_mbr", "set_mbr_activate_data");
        }
    }
}
