/*
 * Provides static operations on the TV's input sources. Each operation first runs the shared
 * PrivilegeUtil check and then calls the matching SourceAPI interop function. Replies that come
 * back as JSON text are turned into SourceItem and USBData objects through options that carry the
 * two custom converters, and the names in the source list are percent-decoded afterwards. Most
 * methods wrap a denied privilege into a general Exception and let argument and failure exceptions
 * pass through unchanged; GetSourceList and GetSourceOSDText wrap differently.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json;
using global::Interop;

namespace Tizen.TV.Service.SourceList
{
    /// <summary>
    /// A class that provides information of the sources detected and functions for interacting with sourcelist.
    /// </summary>
    public class SourceList
    {
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// This is a static field initializer, so Cynara setup runs before SourceList is first
        /// used. If that constructor throws, the failure shows up as a TypeInitializationException,
        /// and every later use of the class fails the same way.
        /// </summary>
        static PrivilegeUtil privTest = new PrivilegeUtil();
#pragma warning restore IDE1006 // Naming Styles
        /// <summary>
        /// A function pointer from Marshal.GetFunctionPointerForDelegate does not keep its delegate
        /// alive. The reference added to mCallBack does that until IgnoreSourceListChanged removes
        /// it. Registering the same delegate twice adds two entries.
        /// </summary>
        public static void NotifySourceListChanged(SourceListChanged callBack)
        {
            try
            {
                privTest.PrivilegeChecker();

                if (callBack == null)
                {
                    Log.Info(logTag, "callBack is null!!");
                    throw new ArgumentNullException("Input value is Null");
                }

                if (mCallBack == null)
                {
                    mCallBack = new List<SourceListChanged>();
                }

                mCallBack.Add(callBack);

                IntPtr callbackPointer = Marshal.GetFunctionPointerForDelegate(callBack);
                Log.Info(logTag, "register_sourcelist_changed_callback: " + callbackPointer.ToString());
                SourceAPI.register_sourcelist_changed_callback(callBack, callbackPointer);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Unregisters by the pointer recomputed from callBack, and only then drops the delegate
        /// from mCallBack, so the delegate stays referenced until the interop call returns. Remove
        /// takes out one occurrence, and ?. skips it when nothing was ever registered.
        /// </summary>
        public static void IgnoreSourceListChanged(SourceListChanged callBack)
        {
            try
            {
                privTest.PrivilegeChecker();

                if (callBack == null)
                {
                    Log.Info(logTag, "callBack is null!!");
                    throw new ArgumentNullException("Input value is Null");
                }

                IntPtr callbackPointer = Marshal.GetFunctionPointerForDelegate(callBack);
                Log.Info(logTag, "unregister_sourcelist_changed_callback: " + callbackPointer.ToString());
                SourceAPI.unregister_sourcelist_changed_callback(callbackPointer);

                mCallBack?.Remove(callBack);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Every failure leaves this method as InvalidOperationException. A denied privilege
        /// carries the message Access Denied. Anything else, including the empty-reply and null
        /// checks below, JSON errors and decode errors, is wrapped with the message Exception.
        /// </summary>
        public static void GetSourceList(out List<SourceItem> sourceList)
        {
            try
            {
                privTest.PrivilegeChecker();

                Log.Info(logTag, "GetSourceList Called!!");
                var retValue = SourceAPI.get_source_list();

                if (string.IsNullOrWhiteSpace(retValue))
                {
                    Log.Info(logTag, "GetSourceList Fail!!");
                    throw new InvalidOperationException("source information is empty");
                }

                Log.Info(logTag, retValue);
                // A reply of the JSON literal null gives a null list, which the next check
                // rejects; an empty array gives an empty list, which passes.
                sourceList = JsonSerializer.Deserialize<List<SourceItem>>(retValue, jsonSerializeOptaion);

                if (sourceList == null)
                {
                    Log.Info(logTag, "sourceList is NULL!!");
                    throw new InvalidOperationException("sourceList is NULL");
                }

                // DecodeSourceList changes the deserialized items in place and returns the same
                // list.
                sourceList = DecodeSourceList(sourceList);
            }
            catch (MethodAccessException e)
            {
                throw new InvalidOperationException("Access Denied", e);
            }
            catch (Exception error)
            {
                throw new InvalidOperationException("Exception", error);
            }
        }

        /// <summary>
        /// Unlike GetSourceList, this method lets JSON errors and the empty-reply exception reach
        /// the caller unwrapped.
        /// </summary>
        public static void GetUsbData(string uniqueKey, out USBData outUSBData)
        {
            try
            {
                privTest.PrivilegeChecker();

                Log.Info(logTag, "GetUsbData Called!!");
                // IsNullOrWhiteSpace rejects null, "" and "   " alike, before any interop call is
                // made.
                if (string.IsNullOrWhiteSpace(uniqueKey))
                {
                    Log.Info(logTag, "uniqueKey is empty!!");
                    throw new ArgumentException("uniqueKey is empty");
                }

                var retValue = SourceAPI.get_usb_data(uniqueKey);

                if (string.IsNullOrWhiteSpace(retValue))
                {
                    Log.Info(logTag, "GetUsbData Fail!!");
                    throw new InvalidOperationException("usb data is empty");
                }

                Log.Info(logTag, retValue);
                outUSBData = JsonSerializer.Deserialize<USBData>(retValue, jsonSerializeOptaion);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Zero is accepted and only negative types are rejected. A false result becomes an
        /// InvalidOperationException with an empty message, so the exception type alone signals the
        /// failure.
        /// </summary>
        public static void ChangeSource(int sourceType)
        {
            try
            {
                privTest.PrivilegeChecker();

                if (sourceType < 0)
                {
                    throw new ArgumentException("invalid sourceType");
                }

                var retValue = SourceAPI.connect_source(sourceType);
                Log.Info(logTag, "ChangeSource Called!! retValue: " + retValue);

                if (!retValue)
                {
                    Log.Info(logTag, "Fail to Change Source!!");
                    throw new InvalidOperationException("");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// sourceType is checked before uniqueKey, so a call where both are invalid reports the
        /// sourceType.
        /// </summary>
        public static void ChangeSourceWithUniqueKey(int sourceType, string uniqueKey)
        {
            try
            {
                privTest.PrivilegeChecker();

                if (sourceType < 0)
                {
                    throw new ArgumentException("invalid sourceType");
                }

                if (string.IsNullOrWhiteSpace(uniqueKey))
                {
                    Log.Info(logTag, "uniqueKey is empty!!");
                    throw new ArgumentException("uniqueKey is empty");
                }

                var retValue = SourceAPI.connect_source_with_uniquekey(sourceType, uniqueKey);
                Log.Info(logTag, "ChangeSourceWithUniqueKey Called!! retValue: " + retValue);

                if (!retValue)
                {
                    Log.Info(logTag, "Fail to Change Source With UniqueKey!!");
                    throw new InvalidOperationException("");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// editName is passed on as given, with no null or empty check.
        /// </summary>
        public static void SetSourceEditName(int sourceType, string editName, int mbrActivityIndex = -2)
        {
            try
            {
                privTest.PrivilegeChecker();

                // The log entry is written before validation, so rejected calls are logged too.
                Log.Info(logTag, "SetSourceEditName sourceType[" + sourceType + "] editName[" + editName + "] mbrActivityIndex[" + mbrActivityIndex + "]");

                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("Invalid SourceType!!");
                }

                var retValue = SourceAPI.set_edit_name(sourceType, editName, mbrActivityIndex);
                Log.Info(logTag, "SetSourceEditName Called!! retValue: " + retValue);

                if (!retValue)
                {
                    Log.Info(logTag, "SetSourceEditName Fail!!");
                    throw new InvalidOperationException("SetSourceEditName Fail!!");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// deviceType is passed on unchecked; only sourceType is validated.
        /// </summary>
        public static void SetSourceDeviceType(int sourceType, int deviceType, int mbrActivityIndex = -2)
        {
            try
            {
                privTest.PrivilegeChecker();

                Log.Info(logTag, "SetSourceDeviceType sourceType[" + sourceType + "] deviceType[" + deviceType + "] mbrActivityIndex[" + mbrActivityIndex + "]");

                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("invalid sourceType");
                }

                var retValue = SourceAPI.set_device_type(sourceType, deviceType, mbrActivityIndex);
                Log.Info(logTag, "SetSourceDeviceType Called!! retValue: " + retValue);

                if (!retValue)
                {
                    Log.Info(logTag, "SetSourceDeviceType Fail!!");
                    throw new InvalidOperationException("SetSourceDeviceType Fail!!");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Returns the name exactly as get_edit_name gives it: it is not percent-decoded as in
        /// GetSourceList, and an empty result is not checked.
        /// </summary>
        public static void GetSourceEditName(int sourceType, out string editName, int mbrActivityIndex = -2)
        {
            try
            {
                privTest.PrivilegeChecker();

                Log.Info(logTag, "GetSourceEditName sourceType[" + sourceType + "] mbrActivityIndex[" + mbrActivityIndex + "]");

                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("invalid sourceType");
                }

                editName = SourceAPI.get_edit_name(sourceType, mbrActivityIndex);
                Log.Info(logTag, "GetSourceEditName success [" + editName + "]");
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// The interop result is passed to the caller as is; no value is treated as a failure here.
        /// </summary>
        public static void GetSourceDeviceType(int sourceType, out int deviceType, int mbrActivityIndex = -2)
        {
            try
            {
                privTest.PrivilegeChecker();

                Log.Info(logTag, "GetSourceDeviceType sourceType[" + sourceType + "] mbrActivityIndex[" + mbrActivityIndex + "]");

                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("invalid sourceType");
                }

                deviceType = SourceAPI.get_device_type(sourceType, mbrActivityIndex);
                Log.Info(logTag, "GetSourceDeviceType success [" + deviceType + "]");
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// GetSourceOSDText API for getting source's OSD text.
        /// </summary>
        /// <param name="sourceType">type of source</param>
        /// <param name="text">OSD Text for Input Source.  It is a modeName of EDID information if it exists. </param>
        public static bool GetSourceOSDText(int sourceType, out string text)
        {
            // Unlike the other methods, a denied privilege is rethrown here as a
            // MethodAccessException.
            try
            {
                privTest.PrivilegeChecker();

                text = SourceAPI.get_source_osd_text(sourceType);
                Log.Info(logTag, string.Format("GetSourceOSDText sourceType[{0}] text[{1}]", sourceType, text));
            }
            catch (MethodAccessException e)
            {
                // catch exception related to access denied to API
                throw new MethodAccessException("Access Denied", e);
            }
            // Null, empty and the literal "---" all count as no text. The method returns false,
            // but the caller still receives that value through text.
            if (string.IsNullOrEmpty(text) || text == "---")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Percent-decodes the names of each item in place, so "Living%20Room" becomes "Living
        /// Room". It runs the privilege check again, and a denial becomes a general Exception,
        /// which GetSourceList then wraps.
        /// </summary>
        static List<SourceItem> DecodeSourceList(List<SourceItem> sourceList)
        {
            try
            {
                privTest.PrivilegeChecker();

                for (int i = 0; i < sourceList.Count; i++)
                {
                    sourceList[i].editName = Uri.UnescapeDataString(sourceList[i].editName);
                    sourceList[i].detectedName = Uri.UnescapeDataString(sourceList[i].detectedName);
                }

                return sourceList;
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }
        /// <summary>
        /// Passes all four values straight to the interop call and returns its result. No argument
        /// is validated, and a false result is returned rather than thrown.
        /// </summary>
        public static bool SetSourceDetectedNameAndDeviceType( int nSourceType,  string strDetectedName,  uint nDetectedDeviceType,  int nMbrActivityIndex )
        {
            try
            {
                privTest.PrivilegeChecker();

                Log.Info(logTag, "SetSourceDetectedNameAndDeviceType");
                return SourceAPI.set_source_detetedname_and_devicetype(nSourceType, strDetectedName, nDetectedDeviceType, nMbrActivityIndex);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Stays null until the first NotifySourceListChanged call.
        /// </summary>
        static List<SourceListChanged> mCallBack = null;
        const string logTag = "dotnet-sourcelist";
        /// <summary>
        /// Used by GetSourceList and GetUsbData. Registering both converters makes each
        /// List&lt;SourceItem&gt; element go through SourceItemConverter and makes USBData go
        /// through USBDataConverter.
        /// </summary>
        static JsonSerializerOptions jsonSerializeOptaion = new JsonSerializerOptions() { Converters = { new SourceItemConverter(), new USBDataConverter() } };
    }
}
