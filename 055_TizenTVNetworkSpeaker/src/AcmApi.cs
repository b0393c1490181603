/*
 * Wraps a native speaker-management library behind static methods that each pass a Cynara
 * privilege check before forwarding to Interop.AcmApi. CheckSecurityAccess runs
 * InitialiseCynaraCheck on first use, caching the process security label and user ID in static
 * fields that every later check reuses, then asks Cynara again on every call. List-returning
 * methods allocate unmanaged buffers, let native code fill them, copy records out through
 * explicit-offset private structs, free the buffers and decode the fixed byte fields into the
 * public sequential structs. Methods that take speaker lists pack NetSpkSettingNodInfo entries
 * into one unmanaged block for the native call. Two events attach a native callback when their
 * first handler is added and detach it when the last one is removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;


namespace Tizen.TV.Network.Speaker
{
    /// <summary>
    /// This is a typed Acm API that provides access to Acm functions in
    /// libacm-api.so.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public class AcmApi
    {
        /// <summary>
        /// MAX
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int SpeakerMacSize = 6;

        /// <summary>
        /// Maximum name size
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxSpeakerNameSize = 65;

        /// <summary>
        /// Maximum name size
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxSpeakerTypeSize = 23;

        /// <summary>
        /// Maximum name size
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxSpeakerModelNameSize = 33;

        /// <summary>
        /// Maximum name size
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxSpeakerIconPathSize = 73;

        /// <summary>
        /// Maximum name size
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxSpeakerListNameSize = 128;

        /// <summary>
        /// Maximum
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxSpeakerCountInGroup = 5;

        /// <summary>
        /// The client session value
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static string clientSession = "";

        /// <summary>
        /// The privilege string to grant access to ACM API
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static string privilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Indicates whether the Cynara check has already been initialised
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static bool cynaraInitialised = false;

        /// <summary>
        /// LOGTAG for Acm
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static string LogTag = "Tizen.TV.Network.Speaker";

        /// <summary>
        /// Security label of the application
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static string smackLabel;

        /// <summary>
        /// User ID of the application
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static string uid;

        /// <summary>
        /// Initialises the Cynara check
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static void InitialiseCynaraCheck()
        {
            try
            {
                // A nonzero return from CynaraInitialize is treated as failure; throwing here
                // leaves cynaraInitialised false, so the next CheckSecurityAccess call repeats the
                // whole initialisation.
                if (Tizen.TV.Security.Privilege.Cynara.CynaraInitialize(false) != 0)
                {
                    throw new UnauthorizedAccessException("Unable to Check Access, Try later");
                }

                // The current security label of this process is read from procfs and cached in
                // smackLabel; it is the client identifier passed to every later CynaraCheck.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                // The user ID is cached next to the label and reused unchanged by every later
                // check.
                uid =  Tizen.TV.Security.Privilege.Cynara.GetUid();
                // Set only after both values are cached, so a failure in either read keeps
                // initialisation pending and it is retried on the next call.
                cynaraInitialised = true;
            }
            catch (global::System.ObjectDisposedException)
            {
                // Only ObjectDisposedException is logged here before the rethrow;
                // UnauthorizedAccessException, file read errors and every other exception leave
                // the method without this message.
                Console.WriteLine("Acm API: cynara INIT failed");
                throw;
            }
        }

        /// <summary>
        /// Performs Cynara Check
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static void CheckSecurityAccess()
        {
            try
            {
                // Initialisation runs on the first call that reaches this point and again after
                // any failed attempt; once it succeeds the cached label and uid are reused for the
                // life of the process.
                if (!cynaraInitialised)
                {
                    InitialiseCynaraCheck();
                }
                // Cynara is asked on every call, with no cached verdict; only a result of 2 is
                // treated as granted, and every other value, including errors, ends in
                // MethodAccessException whose message is the privilege string.
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == 2)
                {
                        Console.WriteLine("Acm API: Access Accept");
                }
                else
                {
                        throw new MethodAccessException(privilege);
                }
            }
            catch (global::System.ObjectDisposedException)
            {
                // Denial by result code surfaces as MethodAccessException and passes this block
                // untouched; only ObjectDisposedException from the Cynara calls is logged and
                // rethrown.
                Console.WriteLine("Acm API: Access Denied");
                throw;
            }
        }

        /// <summary>
        /// Get Speaker Mode in Settings
        /// Handle should be initialized.
        /// </summary>
        /// <param name="NA"></param>
        /// <returns>int value of Mode</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int GetNetSpkSystemMode()
        {
            try
            {
                // Every public wrapper starts with this check; any exception it throws propagates
                // to the caller, so the native call below never runs when access is refused.
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                // The bare rethrow keeps the original exception object and stack trace, so callers
                // see the same exception as without the try block.
                throw;
            }

            int nRet = -1;
            // The -1 starting value is replaced at once by the native result, which is returned
            // with no interpretation or range check.
            nRet = Interop.AcmApi.GetNetSpkSettingMode();
            return nRet;
        }

        /// <summary>
        /// Get last connected Sat index
        /// Handle should be initialized.
        /// </summary>
        /// <param name="NA"></param>
        /// <returns></returns>
        /// <since_tizen> 4 </since_tizen>
        public static int GetLastConnectSatIdx()
        {
            try
            {
                // Same access gate as every wrapper; a refusal throws before anything is logged.
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }
            int nRet = -1;

            Log.Info(LogTag, "GetLastConnectSatIdx");
            // The native index is logged and returned unchanged; no range check is made on it
            // here.
            nRet = Interop.AcmApi.GetLastConnectSatIdx();
            Log.Info(LogTag, string.Format("22 event {0}", nRet));

            return nRet;
        }

        /// <summary>
        /// A structure to specify the information of a Speaker for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Description("@So : libacm-interface-api.so@Function : get_size_of_spk_info_s")]
        public struct NetSpkInfo
        {
            /// <summary>
            /// With Pack = 1 and single-byte ANSI strings this struct marshals to 6 + 6 + 65 + 33 +
            /// 73 = 183 bytes with no padding, the same span as internal_NetSpkInfo;
            /// GetNetSpkListInfo uses Marshal.SizeOf&lt;NetSpkInfo&gt;() as the stride through the
            /// native speaker records, so the two layouts must stay equal in size.
            /// </summary>
            public unsafe fixed byte m_strMac[SpeakerMacSize];
            /// <summary>
            /// Second six-byte address field, laid out directly after m_strMac at byte offset 6.
            /// </summary>
            public unsafe fixed byte m_strP2pMac[SpeakerMacSize];
            /// <summary>
            /// The three strings marshal as inline ANSI buffers of 65, 33 and 73 bytes; the list
            /// methods fill them from native bytes with every NUL removed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerNameSize)]
            public string m_strName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerModelNameSize)]
            public string m_strModelName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerIconPathSize)]
            public string m_strIconPath;
        };

        /// <summary>
        /// A structure to specify the information of a Speaker for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Description("@So : libacm-interface-api.so@Function : get_size_of_spk_list_info_s")]
        public struct NetSpkListInfo
        {
            /// <summary>
            /// network speaker group list ID
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public int m_nID;

            /// <summary>
            /// if is profile activated
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public int m_nSelected;

            /// <summary>
            /// NOT USED
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public int m_nUpdate;

            /// <summary>
            /// TV + Speaker
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerListNameSize)]
            public string m_strListName;

            /// <summary>
            /// 1: music, 3: TV, 9: home theater
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public int m_nType;

            /// <summary>
            /// if type is 1, stereo speakers type; if type is 3, Multi-room streaming speaker name
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerTypeSize)]
            public string m_strSpeakerType;

            /// <summary>
            /// counts of speakers in this profile
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public int m_nSpeakerCount;

            /// <summary>
            /// List information for Multi-rooms speakers
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxSpeakerCountInGroup)]
            public NetSpkInfo[] m_SpeakerList;
        };

        /// <summary>
        /// A structure to specify the information of a Speaker node for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Description("@So : /usr/lib/libacm-interface-api.so@Function : get_size_of_spk_node_info_s")]
        public struct NetSpkNodeInfo
        {
            /// <summary>
            /// Public sequential counterpart of internal_NetSpkNodeInfo; GetNetSpkNodeList fills it
            /// field by field by name, so the fixed buffer lengths here must match the native ones
            /// for the copy loops to stay in range.
            /// </summary>
            public unsafe fixed byte m_strMac[SpeakerMacSize];

            /// <summary>
            /// IP, device type and the five configuration IDs are copied one to one from the native
            /// node record.
            /// </summary>
            public int m_nIP;
            public int m_deviceType;

            public int m_nConfigID;
            public int m_nMultiSpeakerConfigID;
            public int m_nMultiChannelConfigID;
            public int m_nSoundBarConfigID;
            public int m_nLastGroupConfigID;

            /// <summary>
            /// Two raw feature bytes copied verbatim from the native record; this class does not
            /// interpret them.
            /// </summary>
            public unsafe fixed byte m_ucGroupFeature[2];

            /// <summary>
            /// Another two-byte field copied verbatim, with the same length as m_ucGroupFeature.
            /// </summary>
            public unsafe fixed byte m_frameGroupFeature[2];

            /// <summary>
            /// Marshals as a 33-byte inline ANSI buffer; GetNetSpkNodeList decodes it from the
            /// native bytes with every NUL removed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerModelNameSize)]
            public string m_strModelName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerNameSize)]
            public string m_strName;
        }

        /// <summary>
        /// A structure to specify the setting completion information of a Speaker node for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Description("@So : /usr/lib/libacm-interface-api.so@Function : get_size_of_spk_setting_node_info_s")]
        public struct NetSpkSettingNodInfo
        {
            /// <summary>
            /// This is the only struct marshalled toward native code with StructureToPtr; with Pack
            /// = 1 it takes 4 + 4 + 6 + 6 + 65 + 1 = 86 bytes, the stride used when several entries
            /// are packed into one buffer.
            /// </summary>
            public int m_nIP;
            public int m_nConfigID;
            public unsafe fixed byte m_strMac[SpeakerMacSize];
            public unsafe fixed byte m_strP2pMac[SpeakerMacSize];
            /// <summary>
            /// StructureToPtr writes m_strName as a fixed 65-byte ANSI buffer inside the 86-byte
            /// entry.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSpeakerNameSize)]
            public string m_strName;
            /// <summary>
            /// Single byte placed last, closing the record at byte 86; adding a field after it
            /// changes the stride of every packed list.
            /// </summary>
            public byte m_bNewVer;
        }

        /// <summary>
        /// /// A structure to specify the information of a Speaker for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Explicit, Size = SpeakerMacSize * 2
            + MaxSpeakerNameSize + MaxSpeakerModelNameSize + MaxSpeakerIconPathSize)]
        private struct internal_NetSpkInfo
        {
            /// <summary>
            /// Explicit offsets reproduce the packed native layout: MAC at 0, P2P MAC at 6, name at
            /// 12, model name at 12 + 65 = 77, icon path at 77 + 33 = 110, ending at 110 + 73 =
            /// 183, the declared Size.
            /// </summary>
            [FieldOffset(0)]
            public unsafe fixed byte m_strMac[SpeakerMacSize];

            [FieldOffset(6)]
            public unsafe fixed byte m_strP2pMac[SpeakerMacSize];

            /// <summary>
            /// Strings stay as raw bytes in this struct because PtrToStructure copies fixed buffers
            /// verbatim; GetActiveNetSpkInfo decodes them into managed strings afterwards.
            /// </summary>
            [FieldOffset(12)]
            public unsafe fixed byte m_strName[MaxSpeakerNameSize];

            /// <summary>
            /// Starts at 77 only because the name before it is exactly 65 bytes; resizing any field
            /// requires moving every later FieldOffset.
            /// </summary>
            [FieldOffset(77)]
            public unsafe fixed byte m_strModelName[MaxSpeakerModelNameSize];

            [FieldOffset(110)]
            public unsafe fixed byte m_strIconPath[MaxSpeakerIconPathSize];
        };

        /// <summary>
        /// A structure to specify the information of a Speaker for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Explicit, Size = 1066)]
        [Description("@So : libacm-interface-api.so@Function : get_size_of_spk_list_info_s")]
        private struct internal_NetSpkListInfo
        {
            /// <summary>
            /// network speaker group list ID
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(0)]
            public int m_nID;

            /// <summary>
            /// if is profile activated
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(4)]
            public int m_nSelected;

            /// <summary>
            /// NOT USED
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(8)]
            public int m_nUpdate;

            /// <summary>
            /// TV + Speaker
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(12)]
            public unsafe fixed byte m_strListName[MaxSpeakerListNameSize];

            /// <summary>
            /// 1: music, 3: TV, 9: home theater
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(140)]
            public int m_nType;

            /// <summary>
            /// if type is 1, stereo speakers type; if type is 3, Multi-room streaming speaker name
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(144)]
            public unsafe fixed byte m_strSpeakerType[MaxSpeakerTypeSize];

            /// <summary>
            /// counts of speakers in this profile
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(167)]
            public int m_nSpeakerCount;

            /// <summary>
            /// List information for Multi-rooms speakers
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            [FieldOffset(171)]
            public unsafe fixed byte m_SpeakerList[915];
        };

        /// <summary>
        /// A structure to specify the information of a Speaker node for Aias 2.0
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        [StructLayout(LayoutKind.Explicit, Size = sizeof(int) * 7
            + (SpeakerMacSize) * 1
            + 2 * 2
            + (MaxSpeakerNameSize + MaxSpeakerModelNameSize) * 1)]
        [Description("@So : /usr/lib/libacm-interface-api.so@Function : get_size_of_spk_node_info_s")]
        private struct internal_NetSpkNodeInfo
        {
            /// <summary>
            /// Offsets follow the packed native record: MAC at bytes 0 to 5, seven ints at 6, 10,
            /// 14, 18, 22, 26 and 30, feature bytes at 34 and 36, model name at 38, name at 38 + 33
            /// = 71, ending at 71 + 65 = 136, which equals the Size expression 28 + 6 + 4 + 98.
            /// </summary>
            [FieldOffset(0)]
            public unsafe fixed byte m_strMac[SpeakerMacSize];

            /// <summary>
            /// The ints begin at unaligned offsets such as 6 because the native record has no
            /// padding; moving or resizing any field shifts every later offset.
            /// </summary>
            [FieldOffset(6)]
            public int m_nIP;

            [FieldOffset(10)]
            public int m_deviceType;

            [FieldOffset(14)]
            public int m_nConfigID;

            [FieldOffset(18)]
            public int m_nMultiSpeakerConfigID;

            [FieldOffset(22)]
            public int m_nMultiChannelConfigID;

            [FieldOffset(26)]
            public int m_nSoundBarConfigID;

            [FieldOffset(30)]
            public int m_nLastGroupConfigID;

            /// <summary>
            /// Each two-byte feature field occupies exactly the gap between its offset and the next
            /// one, 34 to 36 and 36 to 38.
            /// </summary>
            [FieldOffset(34)]
            public unsafe fixed byte m_ucGroupFeature[2];

            [FieldOffset(36)]
            public unsafe fixed byte m_frameGroupFeature[2];

            /// <summary>
            /// Model name at 38 and name at 71 are NUL-padded byte arrays that GetNetSpkNodeList
            /// copies out and decodes.
            /// </summary>
            [FieldOffset(38)]
            public unsafe fixed byte m_strModelName[MaxSpeakerModelNameSize];

            [FieldOffset(71)]
            public unsafe fixed byte m_strName[MaxSpeakerNameSize];
        }

        /// <summary>
        /// Get Multi-room link UI Mode
        /// </summary>
        /// <param name="NA"></param>
        /// <returns>[-1]Failed, [Other]Succeed</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int GetMultiroomLinkUiMode()
        {
            try
            {
                // Access check first; a refusal throws and the UI mode is never read.
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            int nRet = -1;
            // Per the summary, -1 reports failure; the value is passed straight through for the
            // caller to test.
            nRet = Interop.AcmApi.GetMultiroomLinkUIMode();
            return nRet;
        }

        /// <summary>
        /// Save Multi-room link UI Mode
        /// </summary>
        /// <param name="multiroomUiMode">TV mode</param>
        /// <returns>result</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int SetMultiroomLinkUiMode(int multiroomUiMode)
        {
            try
            {
                // Access is checked before the mode is written, so a refused caller cannot change
                // the setting.
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            int nRet = -1;
            // The mode is forwarded without validation and the native result is returned
            // unchanged.
            nRet = Interop.AcmApi.SetMultiroomLinkUIMode(multiroomUiMode);
            return nRet;
        }

        /// <summary>
        /// Enter Speaker Connecting Test Screen
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="ip">ip address</param>
        /// <param name="ch">channel</param>
        /// <param name="flag">TV mode</param>
        /// <returns>0(success), otherwise -1(fail)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int StartNetSpkTest(byte[] mac, int ip, int ch, int flag)
        {
            // Called without the try block used elsewhere; access exceptions propagate in exactly
            // the same way.
            CheckSecurityAccess();
            int ret = -1;
            // mac is passed as the managed array; its length is not compared with SpeakerMacSize
            // here.
            ret = Interop.AcmApi.StartNetSpkTest(mac, ip, ch, flag);
            // Only -1 becomes an InvalidOperationException; any other value, including other
            // negative numbers, is returned to the caller.
            if (ret == -1)
            {
                throw new global::System.InvalidOperationException("Normal operation failed");
            }
            return ret;
        }

        /// <summary>
        /// Set left channel
        /// </summary>
        /// <param name="mac">mac address</param>
        /// <param name="ip">ip address</param>
        /// <param name="flag">TV mode</param>
        /// <returns>0(success), otherwise -1(fail)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int StopNetSpkTest(byte[] mac, int ip, int flag)
        {
            CheckSecurityAccess();
            int ret = 0;
            // The native result is not read, so once the access check passes this method always
            // returns 0.
            Interop.AcmApi.StopNetSpkTest(mac, ip, flag);
            return ret;
        }

        /// <summary>
        /// Start to play sound test
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>-1(Fail) or MAX playing count(Success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int StartSoundTest()
        {
            // Logged before the access check, so the message appears even for a caller that is
            // then refused.
            Log.Info(LogTag, "StartSoundTest start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Returned untouched: per the summary, -1 for failure or the maximum playing count on
            // success.
            return Interop.AcmApi.StartSoundTest();
        }

        /// <summary>
        /// Stop playing sound test
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>true(Success) otherwise -1(Fail)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int StopSoundTest()
        {
            Log.Info(LogTag, "StopSoundTest start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }
            // Native result returned as is; per the summary, -1 reports failure.
            return Interop.AcmApi.StopSoundTest();
        }

        /// <summary>
        /// Check whether network speaker is enabled
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>0(Fail) or 1(Success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static bool FlagEnableNetworkSpeaker()
        {
            Log.Info(LogTag, "FlagEnableNetworkSpeaker start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // The interop declaration supplies the bool; no further mapping happens here.
            return Interop.AcmApi.FlagEnableNetworkSpeaker();
        }

        /// <summary>
        /// Get speakers and profiles information
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>false(Fail) otherwise true(Success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static bool CanEnterMultiroomLinkSettings()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Native verdict returned directly once access is granted.
            return Interop.AcmApi.CanEnterMultiroomLinkSettings();
        }


        /// <summary>
        /// Is Allow select Multiroom-Link
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>False(Not Allowed), True(Allowed)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static bool CanSelectMultiroomLink()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Native verdict returned directly; false means selection is not allowed.
            return Interop.AcmApi.CanSelectMultiroomLink();
        }

        /// <summary>
        /// Is running state of ACM Service
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>False(Not Runing), True(Running)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static bool bisAcmServiceLaunched()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Reports whether the service is running; the result is not cached, so each call
            // queries native code again.
            return Interop.AcmApi.bisAcmServiceLaunched();
        }

        /// <summary>
        /// PreSelect Multiroom link
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>False(Can't Change state), True(Changed)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static bool PreSelectMultiroomlink()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Native call may change state; false means the state could not be changed.
            return Interop.AcmApi.PreSelectMultiroomlink();
        }

        /// <summary>
        /// Is Allow cancel Multiroom-Link
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>False(Notify), True(try to stop)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static bool CanCancelMultiroomLink()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }
            // Native verdict returned directly after the access check.
            return Interop.AcmApi.CanCancelMultiroomLink();
        }

        /// <summary>
        /// Disable Surround and Sound mode register
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>false(Fail) otherwise true(Success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int DisableSurround()
        {
            Log.Info(LogTag, "DisableSurround start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Returns the native int as is; the summary describes it in bool terms, so callers
            // compare against the native convention.
            return Interop.AcmApi.DisableSurround();
        }

        /// <summary>
        /// Disable Qsymphony(3D sound) and Set AUDIO_ENDPOINT_DRC_DISABLE (Suppress DAPiv2 cannot be set)
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>false(Fail) otherwise true(Success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int DisableQSymphonyAndResumeSingle()
        {
            Log.Info(LogTag, "DisableSurround start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Returns the native int unchanged after the same access gate.
            return Interop.AcmApi.DisableQSymphonyAndResumeSingle();
        }

        /// <summary>
        /// Get speakers and profiles information
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>Group information (NetSpktListInfo list)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static NetSpkListInfo[] GetNetSpkListInfo(out int listCount)
        {
            Log.Info(LogTag, "GetNetSpkListInfo start 1008");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            listCount = -1;

            // The buffer holds 50 records of Marshal.SizeOf<internal_NetSpkListInfo>() bytes each,
            // while counts above 20 are rejected below.
            int size = global::System.Runtime.InteropServices.Marshal.SizeOf<internal_NetSpkListInfo>() * 50;
            global::System.IntPtr ptr = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            Log.Info(LogTag, "malloc 50 size of node");
            // The native call fills the buffer with consecutive records and returns how many it
            // wrote.
            listCount = Interop.AcmApi.GetNetSpkListInfoArray(ptr);

            // Counts outside 1 to 20 are treated as no data: the buffer is freed and one zeroed
            // placeholder is returned while listCount keeps the raw value, so callers must test
            // listCount rather than the array length. Example: a native return of 0 gives
            // listCount 0 and an array of length 1.
            if (listCount < 1 || listCount > 20)
            {
                global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                // The placeholder's m_SpeakerList is never assigned and stays null; its strings
                // are set to empty rather than left null.
                NetSpkListInfo[] speakerList = new NetSpkListInfo[1];
                speakerList[0].m_nID = 0;
                speakerList[0].m_nSelected = 0;
                speakerList[0].m_nUpdate = 0;
                speakerList[0].m_strListName = "";
                speakerList[0].m_nType = 0;
                speakerList[0].m_strSpeakerType = "";
                speakerList[0].m_nSpeakerCount = 0;

                return speakerList;
            }

            // Records are first copied into managed structs so the unmanaged buffer can be freed
            // before any string decoding.
            internal_NetSpkListInfo[] tempList = new internal_NetSpkListInfo[listCount];

            for (int i = 0; i < listCount; i++)
            {
                // Record i starts at ptr + i × record size, computed in 64 bits through ToInt64.
                // Example: record 2 begins two record sizes past ptr.
                global::System.IntPtr item = new global::System.IntPtr(ptr.ToInt64() + global::System.Runtime.InteropServices.Marshal.SizeOf<internal_NetSpkListInfo>() * i);
                tempList[i] = (internal_NetSpkListInfo)global::System.Runtime.InteropServices.Marshal.PtrToStructure<internal_NetSpkListInfo>(item);
            }
            // After this free only tempList holds the data; ptr must not be read again.
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            NetSpkListInfo[] realList = new NetSpkListInfo[listCount];
            // Stride through the packed speaker bytes of each list record: 183 with the Pack = 1
            // layout of NetSpkInfo.
            int sizeofSpkInfo = global::System.Runtime.InteropServices.Marshal.SizeOf<NetSpkInfo>();

            for (int i = 0; i < listCount; i++)
            {
                unsafe
                {
                    // Fixed buffers cannot be turned into strings directly, so bytes of the list
                    // name field are first copied into a managed array.
                    byte[] buffer = new byte[MaxSpeakerNameSize];
                    fixed (byte* dst = tempList[i].m_strListName)
                    {
                        for (int copy = 0; copy < MaxSpeakerNameSize; copy++)
                        {
                            buffer[copy] = dst[copy];
                        }
                    }

                    // StreamReader decodes the bytes as UTF-8 by default, then every NUL is
                    // removed; non-NUL bytes after the first NUL are kept and joined. Example: the
                    // bytes of "Living" followed by 59 zeros become "Living".
                    StreamReader reader = new StreamReader(new MemoryStream(buffer));
                    realList[i].m_strListName = reader.ReadToEnd().Replace("\0", "");

                    // The speaker type is decoded the same way over its 23-byte field.
                    buffer = new byte[MaxSpeakerTypeSize];
                    fixed (byte* dst = tempList[i].m_strSpeakerType)
                    {
                        for (int copy = 0; copy < MaxSpeakerTypeSize; copy++)
                        {
                            buffer[copy] = dst[copy];
                        }
                    }

                    reader = new StreamReader(new MemoryStream(buffer));
                    realList[i].m_strSpeakerType = reader.ReadToEnd().Replace("\0", "");

                    // Scalar fields are copied directly; m_nUpdate is not copied and stays 0 in
                    // the result.
                    realList[i].m_nID = tempList[i].m_nID;
                    realList[i].m_nSelected = tempList[i].m_nSelected;
                    realList[i].m_nType = tempList[i].m_nType;
                    realList[i].m_nSpeakerCount = tempList[i].m_nSpeakerCount;
                    // The managed speaker array is sized by the native m_nSpeakerCount, and that
                    // same count bounds the copy loop below.
                    realList[i].m_SpeakerList = new NetSpkInfo[realList[i].m_nSpeakerCount];
                    // src points at the start of the packed speaker bytes inside list record i;
                    // speaker k occupies bytes k × 183 through k × 183 + 182.
                    fixed (byte* src = tempList[i].m_SpeakerList)
                    {

                        for (int k = 0; k < realList[i].m_nSpeakerCount; k++)
                        {
                            fixed (byte* dst = realList[i].m_SpeakerList[k].m_strMac)
                            {
                                // MAC bytes come from offset 0 of speaker record k and are written
                                // into the pinned fixed buffer of the managed struct.
                                for (int copy = 0; copy < SpeakerMacSize; copy++)
                                {
                                    dst[copy] = src[k * sizeofSpkInfo + copy];
                                }
                            }

                            fixed (byte* dst = realList[i].m_SpeakerList[k].m_strP2pMac)
                            {
                                for (int copy = 0; copy < SpeakerMacSize; copy++)
                                {
                                    // P2P MAC sits at offset 6 of the speaker record; for k = 1
                                    // that reads src[183 + 6 + copy].
                                    dst[copy] = src[k * sizeofSpkInfo + SpeakerMacSize + copy];
                                }
                            }

                            buffer = new byte[MaxSpeakerNameSize];
                            for (int copy = 0; copy < MaxSpeakerNameSize; copy++)
                            {
                                // Name begins at 2 × 6 = 12 within the speaker record.
                                buffer[copy] = src[k * sizeofSpkInfo + 2 * SpeakerMacSize + copy];
                            }

                            reader = new StreamReader(new MemoryStream(buffer));
                            realList[i].m_SpeakerList[k].m_strName = reader.ReadToEnd().Replace("\0", "");

                            buffer = new byte[MaxSpeakerModelNameSize];
                            for (int copy = 0; copy < MaxSpeakerModelNameSize; copy++)
                            {
                                // Model name begins at 12 + 65 = 77 within the speaker record.
                                buffer[copy] = src[k * sizeofSpkInfo + 2 * SpeakerMacSize + MaxSpeakerNameSize + copy];
                            }

                            reader = new StreamReader(new MemoryStream(buffer));
                            realList[i].m_SpeakerList[k].m_strModelName = reader.ReadToEnd().Replace("\0", "");

                            buffer = new byte[MaxSpeakerIconPathSize];
                            for (int copy = 0; copy < MaxSpeakerIconPathSize; copy++)
                            {
                                // Icon path begins at 77 + 33 = 110 and runs 73 bytes to the
                                // record end at 183.
                                buffer[copy] = src[k * sizeofSpkInfo + 2 * SpeakerMacSize + MaxSpeakerNameSize + MaxSpeakerModelNameSize + copy];
                            }

                            reader = new StreamReader(new MemoryStream(buffer));
                            realList[i].m_SpeakerList[k].m_strIconPath = reader.ReadToEnd().Replace("\0", "");

                            // Each decoded speaker is written to standard output as one line.
                            global::System.Console.WriteLine(realList[i].m_SpeakerList[k].m_strName + "::" + realList[i].m_SpeakerList[k].m_strModelName + "::" + realList[i].m_SpeakerList[k].m_strIconPath);
                        }
                    }

                    // Each list also writes one summary line with its two names and four scalar
                    // fields.
                    global::System.Console.Write(realList[i].m_strListName + ":" + realList[i].m_strSpeakerType + ":");
                    global::System.Console.Write(": {0}, {1}, {2}, {3},\n", realList[i].m_nID, realList[i].m_nSelected, realList[i].m_nType, realList[i].m_nSpeakerCount);
                }
            }
            Log.Info(LogTag, "GetNetSpkListInfo end");
            // On this path the array length equals listCount, between 1 and 20.
            return realList;
        }

        /// <summary>
        /// Get speakers node information
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>NetSpkNodeInfo list</returns>
        /// <since_tizen> 4 </since_tizen>
        public static unsafe NetSpkNodeInfo[] GetNetSpkNodeList(out int listCount)
        {
            Log.Info(LogTag, "GetNetSpkNodeList start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            listCount = -1;
            // Fifty 136-byte node records, 6800 bytes, are reserved for the native fill.
            int size = global::System.Runtime.InteropServices.Marshal.SizeOf<internal_NetSpkNodeInfo>() * 50;
            global::System.IntPtr ptr = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            // The native call returns the number of node records it wrote into the buffer.
            listCount = Interop.AcmApi.GetNetSpkNodeListArray(ptr);
            Log.Info(LogTag, "GetNetSpkListInfo " + listCount.ToString());

            // Zero or negative counts free the buffer and return one placeholder node; listCount
            // keeps the raw value, so callers test it rather than the array length.
            if (listCount < 1)
            {
                global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                NetSpkNodeInfo[] nodeList = new NetSpkNodeInfo[1];

                // New struct storage is already zero; these loops and assignments keep the
                // placeholder all zeros, and the two strings are set to empty rather than left
                // null.
                fixed (byte* dst = nodeList[0].m_strMac)
                {
                    for (int copy = 0; copy < SpeakerMacSize; copy++)
                    {
                        dst[copy] = 0x00;// memset
                    }
                }

                fixed (byte* dst = nodeList[0].m_ucGroupFeature)
                {
                    for (int copy = 0; copy < 2; copy++)
                    {
                        dst[copy] = 0x00;// memset
                    }
                }

                fixed (byte* dst = nodeList[0].m_frameGroupFeature)
                {
                    for (int copy = 0; copy < 2; copy++)
                    {
                        dst[copy] = 0x00;// memset
                    }
                }

                nodeList[0].m_nIP = 0;
                nodeList[0].m_deviceType = 0;
                nodeList[0].m_nConfigID = 0;
                nodeList[0].m_nMultiSpeakerConfigID = 0;
                nodeList[0].m_nMultiChannelConfigID = 0;
                nodeList[0].m_nSoundBarConfigID = 0;
                nodeList[0].m_nLastGroupConfigID = 0;
                nodeList[0].m_strModelName = "";
                nodeList[0].m_strName = "";

                return nodeList;
            }

            internal_NetSpkNodeInfo[] tempList = new internal_NetSpkNodeInfo[listCount];
            for (int i = 0; i < listCount; i++)
            {
                // Node i is read from ptr + i × 136, the explicit Size of internal_NetSpkNodeInfo.
                global::System.IntPtr item = new global::System.IntPtr(ptr.ToInt64() + global::System.Runtime.InteropServices.Marshal.SizeOf<internal_NetSpkNodeInfo>() * i);
                tempList[i] = (internal_NetSpkNodeInfo)global::System.Runtime.InteropServices.Marshal.PtrToStructure<internal_NetSpkNodeInfo>(item);
            }
            // Freed once every node sits in tempList; decoding below works only on managed copies.
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

            NetSpkNodeInfo[] realList = new NetSpkNodeInfo[listCount];

            for (int i = 0; i < listCount; i++)
            {
                // Source and destination fixed buffers are pinned together so bytes can be copied
                // pointer to pointer; pinning realList[i] keeps the managed array from moving
                // during the copy.
                fixed (byte* src = tempList[i].m_strMac)
                {
                    fixed (byte* dst = realList[i].m_strMac)
                    {
                        for (int copy = 0; copy < SpeakerMacSize; copy++)
                        {
                            dst[copy] = src[copy];
                        }
                    }
                }

                // Both two-byte feature fields are copied verbatim, with no interpretation.
                fixed (byte* src = tempList[i].m_ucGroupFeature)
                {
                    fixed (byte* dst = realList[i].m_ucGroupFeature)
                    {
                        for (int copy = 0; copy < 2; copy++)
                        {
                            dst[copy] = src[copy];
                        }
                    }
                }

                fixed (byte* src = tempList[i].m_frameGroupFeature)
                {
                    fixed (byte* dst = realList[i].m_frameGroupFeature)
                    {
                        for (int copy = 0; copy < 2; copy++)
                        {
                            dst[copy] = src[copy];
                        }
                    }
                }

                // Model name bytes are copied out and decoded through a UTF-8 StreamReader with
                // every NUL removed, as in GetNetSpkListInfo.
                byte[] buffer = new byte[MaxSpeakerModelNameSize];
                fixed (byte* dst = tempList[i].m_strModelName)
                {
                    for (int copy = 0; copy < MaxSpeakerModelNameSize; copy++)
                    {
                        buffer[copy] = dst[copy];
                    }
                }

                StreamReader reader = new StreamReader(new MemoryStream(buffer));
                realList[i].m_strModelName = reader.ReadToEnd().Replace("\0", "");

                // The 65-byte name field is decoded the same way.
                buffer = new byte[MaxSpeakerNameSize];
                fixed (byte* dst = tempList[i].m_strName)
                {
                    for (int copy = 0; copy < MaxSpeakerNameSize; copy++)
                    {
                        buffer[copy] = dst[copy];
                    }
                }

                reader = new StreamReader(new MemoryStream(buffer));
                realList[i].m_strName = reader.ReadToEnd().Replace("\0", "");

                // Scalar fields copy one to one, so every field of the native node is carried into
                // the result.
                realList[i].m_nIP = tempList[i].m_nIP;
                realList[i].m_deviceType = tempList[i].m_deviceType;
                realList[i].m_nConfigID = tempList[i].m_nConfigID;
                realList[i].m_nMultiSpeakerConfigID = tempList[i].m_nMultiSpeakerConfigID;
                realList[i].m_nMultiChannelConfigID = tempList[i].m_nMultiChannelConfigID;
                realList[i].m_nSoundBarConfigID = tempList[i].m_nSoundBarConfigID;
                realList[i].m_nLastGroupConfigID = tempList[i].m_nLastGroupConfigID;

                // One line per node is written to standard output with its names and IDs.
                global::System.Console.Write(realList[i].m_strModelName + ":" + realList[i].m_strName + ":");
                global::System.Console.Write(": {0}, {1}, {2}, {3},{4}, {5}\n", realList[i].m_nIP, realList[i].m_nConfigID,
                    realList[i].m_nMultiSpeakerConfigID, realList[i].m_nMultiChannelConfigID,
                    realList[i].m_nSoundBarConfigID, realList[i].m_nLastGroupConfigID);
            }
            Log.Info(LogTag, "GetNetSpkListInfo end");
            return realList;
        }

        /// <summary>
        /// Update the current connection type for speakers, stereo pair ordering information
        /// </summary>
        /// <param name="spkList">Speakers' connection type and setting ID information</param>
        /// <returns>0(success), 1(fail)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int GetSpksConnectionType(ref NetSpkSettingNodInfo[] spkList)
        {
            Log.Info(LogTag, "GetSpksConnectionType start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // A null spkList throws NullReferenceException here, and an empty one throws
            // IndexOutOfRangeException at spkList[0], both before any unmanaged memory is
            // allocated.
            Log.Info(LogTag, "GetSpksConnectionType list size " + spkList.Length.ToString());
            // Marshalled size of one entry, 86 bytes for NetSpkSettingNodInfo, used as the stride
            // for packing.
            int sizeOfSpkList = global::System.Runtime.InteropServices.Marshal.SizeOf(spkList[0]);
            // One contiguous block holds all entries. Example: three entries need 3 × 86 = 258
            // bytes.
            global::System.IntPtr ptr = global::System.Runtime.InteropServices.Marshal.AllocHGlobal((int)checked(sizeOfSpkList * (uint)spkList.Length));
            global::System.IntPtr intPtr = ptr;
            // The loop advances intPtr by one entry each pass, so entry i lands at ptr + i × 86.
            for (int i = 0; i < spkList.Length; i++, intPtr = new global::System.IntPtr(intPtr.ToInt64() + (long)sizeOfSpkList))
            {
                // fDeleteOld is false because the freshly allocated block holds no earlier
                // structure whose contents would need releasing.
                global::System.Runtime.InteropServices.Marshal.StructureToPtr(spkList[i], intPtr, false);
            }
            // Native code receives the packed block and the entry count; nothing it writes into
            // the block is copied back to spkList, even though the parameter is passed by ref.
            int rtn = Interop.AcmApi.GetSpksConnectionType(ptr, spkList.Length);
            Log.Info(LogTag, "GetSpksConnectionType" + rtn.ToString());
            // The block is freed right after the call and is not kept by this class.
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

            return rtn;
        }

        /// <summary>
        /// Update the current connection type for speakers, based on MultiroomID
        /// </summary>
        /// <param name="multiroomId">the current Multiroom ID (navigation_gdm_multiroom_id)</param>
        /// <returns>false(failed), 0(stand alone), 1(StereoPair), 2(MultiSpeaker), 3(OneChannel multiroom)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int GetSpksConnectionTypeByID(int multiroomId)
        {
            try
            {
                // Access check before the ID reaches native code.
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Per the summary the result is 0 to 3 for the connection kinds; it is returned
            // without mapping.
            return Interop.AcmApi.GetSpksConnectionTypeByID(multiroomId);
        }

        /// <summary>
        /// Resume the last Q-symphony config, using the currently stored multiroom ID. 
        /// Session is closed after Q-symphony is started when nPushDirect is TRUE, 
        /// otherwise the volume gui is returned when doing mpd connection
        /// </summary>
        /// <param name="spkList">the stored speaker information (NetSpkSettingNodInfo)</param>
        /// <returns>-1:falied. 0 success</returns> 
/// <since_tizen> 4 </since_tizen>
        public static int ResumeLastQSymphonyConfig(ref NetSpkSettingNodInfo[] spkList)
        {
            Log.Info(LogTag, "StartNetworkSpeaker start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Same packing as GetSpksConnectionType: one block of 86-byte entries written with
            // StructureToPtr, with the same null and empty-array behaviour.
            Log.Info(LogTag, "StartNetworkSpeaker list size " + spkList.Length.ToString());
            int sizeOfSpkList = global::System.Runtime.InteropServices.Marshal.SizeOf(spkList[0]);
            global::System.IntPtr ptr = global::System.Runtime.InteropServices.Marshal.AllocHGlobal((int)checked(sizeOfSpkList * (uint)spkList.Length));
            global::System.IntPtr intPtr = ptr;
            for (int i = 0; i < spkList.Length; i++, intPtr = new global::System.IntPtr(intPtr.ToInt64() + (long)sizeOfSpkList))
            {
                global::System.Runtime.InteropServices.Marshal.StructureToPtr(spkList[i], intPtr, false);
            }
            // The native result is returned after the block is freed; spkList is not updated from
            // the block.
            int rtn = Interop.AcmApi.ResumeLastQSymphonyConfig(ptr, spkList.Length);
            Log.Info(LogTag, "ResumeLastQSymphonyConfig " + rtn.ToString());
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            return rtn;
        }

        /// <summary>
        /// Start Network speaker
        /// </summary>
        /// <param name="nMode">a mode(launch alone or launch group)</param>
        /// <param name="spkList">speakers and profiles information</param>
        /// <param name="nStartReason">Start reason</param> 
        /// <returns>0(success), -1(invalid ID or setting light Speaker), -2(not match with standard), -3(already running)</returns>
/// <since_tizen> 4 </since_tizen>
        public static int StartNetworkSpeaker(int nMode, ref NetSpkSettingNodInfo[] spkList, int nStartReason)
        {
            Log.Info(LogTag, "StartNetworkSpeaker start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            Log.Info(LogTag, "StartNetworkSpeaker list size " + spkList.Length.ToString());
            // Entries are packed the same way as in GetSpksConnectionType before the start
            // request.
            int sizeOfSpkList = global::System.Runtime.InteropServices.Marshal.SizeOf(spkList[0]);
            global::System.IntPtr ptr = global::System.Runtime.InteropServices.Marshal.AllocHGlobal((int)checked(sizeOfSpkList * (uint)spkList.Length));
            global::System.IntPtr intPtr = ptr;
            for (int i = 0; i < spkList.Length; i++, intPtr = new global::System.IntPtr(intPtr.ToInt64() + (long)sizeOfSpkList))
            {
                global::System.Runtime.InteropServices.Marshal.StructureToPtr(spkList[i], intPtr, false);
            }
            // nMode and nStartReason pass through unchecked alongside the packed entries and their
            // count.
            int rtn = Interop.AcmApi.startNetworkSpeaker(nMode, ptr, spkList.Length, nStartReason);
            Log.Info(LogTag, "StartNetworkSpeaker " + rtn.ToString());
            // Freed before returning; per the summary, negative results distinguish the failure
            // kinds.
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

            return rtn;
        }

        /// <summary>
        /// Stop Network speaker
        /// </summary>
        /// <param name="nStopReason">Stop reason</param>
        /// <returns>False(Fail), True(Success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int StopNetworkSpeaker(int nStopReason)
        {
            Log.Info(LogTag, "StopNetworkSpeaker start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // The stop reason is forwarded unchecked and the native result is logged and returned.
            int rtn = Interop.AcmApi.StopNetworkSpeaker(nStopReason);
            Log.Info(LogTag, "StopNetworkSpeaker " + rtn.ToString());
            return rtn;
        }

        /// <summary>
        /// Get surround channel number
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>-1(Fail), Others(success)</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int GetSurroundChannelNumber()
        {
            Log.Info(LogTag, "GetSurroundChannelNumber start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Per the summary, -1 reports failure; other values are the channel number.
            int rtn = Interop.AcmApi.GetSurroundChannelNumber();
            Log.Info(LogTag, "GetSurroundChannelNumber " + rtn.ToString());
            return rtn;
        }

        /// <summary>
        /// Set change name of speaker
        /// </summary>
        /// <param name="mac">a mac address</param>
        /// <param name="ip">a IP address</param>
        /// <param name="spkName">a name</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void SetNetSpkName(byte[] mac, int ip, string spkName)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }
            // spkName goes to the interop layer as a managed string; its length is not compared
            // with MaxSpeakerNameSize here.
            Interop.AcmApi.SetNetSpkName(mac, ip, spkName);

        }

        /// <summary>
        /// Set reset speaker volume - default value
        /// </summary>
        /// <param name="mac">a  mac address</param>
        /// <param name="nIP">a IP address</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void ResetNetSpkVolume(byte[] mac, int nIP)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // No result is returned to the caller; only the access check can raise an error from
            // this method.
            Interop.AcmApi.ResetNetSpkVolume(mac, nIP);
        }

        /// <summary>
        /// Set volume up of speaker
        /// </summary>
        /// <param name="mac">a mac address</param>
        /// <param name="nIP">a IP address</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void IncreaseNetSpkVolume(byte[] mac, int nIP)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Same shape as ResetNetSpkVolume: access check, then a fire-and-forget native call.
            Interop.AcmApi.IncreaseNetSpkVolume(mac, nIP);
        }

        /// <summary>
        /// Set volume down of speaker
        /// </summary>
        /// <param name="mac">a mac addr [IN]</param>
        /// <param name="nIP">a IP address [IN]</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void DecreaseNetSpkVolume(byte[] mac, int nIP)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // Mirrors IncreaseNetSpkVolume for lowering the volume.
            Interop.AcmApi.DecreaseNetSpkVolume(mac, nIP);
        }

        /// <summary>
        /// Get volume of speaker
        /// </summary>
        /// <param name="mac">a mac addr</param>
        /// <param name="nIP">a IP address</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void GetNetSpkVolume(byte[] mac, int nIP)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // This method returns void, so no volume value reaches its caller from here.
            Interop.AcmApi.GetNetSpkVolume(mac, nIP);
        }

        /// <summary>
        /// Set get volume of speakers
        /// </summary>
        /// <param name="spkList">NetSpkSettingNodInfo</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void GetNetSpkVolumeList(ref NetSpkSettingNodInfo[] spkList)
        {
            Log.Info(LogTag, "GetNetSpkVolumeList start");
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            Log.Info(LogTag, "GetNetSpkVolumeList list size " + spkList.Length.ToString());
            // Same 86-byte entry packing as the other list methods, with the same null and
            // empty-array behaviour.
            int sizeOfSpkList = global::System.Runtime.InteropServices.Marshal.SizeOf(spkList[0]);
            global::System.IntPtr ptr = global::System.Runtime.InteropServices.Marshal.AllocHGlobal((int)checked(sizeOfSpkList * (uint)spkList.Length));
            global::System.IntPtr intPtr = ptr;
            for (int i = 0; i < spkList.Length; i++, intPtr = new global::System.IntPtr(intPtr.ToInt64() + (long)sizeOfSpkList))
            {
                global::System.Runtime.InteropServices.Marshal.StructureToPtr(spkList[i], intPtr, false);
            }
            // The native call's result is not captured; the block is freed right after.
            Interop.AcmApi.GetNetSpkVolumeList(ptr, spkList.Length);
            Log.Info(LogTag, "GetNetSpkVolumeList");
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
        }

        /// <summary>
        /// Set volume of speaker
        /// </summary>
        /// <param name="mac">a mac address</param>
        /// <param name="nIP">a IP address</param>
        /// <param name="nValue">The volume level</param>
        /// <returns>void</returns>
/// <since_tizen> 4 </since_tizen>
        public static void SetNetSpkVolume(byte[] mac, int nIP, int nValue)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // nValue is forwarded without a range check.
            Interop.AcmApi.SetNetSpkVolume(mac, nIP, nValue);
        }

        /// <summary>
        /// Update multiroom streaming group by ListID
        /// </summary>
        /// <param name="speakerListItemID">TFTP ID</param>
        /// <param name="pushDirect">Backup only group items or event sending</param>
        /// <param name="showLoading">[IN] showLoading</param>
        /// <returns>true(Success) otherwise fail</returns>
/// <since_tizen> 4 </since_tizen>
        public static int StartNetworkSpeakerByID(int speakerListItemID, bool pushDirect, bool showLoading)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            // The two flags and the ID are forwarded as given; the native result is returned.
            return Interop.AcmApi.StartNetworkSpeakerByID(speakerListItemID, pushDirect, showLoading);
        }

        /// <summary>
        /// Get the group information of speakers using Aias
        /// </summary>
        /// <param name="groupName">The string type for group name</param>
        /// <param name="speakerType">The string type for Speaker type</param>
        /// <param name="speakerCount">speaker counts</param>
        /// <returns>NetSpkInfo list</returns>
/// <since_tizen> 4 </since_tizen>
        public static NetSpkInfo[] GetActiveNetSpkInfo(out string groupName, out string speakerType, out int speakerCount)
        {
            // Runs the access check without the try wrapper; the effect on exceptions is the same
            // as elsewhere.
            CheckSecurityAccess();
            // Three unmanaged buffers: 128 bytes for the group name, 23 for the speaker type and
            // room for MaxSpeakerCountInGroup records of 183 bytes, 915 in all.
            global::System.IntPtr pGroupName = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(MaxSpeakerListNameSize);
            global::System.IntPtr pSpeakerType = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(MaxSpeakerTypeSize);
            global::System.IntPtr pSpeakerInfo = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(global::System.Runtime.InteropServices.Marshal.SizeOf<internal_NetSpkInfo>() * MaxSpeakerCountInGroup);

            // Native code fills all three buffers and returns the number of speaker records
            // written.
            speakerCount = Interop.AcmApi.GetActiveNetSpkInfoArray(pGroupName, pSpeakerType, pSpeakerInfo);
            // Only -1 throws; a count of 0 continues and yields an empty speaker array.
            if (speakerCount == -1)
            {
                throw new global::System.InvalidOperationException("Normal operation failed");
            }
            internal_NetSpkInfo[] tempList = new internal_NetSpkInfo[speakerCount];

            for (int i = 0; i < speakerCount; i++)
            {
                // Record i is read from pSpeakerInfo + i × 183.
                tempList[i] = (internal_NetSpkInfo)global::System.Runtime.InteropServices.Marshal.PtrToStructure<internal_NetSpkInfo>(new global::System.IntPtr(pSpeakerInfo.ToInt64() + i * global::System.Runtime.InteropServices.Marshal.SizeOf<internal_NetSpkInfo>()));
            }
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(pSpeakerInfo);
            // PtrToStringAnsi stops at the first NUL, so these two strings need no NUL stripping,
            // unlike the fixed fields decoded below.
            groupName = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pGroupName);
            speakerType = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pSpeakerType);
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(pGroupName);
            global::System.Runtime.InteropServices.Marshal.FreeHGlobal(pSpeakerType);

            NetSpkInfo[] realList = new NetSpkInfo[speakerCount];

            for (int i = 0; i < speakerCount; i++)
            {
                unsafe
                {
                    // Stacked fixed statements pin source and destination so ByteArrayPointerCopy
                    // can copy the six MAC bytes.
                    fixed (byte* src = tempList[i].m_strMac)
                    fixed (byte* dst = realList[i].m_strMac)
                    {
                        ByteArrayPointerCopy(src, 0, dst, 0, SpeakerMacSize);
                    }

                    fixed (byte* src = tempList[i].m_strP2pMac)
                    fixed (byte* dst = realList[i].m_strP2pMac)
                    {
                        ByteArrayPointerCopy(src, 0, dst, 0, SpeakerMacSize);
                    }

                    // Name, model name and icon path are decoded through a UTF-8 StreamReader with
                    // every NUL byte removed, as in GetNetSpkListInfo.
                    byte[] buffer = new byte[MaxSpeakerNameSize];
                    fixed (byte* dst = tempList[i].m_strName)
                    {
                        for (int copy = 0; copy < MaxSpeakerNameSize; copy++)
                        {
                            buffer[copy] = dst[copy];
                        }
                    }

                    StreamReader reader = new StreamReader(new MemoryStream(buffer));
                    realList[i].m_strName = reader.ReadToEnd().Replace("\0", "");

                    buffer = new byte[MaxSpeakerModelNameSize];
                    fixed (byte* dst = tempList[i].m_strModelName)
                    {
                        for (int copy = 0; copy < MaxSpeakerModelNameSize; copy++)
                        {
                            buffer[copy] = dst[copy];
                        }
                    }

                    reader = new StreamReader(new MemoryStream(buffer));
                    realList[i].m_strModelName = reader.ReadToEnd().Replace("\0", "");

                    buffer = new byte[MaxSpeakerIconPathSize];
                    fixed (byte* dst = tempList[i].m_strIconPath)
                    {
                        for (int copy = 0; copy < MaxSpeakerIconPathSize; copy++)
                        {
                            buffer[copy] = dst[copy];
                        }
                    }

                    reader = new StreamReader(new MemoryStream(buffer));
                    realList[i].m_strIconPath = reader.ReadToEnd().Replace("\0", "");
                }
            }

            return realList;
        }

        /// <summary>
        /// Get speakers and profiles information
        /// </summary>
        /// <param name="NA">void</param>
        /// <returns>Array of NetSpktListInfo</returns>
/// <since_tizen> 4 </since_tizen>
        private static int GetNetSpkListInfoArrayOnly(ref NetSpkListInfo[] speakerList, out int number)
        {
            int rtn = -1;
            // A 2000-byte managed buffer is handed to native code by ref together with the out
            // count.
            byte[] list = new byte[2000];
            rtn = Interop.AcmApi.GetNetSpkListInfoArrayOnly(ref list, out number);
            // -1 throws InvalidOperationException; any other value drives the loop below.
            if (rtn == -1)
            {
                throw new global::System.InvalidOperationException("Normal operation failed");
            }
            // speakerList must already hold at least rtn entries, or indexing throws
            // IndexOutOfRangeException.
            for (int i = 0; i < rtn; i++)
            {
                // BitConverter reads ints in the machine's byte order from buffer offsets 0, 4 and
                // 8.
                speakerList[i].m_nID = BitConverter.ToInt32(list, 0);
                speakerList[i].m_nSelected = BitConverter.ToInt32(list, sizeof(int));
                speakerList[i].m_nUpdate = BitConverter.ToInt32(list, sizeof(int) * 2);
                global::System.Console.WriteLine();
            }
            return rtn;
        }

        /// <summary>
        /// ByteArrayCopy
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sourceOffset"></param>
        /// <param name="target"></param>
        /// <param name="targetOffset"></param>
        /// <param name="count"></param>
/// <since_tizen> 4 </since_tizen>
        private static unsafe void ByteArrayCopy(byte[] source, int sourceOffset, byte[] target, int targetOffset, int count)
        {
            // Argument problems raise plain System.Exception with a message, not ArgumentException
            // types, so catch clauses must target Exception.
            if (source == null || target == null)
            {
                throw new global::System.Exception("ArgumentException: null");
            }

            if ((sourceOffset < 0) || (targetOffset < 0) || (count < 0))
            {
                throw new global::System.Exception("ArgumentException < 0");
            }

            // Bounds are tested against the remaining length of each array. Example: a 10-byte
            // source with offset 4 allows a count up to 6; a count of 7 throws.
            if (((source.Length - sourceOffset) < count) || ((target.Length - targetOffset) < count))
            {
                throw new global::System.Exception("ArgumentException");
            }
            // Both arrays are pinned so raw pointers can walk them during the byte-by-byte copy.
            fixed (byte* pSource = source)
            fixed (byte* pTarget = target)
            {
                byte* pSrc = pSource + sourceOffset;
                byte* pTgt = pTarget + targetOffset;

                for (int i = 0; i < count; ++i)
                {
                    *pTgt = *pSrc;
                    pTgt++;
                    pSrc++;
                }
            }
        }

        /// <summary>
        /// ByteArrayPointerCopy
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sourceOffset"></param>
        /// <param name="target"></param>
        /// <param name="targetOffset"></param>
        /// <param name="count"></param>
/// <since_tizen> 4 </since_tizen>
        private static unsafe void ByteArrayPointerCopy(byte* source, int sourceOffset, byte* target, int targetOffset, int count)
        {
            // Only null and negative arguments are checked; pointers carry no length, so the
            // caller must make sure count bytes are valid at both addresses.
            if (source == null || target == null)
            {
                throw new global::System.Exception("ArgumentException: null");
            }

            if ((sourceOffset < 0) || (targetOffset < 0) || (count < 0))
            {
                throw new global::System.Exception("ArgumentException: < 0");
            }
            // Offsets are applied through long arithmetic on the addresses. Example: offsets 0 and
            // count 6 copy one MAC field.
            byte* source_ptr = (byte*)((long)source + sourceOffset);
            byte* target_ptr = (byte*)((long)target + targetOffset);

            for (int i = 0; i < count; ++i)
            {
                if (source_ptr == null || target_ptr == null)
                {
                    throw new global::System.Exception("ArgumentException: null");
                }
                *target_ptr = *source_ptr;
                target_ptr++;
                source_ptr++;
            }
        }

        #region Event

        /// <summary>
        /// Subscribe NAM service Event on demand basis
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        private static event EventHandler<MultiroomChangeEvent> MultiroomChangeEventHandlers;

        /// <summary>
        /// Event code the multiroom callback accepts; callbacks carrying any other code return
        /// without raising MultiroomChanged.
        /// </summary>
        private const int NAMSERVICE_MULTIROOM_STATE = 0x02020027;
        /// <summary>
        /// Holding the delegate in a static field keeps it reachable for as long as native code may
        /// call it.
        /// </summary>
        private static Interop.AcmApi.NamServiceCallback MultiroomChangeEventCallback;

        /// <summary>
        /// This event is raised whenever Multiroom configuration change like restart,group added or mini group.
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        public static event EventHandler<MultiroomChangeEvent> MultiroomChanged
        {
            add
            {
                // The native subscription is made only when the first handler arrives; later
                // handlers join the existing multicast delegate.
                if (MultiroomChangeEventHandlers == null)
                {
                    RegisterMultiroomChangeEvent();
                }

                MultiroomChangeEventHandlers += value;
            }

            remove
            {
                MultiroomChangeEventHandlers -= value;

                // When the last handler is removed the field becomes null and the native
                // subscription is dropped.
                if (MultiroomChangeEventHandlers == null)
                {
                    UnregisterMultiroomChangeEvent();
                }
            }
        }

        /// <summary>
        /// Register callback for Multiroom change event.
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        private static void RegisterMultiroomChangeEvent()
        {
            
            Log.Info(LogTag, "register event");
            // The callback is stored in the static field before subscribing, so the field
            // references the same delegate native code receives.
            MultiroomChangeEventCallback = (nEvent, pData, nDataLen) =>
            {
                Log.Info(LogTag, string.Format("11 event {0}", nEvent));
                // Other event codes are ignored here; NamServiceNotify is the path that receives
                // every code.
                if (nEvent != NAMSERVICE_MULTIROOM_STATE)
                {
                    return;
                }
                Log.Info(LogTag, string.Format("22 event {0}", nEvent));
                MultiroomChangeEvent changeEvent = new MultiroomChangeEvent();

                // The change type comes from the nDataLen argument; pData is not read.
                changeEvent.MultiroomChangeType = (uint) nDataLen;
                Log.Info(LogTag, string.Format("Index none PtrToStructure {0}", (uint) changeEvent.MultiroomChangeType));
                // Handlers are invoked with a null sender; the null-conditional skips the call if
                // every handler has been removed.
                MultiroomChangeEventHandlers?.Invoke(null, changeEvent);

            };

            Log.Error(LogTag, "register event to NAM");
            // Subscribes under the same key UnregisterMultiroomChangeEvent later passes to
            // unsubscribe; no access check runs on this path.
            Interop.AcmApi.SubscribeNamServiceCallback("FTS", MultiroomChangeEventCallback);
        }

        /// <summary>
        /// UnRegister callback for Multiroom change event
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        private static void UnregisterMultiroomChangeEvent()
        {
            // The check runs first, so a refused check throws before UnsubscribeNamServiceCallback
            // is reached.
            CheckSecurityAccess();
            Log.Info(LogTag, "unregister event");
            Interop.AcmApi.UnsubscribeNamServiceCallback("FTS");
        }

        /// <summary>
        /// Subscribe NAM service Event on demand basis
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        private static event EventHandler<NamServiceEvent> NamServiceEventHandlers;

        /// <summary>
        /// Kept in a static field for the same reason as MultiroomChangeEventCallback, so native
        /// code never calls a collected delegate.
        /// </summary>
        private static Interop.AcmApi.NamServiceCallback NamServiceEventCallback;

        /// <summary>
        /// Event is fired whenever there is a state change for NamService
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        public static event EventHandler<NamServiceEvent> NamServiceNotify
        {
            add
            {
                // First handler triggers the native subscription; later ones only join the
                // delegate list.
                if (NamServiceEventHandlers == null)
                {
                    RegisterNamServiceEventCallback();
                }

                NamServiceEventHandlers += value;
            }

            remove
            {
                NamServiceEventHandlers -= value;

                // Removing the last handler drops the native subscription.
                if (NamServiceEventHandlers == null)
                {
                    UnregisterNamServiceEventCallback();
                }
            }
        }

        /// <summary>
        /// Event listeners for Nam Service Callback
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        private static void RegisterNamServiceEventCallback()
        {
            Log.Info(LogTag, "register event");
            // Unlike the multiroom callback, every event code is forwarded: code, data pointer and
            // length are copied into a NamServiceEvent.
            NamServiceEventCallback = (nEvent, pData, nDataLen) =>
            {
                Log.Info(LogTag, string.Format("11 event {0}", nEvent));
                NamServiceEvent namEvent = new NamServiceEvent();
                namEvent.EventType = (uint) nEvent;
                // pData is passed on as the raw pointer; its bytes are not copied.
                namEvent.DataPtr = pData;
                namEvent.DataLen = (uint) nDataLen;
                Log.Info(LogTag, string.Format("Index none PtrToStructure {0}", (uint) namEvent.EventType));
                NamServiceEventHandlers?.Invoke(null, namEvent);
            };

            Log.Error(LogTag, "register event to NAM");
            // Subscribes under a different key from the multiroom subscription.
            Interop.AcmApi.SubscribeNamServiceCallback("NSA", NamServiceEventCallback);
        }

        /// <summary>
        ///  UnRegister callback for Nam Service Event
        /// </summary>
/// <since_tizen> 4 </since_tizen>
        private static void UnregisterNamServiceEventCallback()
        {
            // Access is checked before unsubscribing; a refusal throws before the native call.
            CheckSecurityAccess();
            Log.Info(LogTag, "unregister event");
            Interop.AcmApi.UnsubscribeNamServiceCallback("NSA");
        }

        #endregion
        /// <summary>
        /// Update multiroom streaming group by ListID
        /// </summary>
        /// <param name="vsid">VSID</param>
        /// <param name="speakerListItemID">TFTP ID</param>
        /// <param name="pushDirect">Backup only group items or event sending</param>
        /// <param name="showLoading">[IN] showLoading</param>
        /// <returns>true(Success) otherwise fail</returns>
/// <since_tizen> 4 </since_tizen>
        public static int Multiscreen_StartNetworkSpeakerByID(string vsid, int speakerListItemID, bool pushDirect, bool showLoading)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (global::System.ObjectDisposedException)
            {
                throw;
            }

            Log.Info(LogTag, "Multiscreen_StartNetworkSpeakerByID");
            // Same as StartNetworkSpeakerByID, with vsid passed first to the native call.
            return Interop.AcmApi.Multiscreen_StartNetworkSpeakerByID(vsid, speakerListItemID, pushDirect, showLoading);
        }

        /// <summary>
        /// This function shall updates smart things connection state to Soundbar, 
        /// so that any new request from app can be updated with a wait time and no duplicate speakerzone dialog is shown
        /// In smart things the speaker connection, v-sid establishment state are indications to soundbar 
        /// which means speaker connection is in progress and it takes a while to notify the application about the success/failure connection result.
        /// </summary>
        /// <param name="startComplete">Is a boolean flag which is TRUE for connection completed and False if Connection is in progress</param>
        /// <returns name="rtn">true(Success) otherwise fail</returns>
        /// <since_tizen> 4 </since_tizen>
        public static int NotifySmartThingConnectionToSoundbar(bool startComplete)
        {
            CheckSecurityAccess();
            int ret = -1;
            // -1 becomes an InvalidOperationException; any other value is returned.
            ret = Interop.AcmApi.NotifySmartThingConnectionToSoundbar(startComplete);
            if (ret == -1)
            {
                throw new global::System.InvalidOperationException("Normal operation failed");
            }

            return ret;
        }

    }

}
