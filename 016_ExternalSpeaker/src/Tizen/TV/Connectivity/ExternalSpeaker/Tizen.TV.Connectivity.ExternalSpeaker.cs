/*
 * Wraps the native BridgeAPI interop for an external speaker link with static methods that read
 * and change sound mode, woofer level, equalizer bands and speaker routing, set symphony values
 * and list networked speaker nodes. Every public method first logs the name of its caller, taken
 * from the stack, then runs CheckSSCSettings before calling native code. That check runs a Cynara
 * privilege check, whose state is set up lazily and kept in static fields, and then a system-info
 * feature flag check; either one can end the call with an exception. Setters that take enums check
 * the value against the enum's defined members before casting it to int for the native side. Two
 * events register a native callback when their first handler is added, and the delegates for those
 * callbacks are kept in static fields. Methods that return lists allocate unmanaged buffers, let
 * BridgeAPI fill them, copy the data into managed arrays and free the buffers before returning.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;
using BridgeAPI = Interop.BridgeAPI;

namespace Tizen.TV.Connectivity.ExternalSpeaker
{
    /// <summary>
    /// Static facade: it has no instance state, so all callers share the Cynara fields, the
    /// callback delegates and the event handler lists below.
    /// </summary>
    public class SSCBridgeAPI
    {
        /// <summary>
        /// class to get nodeInfo from swig.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public unsafe struct NetSpkNodeInfo
        {
            /// <summary>
            /// Six raw address bytes, copied byte by byte from the native record in GetSCL.
            /// </summary>
            public fixed byte m_strMac[6];
            /// <summary>
            /// Copied unchanged from the native record as an unsigned 32-bit value; it is not
            /// decoded here.
            /// </summary>
            public uint m_nIP;
            public int m_deviceType;
            public int m_nConfigID;
            public int m_nMultiSpeakerConfigID;
            public int m_nMultiChannelConfigID;
            public int m_nSoundBarConfigID;
            public int m_nLastGroupConfigID;
            public int m_Connecttype;
            public int m_eMode;
            public int m_Issymphony_capability;
            public int m_Stereoability;
            /// <summary>
            /// GetSCL fills this from a 33-byte native buffer with every NUL removed, so it never
            /// contains NUL characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string m_strModelName;
            /// <summary>
            /// GetSCL fills this from a 65-byte native buffer in the same way as the model name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string m_strName;
        }

        /// <summary>
        /// Mirror of the native node record used only for PtrToStructure in GetSCL. The offsets
        /// follow a byte-packed layout: MAC at 0, IP at 6, then each int 4 bytes after the previous
        /// one, model name at 50 and name at 83.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 0, Size = 134)]
        private unsafe struct internal_NetSpkNodeInfo
        {
            /// <summary>
            /// Fixed byte buffers keep the strings as raw bytes here, so GetSCL can decode them
            /// itself rather than rely on string marshalling.
            /// </summary>
            [FieldOffset(0)] public fixed byte m_strMac[6];
            [FieldOffset(0 + 6)] public uint m_nIP;
            [FieldOffset(4 + 6)] public int m_deviceType;
            [FieldOffset(8 + 6)] public int m_nConfigID;
            [FieldOffset(12 + 6)] public int m_nMultiSpeakerConfigID;
            [FieldOffset(16 + 6)] public int m_nMultiChannelConfigID;
            [FieldOffset(20 + 6)] public int m_nSoundBarConfigID;
            [FieldOffset(24 + 6)] public int m_nLastGroupConfigID;
            [FieldOffset(28 + 6)] public int m_Connecttype;
            [FieldOffset(32 + 6)] public int m_eMode;
            [FieldOffset(36 + 6)] public int m_Issymphony_capability;
            [FieldOffset(40 + 6)] public int m_Stereoability;
            [FieldOffset(44 + 6)] public fixed byte m_strModelName[33];
            [FieldOffset(77 + 6)] public fixed byte m_strName[65];
        }

        const string LOG_TAG = "SSCB_API";

        /// <summary>
        /// Passed as the session argument to every CynaraCheck call; nothing here reassigns it.
        /// </summary>
        private static string clientSession = "";
        /// <summary>
        /// Filled once by InitialiseCynaraCheck from the process's current security attribute file,
        /// then reused by every later privilege check.
        /// </summary>
        private static string smackLabel;
        /// <summary>
        /// User id from Cynara.GetUid, read once during initialisation and kept for all checks.
        /// </summary>
        private static string uid;
        /// <summary>
        /// Privilege name passed to CynaraCheck; CheckSecurityAccess also uses it as the message of
        /// the MethodAccessException it throws on denial.
        /// </summary>
        private static string privilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Becomes true only after every initialisation step succeeds, so a failed initialisation
        /// is tried again on the next privilege check.
        /// </summary>
        private static bool cynaraInitialised = false;

        /// <summary>
        /// Initialise Cynara related Things
        /// </summary>
        /// <exception cref="IOException">File Access failure</exception>
        private static void InitialiseCynaraCheck()
        {
            // A nonzero return from CynaraInitialize throws before any field is set, so the flag
            // stays false and the next call retries from the start.
            try
            {
                if (Cynara.CynaraInitialize(false) != 0)
                {
                    throw new UnauthorizedAccessException("Unable to Check Access, Try later");
                }
                // Can throw IOException if the file cannot be read; that also leaves the flag
                // false.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                // Set last, so a failure in either earlier step never marks the check as ready.
                cynaraInitialised = true;
            }
            catch (ObjectDisposedException e)
            {
                // Only ObjectDisposedException is logged here; the UnauthorizedAccessException and
                // IO exceptions above reach the caller without a log entry.
                Log.Error(LOG_TAG, "cynara INIT failed");
                throw e;
            }
        }

        /// <summary>
        /// This method reads the access privilege from the cynara framework to check
        /// whether the application is entitled to execute the call or not.
        /// </summary>
        private static void CheckSecurityAccess()
        {
            try
            {
                // Lazy setup: the first privilege check of the process runs the Cynara
                // initialisation, and later checks reuse the stored label and uid.
                if (cynaraInitialised != true)
                {
                    InitialiseCynaraCheck();
                }
                // Every call asks Cynara again; the result is not cached, so a privilege that is
                // revoked takes effect on the next call.
                int r = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege);
                // Only the allowed result passes. Any other code, whether a denial or an error,
                // becomes a MethodAccessException.
                if (r == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    Log.Debug(LOG_TAG, "Access Accept");
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (ObjectDisposedException e)
            {
                Log.Error(LOG_TAG, "Access Denied");
                throw e;
            }
        }

        /// <summary>
        /// The static field keeps the sound-mode delegate reachable from managed code for as long
        /// as the native side may call it.
        /// </summary>
        static BridgeAPI.ExtSpkSoundModeChangedCallback _ExtSpkSetSoundModeChangedCallback;

        /// <summary>
        /// Private multicast backing store; the public accessors below decide when the native
        /// registration happens.
        /// </summary>
        static event EventHandler<SoundmodeEventArgs> SoundmodeChangedEvent;
        public static event EventHandler<SoundmodeEventArgs> SoundmodeChanged
        {
            add
            {
                // The native callback is registered only when the handler list goes from empty to
                // non-empty, so adding more handlers does not register again.
                if (SoundmodeChangedEvent == null)
                {
                    RegisterSoundModeChangedCallback();
                }
                SoundmodeChangedEvent += value;
            }

            remove
            {
                SoundmodeChangedEvent -= value;
                if (SoundmodeChangedEvent == null)
                {
                }
            }
        }

        /// <summary>
        /// Runs on each empty-to-non-empty transition of the handler list; when it runs again it
        /// replaces the stored delegate with a new one before registering.
        /// </summary>
        private static void RegisterSoundModeChangedCallback()
        {
                // Turns the native sound-mode notification into a SoundmodeEventArgs raised with a
                // null sender; the null-conditional invoke skips the call when no handler is
                // attached.
                _ExtSpkSetSoundModeChangedCallback = delegate (SoundmodeType soundmode, IntPtr user_data)
                {
                    SoundmodeChangedEvent?.Invoke(null, new SoundmodeEventArgs(soundmode, user_data));
                };
                BridgeAPI.ExtSpkSetSoundModeChangedCb(_ExtSpkSetSoundModeChangedCallback, IntPtr.Zero);
        }

        /// <summary>
        /// check whether the current running devices supports SSC
        /// </summary>
        private static void CheckSSCSupport()
        {
            // Frame 0 is this method, so frame 1 gives the name of its direct caller for the log.
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name " + parrent_method);
            // Reads a custom boolean from system info. A false value makes every public API throw
            // NotImplementedException after the privilege check has passed.
            bool ssc_support_status = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/ssc.is_ssc_support");
            if (ssc_support_status == false)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Check the user account requesting to use the ssc bridgeAPI in tizen device
        /// </summary>
        private static void CheckSSCSettings()
        {
            try
            {
                // Order matters: the privilege check runs before the feature check, so a caller
                // without the privilege gets an access exception even on a device whose feature
                // flag is off.
                CheckSecurityAccess();
                CheckSSCSupport();
            }
            catch (ObjectDisposedException e)
            {
                // Both handlers rethrow the exception unchanged; other exception types pass
                // through without being caught.
                throw e;
            }
            catch (NotImplementedException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Initializes properties required by ssc.
        /// </summary>
        public static int InitDbusConnection()
        {
            // Same preamble as every public method here: log the app-side caller, then the
            // privilege and feature checks, which throw before any native call.
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name " + parrent_method);
            CheckSSCSettings();

            // Returns the native status code as it is, with no mapping or validation.
            return BridgeAPI.InitDbusConnection();
        }

        /// <summary>
        /// Releases properties acquired by InitDbusConnection method.
        /// </summary>
        public static void FiniDbusConnection()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name " + parrent_method);
            CheckSSCSettings();

            // Runs the same checks as InitDbusConnection, so releasing can also throw if the
            // privilege or the feature flag is absent.
            BridgeAPI.FiniDbusConnection();
        }

        /// <summary>
        /// API to check if there is any connected soundbar.
        /// </summary>
        /// <remarks>Checks whether SSC is ready and method int IsSSCReady().</remarks>
        /// <returns>Returns SoundBarStatus.</returns>
        public static SoundbarConnectionStatus IsSoundBarConnected()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name " + parrent_method);
            CheckSSCSettings();

            // The native int is cast straight to the enum. A value with no matching member passes
            // through as an undefined enum value rather than throwing.
            return (SoundbarConnectionStatus) BridgeAPI.IsSoundBarConnected();
        }

        /// <summary>
        /// API to check whether a feature is supported or not.
        /// </summary>
        /// <remarks>Checks SSC ready status and GetMode( ).</remarks>
        /// <returns>Returns the FeatureSupport status.</returns>
        public static FeatureSupportStatus IsFeatureSupported()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Native int cast to FeatureSupportStatus without a range check.
            return (FeatureSupportStatus) BridgeAPI.IsFeatureSupported();
        }

        /// <summary>
        /// API to get the Sound Mode (Theatrical mode in soundbar).
        /// </summary>
        /// <returns>Returns the SoundModeType.</returns>
        public static SoundmodeType GetMode()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Native int cast to SoundmodeType without a range check.
            return (SoundmodeType) BridgeAPI.GetMode();
        }

        /// <summary>
        /// API to set the sound mode.
        /// </summary>
        /// <param name= "mode">This parameter takes the SoundmodeType object of the sound-mode type.</param>
        public static int SetMode(SoundmodeType mode)
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Validation runs after the security checks. For example, (SoundmodeType)999, if it is
            // not a defined member, throws ArgumentException without reaching native code.
            if (false == CheckBound("SoundmodeType", (int) mode))
            {
                throw new ArgumentException("mode out of range", "mode");
            }

            // Returns the native result code unchanged.
            return BridgeAPI.SetMode((int) mode);
        }

        /// <summary>
        /// API to get the woofer level (Woofer bass in soundbar).
        /// </summary>
        /// <remarks>Checks SSC ready status and method int GetWooferLevel().</remarks>
        /// <returns>Returns the WooferLevel.</returns>
        public static WooferLevel GetWooferLevel()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Native int cast to WooferLevel without a range check.
            return (WooferLevel) BridgeAPI.GetWooferLevel();
        }

        /// <summary>
        /// API to set the woofer level.
        /// </summary>
        /// <remarks>Checks SSC ready status and method int SetWooferLevel(int).</remarks>
        /// <param name= "wooferLevel">This parameter takes values defined in enum WooferLevel.</param>
        public static int SetWooferLevel(WooferLevel wooferLevel)
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Rejects any int that is not a defined WooferLevel member, which covers values made
            // by casting arbitrary ints.
            if (false == CheckBound("WooferLevel", (int) wooferLevel))
            {
                throw new ArgumentException("wooferLevel out of range", "wooferLevel");
            }

            return BridgeAPI.SetWooferLevel((int) wooferLevel);
        }

        /// <summary>
        /// API to check if the woofer mode is available.
        /// </summary>
        /// <remarks>Checks SSC ready status and method int IsAvailableWooferMode().</remarks>
        public static bool IsAvailableWooferMode()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // The interop already returns bool, so the native answer passes straight through.
            return BridgeAPI.IsAvailableWooferMode();
        }

        /// <summary>
        /// API to check if the equalizer is available.
        /// </summary>
        /// <remarks>Checks SSC ready status and method int IsAvailableEqualizer().</remarks>
        public static bool IsAvailableEqualizer()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Passes the interop bool straight through, like IsAvailableWooferMode.
            return BridgeAPI.IsAvailableEqualizer();
        }

        /// <summary>
        /// API to check SSC readiness.
        /// </summary>
        /// <returns>Returns SSC readiness state.</returns>
        public static SSCState IsSSCReady()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Readiness is only reported, not enforced: the other methods here call native code
            // without checking this state.
            return (SSCState) BridgeAPI.IsSSCReady();
        }

        /// <summary>
        /// API to set the equalizer level in theatrical mode.
        /// </summary>
        /// <param name= "eq"> Equalizer values to be set for all the eq bands.</param>
        public static void SetEqualizerLevel(int[] eq)
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Checks run in this order: null, then length, then values; each one logs before it
            // throws.
            if (eq == null)
            {
                Log.Error(LOG_TAG, "Invalid argument \"eq\". \"eq\" is NULL");
                throw new ArgumentException("eq is NULL", "eq");
            }

            // Exactly seven bands are accepted. Arrays of six or eight entries are rejected before
            // any value is examined.
            if (eq.Length != 7)
            {
                Log.Error(LOG_TAG, "Invalid argument \"eq\". \"eq\" needs to be integer array of size 7");
                throw new ArgumentException("eq needs to be integer array of size 7", "eq");
            }

            // Each band must equal a defined UserEQLevels member; the message states the range as
            // 0 to 13.
            if (false == CheckEqBound(eq))
            {
                Log.Error(LOG_TAG, "Invalid argument \"eq\". 7band eq value is out of bounds: permissible range: 0 to 13.");
                throw new ArgumentException("7band eq value is out of bounds: permissible range: 0 to 13  ", "eq");
            }

            // Pinning keeps the GC from moving the array while native code reads it through the
            // raw pointer.
            GCHandle pinnedArray = GCHandle.Alloc(eq, GCHandleType.Pinned);
            try
            {
                IntPtr pointer = pinnedArray.AddrOfPinnedObject();
                // The length passed is always 7 here, because of the earlier check.
                BridgeAPI.SetEqualizerLevel(pointer, eq.Length);
            }
            finally
            {
                // The finally block releases the pin even if the native call throws.
                if (pinnedArray.IsAllocated)
                {
                    pinnedArray.Free();
                }
            }
        }

        /// <summary>
        /// API to get the equalizer level in theatrical mode.
        /// </summary>
        /// <remarks>Checks SSC ready status and void GetEqualizerLevel(int *in_out_array, int *io_size).</remarks>
        public static int[] GetEqualizerLevel()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Default result: an empty array is returned when the native side reports no entries.
            int[] array = new int[0];
            // Capacity in elements, passed in and out: native code reads it as the buffer size and
            // may overwrite it with the real count.
            int size = 10;

            // Marshal.SizeOf on an int value gives 4, so 4 × 10 = 40 bytes are allocated.
            int arrayElementSize = Marshal.SizeOf<int>(size);
            IntPtr arrayPointer = Marshal.AllocCoTaskMem(arrayElementSize * size);

            // Both arguments go by reference, so the native side may update the count and the
            // buffer pointer.
            BridgeAPI.GetEqualizerLevel(ref arrayPointer, ref size);

            // Only a positive count is copied. For example, a reported size of 7 yields a
            // 7-element array read from the start of the buffer.
            if (size > 0)
            {
                array = new int[size];
                Marshal.Copy(arrayPointer, array, 0, size);
            }

            // The buffer is freed on both paths, including when the count is zero or negative.
            Marshal.FreeCoTaskMem(arrayPointer);
            return array;
        }

        /// <summary>
        /// API to get Sound-Mode list (Theatrical mode list in soundbar).
        /// </summary>
        /// <remarks>Checks SSC ready status and method void GetModeList(int *out_array, int *io_size).</remarks>
        public static int[] GetModeList()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Same buffer protocol as GetEqualizerLevel, with a larger starting capacity.
            int[] array = new int[0];
            int size = 100;
            int arrayElementSize = Marshal.SizeOf<int>(size);
            // 4-byte ints × 100 = 400 bytes of unmanaged memory for the mode list.
            IntPtr arrayPointer = Marshal.AllocCoTaskMem(arrayElementSize * size);

            // Native code fills the buffer and writes the number of modes back into size.
            BridgeAPI.GetModeList(ref arrayPointer, ref size);

            if (size > 0)
            {
                array = new int[size];
                // Copies only the reported count, not the full 100-entry capacity.
                Marshal.Copy(arrayPointer, array, 0, size);
            }

            Marshal.FreeCoTaskMem(arrayPointer);
            return array;
        }

        /// <summary>
        /// API to get the woofer state.
        /// </summary>
        /// <returns>Returns the WooferState.</returns>
        public static WooferState GetWooferState()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Native int cast to WooferState without a range check.
            return (WooferState) BridgeAPI.GetWooferState();
        }

        /// <summary>
        /// API to get the list of SCL nodes.
        /// </summary>
        /// <returns> List of node information (NetSpkNodeInfo array) </returns>
        /// <remarks>Checks SSC ready status and int GetNetSpkListInfo().</remarks>
        public static unsafe NetSpkNodeInfo[] GetSCL(out int listCount)
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            listCount = -1;
            // The buffer has room for 50 native records; the native call is not told this
            // capacity.
            int size = Marshal.SizeOf<internal_NetSpkNodeInfo>() * 50;
            IntPtr structure = Marshal.AllocHGlobal(size);
            // The native function fills the buffer and returns the entry count, which is also
            // handed back through the out parameter.
            listCount = BridgeAPI.GetSCL(structure);
            Log.Info(LOG_TAG, "GetNetSpkListInfo " + listCount);
            NetSpkNodeInfo[] netspk_info;

            // With no entries, one all-zero node is returned, so callers must check listCount
            // rather than the array length to tell whether nodes exist.
            if (listCount < 1)
            {
                Marshal.FreeHGlobal(structure);
                // Array elements start zeroed. The explicit strings matter because an unset string
                // field would be null rather than empty.
                netspk_info = new NetSpkNodeInfo[1];
                for (int i = 0; i < 6; i++)
                {
                    netspk_info[0].m_strMac[i] = 0;
                }
                netspk_info[0].m_nIP = 0;
                netspk_info[0].m_deviceType = 0;
                netspk_info[0].m_nConfigID = 0;
                netspk_info[0].m_nMultiSpeakerConfigID = 0;
                netspk_info[0].m_nMultiChannelConfigID = 0;
                netspk_info[0].m_nSoundBarConfigID = 0;
                netspk_info[0].m_nLastGroupConfigID = 0;
                netspk_info[0].m_Connecttype = 0;
                netspk_info[0].m_eMode = 0;
                netspk_info[0].m_Issymphony_capability = 0;
                netspk_info[0].m_Stereoability = 0;
                netspk_info[0].m_strModelName = "";
                netspk_info[0].m_strName = "";

                return netspk_info;
            }
            else
            {
                // First pass: copy each packed native record into a managed struct while the
                // unmanaged buffer is still alive.
                internal_NetSpkNodeInfo[] internal_netspk_info = new internal_NetSpkNodeInfo[listCount];
                for (int i = 0; i < listCount; i++)
                {
                    // Each record starts at base + i × record size; for example, entry 2 starts
                    // two record sizes past the buffer start.
                    IntPtr ptr = new IntPtr(structure.ToInt64() + Marshal.SizeOf<internal_NetSpkNodeInfo>() * i);
                    internal_netspk_info[i] = Marshal.PtrToStructure<internal_NetSpkNodeInfo>(ptr);
                }
                // Freed right after the copy, before the conversion pass, which reads only managed
                // copies.
                Marshal.FreeHGlobal(structure);

                netspk_info = new NetSpkNodeInfo[listCount];
                for (int index = 0; index < listCount; index++)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        // MAC bytes are copied one at a time because fixed buffers cannot be
                        // assigned as a whole.
                        netspk_info[index].m_strMac[i] = internal_netspk_info[index].m_strMac[i];
                    }

                    // The fixed buffer is copied into a managed byte array so a stream reader can
                    // decode it.
                    byte[] temp = new byte[33];
                    for (int i = 0; i < 33; i++)
                    {
                        temp[i] = internal_netspk_info[index].m_strModelName[i];
                    }
                    var stream = new StreamReader(new MemoryStream(temp));
                    // StreamReader decodes with its default UTF-8 handling, and Replace removes
                    // every NUL. For example, bytes 'A','B' followed by 31 zero bytes become "AB".
                    netspk_info[index].m_strModelName = stream.ReadToEnd().Replace("\0", "");

                    // The name uses the same decoding on its 65-byte buffer.
                    temp = new byte[65];
                    for (int i = 0; i < 65; i++)
                    {
                        temp[i] = internal_netspk_info[index].m_strName[i];
                    }
                    stream = new StreamReader(new MemoryStream(temp));
                    netspk_info[index].m_strName = stream.ReadToEnd().Replace("\0", "");

                    // The numeric fields are copied one by one between the two struct layouts.
                    netspk_info[index].m_nIP = internal_netspk_info[index].m_nIP;
                    netspk_info[index].m_deviceType = internal_netspk_info[index].m_deviceType;
                    netspk_info[index].m_nConfigID = internal_netspk_info[index].m_nConfigID;
                    netspk_info[index].m_nMultiSpeakerConfigID = internal_netspk_info[index].m_nMultiSpeakerConfigID;
                    netspk_info[index].m_nMultiChannelConfigID = internal_netspk_info[index].m_nMultiChannelConfigID;
                    netspk_info[index].m_nSoundBarConfigID = internal_netspk_info[index].m_nSoundBarConfigID;
                    netspk_info[index].m_nLastGroupConfigID = internal_netspk_info[index].m_nLastGroupConfigID;
                    netspk_info[index].m_Connecttype = internal_netspk_info[index].m_Connecttype;
                    netspk_info[index].m_eMode = internal_netspk_info[index].m_eMode;
                    netspk_info[index].m_Issymphony_capability = internal_netspk_info[index].m_Issymphony_capability;
                    netspk_info[index].m_Stereoability = internal_netspk_info[index].m_Stereoability;
                    // Logs one line per node; the index in the log starts at 1, not 0.
                    Log.Info(LOG_TAG, "index: "   + (index + 1)
                                             + " m_nIP: "      + netspk_info[index].m_nIP
                                             + " m_strModelName: "         + netspk_info[index].m_strModelName
                                             + " m_strName: "   + netspk_info[index].m_strName
                                             + " m_deviceType: "         + netspk_info[index].m_deviceType
                                             + " m_nConfigID: "         + netspk_info[index].m_nConfigID
                                             + " m_deviceType: "         + netspk_info[index].m_deviceType
                                             + " m_nMultiSpeakerConfigID: "         + netspk_info[index].m_nMultiSpeakerConfigID
                                             + " m_nMultiChannelConfigID: "         + netspk_info[index].m_nMultiChannelConfigID
                                             + " m_nSoundBarConfigID: "         + netspk_info[index].m_nSoundBarConfigID
                                             + " m_nLastGroupConfigID: "         + netspk_info[index].m_nLastGroupConfigID
                                             + " m_Connecttype: "         + netspk_info[index].m_Connecttype
                                             + " m_eMode: "         + netspk_info[index].m_eMode
                                             + " m_Issymphony_capability: "         + netspk_info[index].m_Issymphony_capability
                                             + " m_Stereoability: "         + netspk_info[index].m_Stereoability);
                }
                Log.Info(LOG_TAG, "GetNetSpkListInfo end");

                return netspk_info;
            }
        }

        /// <summary>
        /// API to get the SymphonyAvailable.
        /// </summary>
        /// <remarks>Checks SSC ready status and int getQSymphonyAvailable().</remarks>
        /// <return>Returns true if Symphony is availale otherwise returns false.</return>
        /// <since_tizen> 6.0 </since_tizen>
        public static int getQSymphonyAvailable()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // The native int is returned as it is, without being turned into a bool.
            return BridgeAPI.getQSymphonyAvailable();
        }

        /// <summary>
        /// API to get the speaker selection in normal mode.
        /// </summary>
        /// <remarks>Checks SSC ready status and void GetSpeakerSelection(void *data).</remarks>
        public static int GetSpeakerSelection()
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // The native int is returned unchanged; no enum cast is applied.
            return BridgeAPI.GetSpeakerSelection();
        }

        /// <summary>
        /// API to set the speaker mode in normal mode.
        /// </summary>
        /// <remarks>Checks SSC ready status and int SetSpeakerSelection(int).</remarks>
        /// <return>Returns nOutputMethod (TVAV/SoundBarAV/SoundBarPCM/ExtBarBypass)(if ok) or 1 (if not ok).</return>
        /// <since_tizen> 4.0 </since_tizen>
        public static int SetSpeakerSelection(RouteValues RouteValue)
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Only defined RouteValues members reach native code; anything else throws
            // ArgumentException.
            if (false == CheckBound("RouteValues",(int) RouteValue))
            {
                throw new ArgumentException("RouteValue out of range", "RouteValue");
            }
            return BridgeAPI.SetSpeakerSelection((int)RouteValue);
        }

        /// <summary>
        /// API to set SYMPHONY_VCONF value to disable all symphony group.
        /// </summary>
        /// <remarks>Checks SSC ready status and int RequestPreTrial(int).</remarks>
        /// <param name= "RouteValue">This parameter takes values defined in enum RouteValues.</param>
        /// <return>Returns -1 if invalid value.</return>
        public static int RequestPreTrial(RouteValues RouteValue)
        {
             string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
             Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
             CheckSSCSettings();

             // Same RouteValues validation as SetSpeakerSelection, then the native call.
             if (false == CheckBound("RouteValues", (int) RouteValue))
             {
                 throw new ArgumentException("RouteValue out of range", "RouteValue");
             }
             return BridgeAPI.RequestPreTrial((int)RouteValue);
        }

        /// <summary>
        /// API to set SYMPHONY_VCONF value to disable all symphony group from HOME symphony group.
        /// </summary>
        /// <remarks>Checks SSC ready status and int SetSymphonyVconf(int).</remarks>
        /// <param name= "VconfValue"> This parameter takes values defined in enum VconfValue.</param>
        /// <return>Returns -1 if invalid value.</return>
        public static int SetSymphonyVconf(SymphonyVconfValues VconfValue)
        {
            string parrent_method = new StackTrace().GetFrame(1).GetMethod().Name;
            Log.Info(LOG_TAG, "Parent Method Name "+ parrent_method);
            CheckSSCSettings();

            // Checked against SymphonyVconfValues members before the int is passed to native code.
            if (false == CheckBound("SymphonyVconfValues", (int) VconfValue))
            {
                throw new ArgumentException("VconfValue out of range", "VconfValue");
            }

            return BridgeAPI.SetSymphonyVconf((int)VconfValue);
        }

        /// <summary>
        /// Kept in a static field so the subscribed delegate stays reachable while the native side
        /// holds it.
        /// </summary>
        static BridgeAPI.SSCServiceCallback SSCServiceEventCallback;

        /// <summary>
        /// Private backing list for SSCServiceNotify. Its null and non-null transitions drive
        /// native subscribe and unsubscribe.
        /// </summary>
        static event EventHandler<SSCServiceEvent> SSCServiceEventHandlers;
        public static event EventHandler<SSCServiceEvent> SSCServiceNotify
        {
            add
            {
                // Subscribes with native code only when the first handler is added.
                if (SSCServiceEventHandlers == null)
                {
                    RegisterSSCServiceEventCallback();
                }
                SSCServiceEventHandlers += value;
            }

            remove
            {
                // When the last handler is removed, the native subscription is dropped, so the
                // next add subscribes again.
                SSCServiceEventHandlers -= value;
                if (SSCServiceEventHandlers == null)
                {
                    UnregisterSSCServiceEventCallback();
                }
            }
        }

        static void RegisterSSCServiceEventCallback()
        {
            Log.Info(LOG_TAG, "register event");
            // Wraps each native notification in a new SSCServiceEvent. pData is passed on as a raw
            // pointer, and the data it points to is not copied.
            SSCServiceEventCallback = (nEvent, pData, nDataLen) =>
            {
                Log.Info(LOG_TAG, String.Format("11 event {0}", nEvent));
                SSCServiceEvent service_event = new SSCServiceEvent();
                service_event.EventType = (uint) nEvent;
                service_event.DataPtr = pData;
                service_event.DataLen = (uint) nDataLen;
                Log.Info(LOG_TAG, String.Format("Index none PtrToStructure {0}", service_event.EventType));
                SSCServiceEventHandlers?.Invoke(null, service_event);
            };

            Log.Error(LOG_TAG, "register event to SSC");
            // Unlike the public methods, subscribing runs no privilege or feature check.
            BridgeAPI.SubscribeSSCCSharpCallback(SSCServiceEventCallback);
        }

        static void UnregisterSSCServiceEventCallback()
        {
            // Only the unsubscribe path checks the privilege, so removing the last handler can
            // throw from the event's remove accessor.
            CheckSecurityAccess();
            Log.Info(LOG_TAG, "unregister event");
            BridgeAPI.UnsubscribeSSCCSharpCallback();
        }

        /// <summary>
        /// Selects the enum by name and scans its defined values one by one. An unrecognised type
        /// name leaves the result false, so the calling setter rejects the value.
        /// </summary>
        private static bool CheckBound(String enumType, int value)
        {
            bool bValidEnumValue = false;
            switch (enumType)
            {
                case "WooferLevel":
                    // Enum.GetValues returns only the declared members, so an arbitrary int that
                    // matches none of them fails the check.
                    Array arrayWoofer = Enum.GetValues(typeof(WooferLevel));
                    foreach (WooferLevel wooferLevel in arrayWoofer)
                    {
                        if ((int) wooferLevel == value)
                        {
                            bValidEnumValue = true;
                            break;
                        }
                    }
                    break;
                case "SoundmodeType":
                    Array arraySoundMode = Enum.GetValues(typeof(SoundmodeType));
                    foreach (SoundmodeType soundmode in arraySoundMode)
                    {
                        if ((int) soundmode == value)
                        {
                            bValidEnumValue = true;
                            break;
                        }
                    }
                    break;
                case "RouteValues":
                    Array arrayRouteValue = Enum.GetValues(typeof(RouteValues));
                    foreach (RouteValues routeValue in arrayRouteValue)
                    {
                        if ((int) routeValue == value)
                        {
                            bValidEnumValue = true;
                            break;
                        }
                    }
                    break;
                case "SymphonyVconfValues":
                    Array arraySymphonyVconf = Enum.GetValues(typeof(SymphonyVconfValues));
                    foreach (SymphonyVconfValues symphonyVconfValue in arraySymphonyVconf)
                    {
                        if ((int) symphonyVconfValue == value)
                        {
                            bValidEnumValue = true;
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
            return bValidEnumValue;
        }

        /// <summary>
        /// Checks indices 0 to 6 only; SetEqualizerLevel has already required a length of 7. It
        /// returns true only when every band matches a defined UserEQLevels member.
        /// </summary>
        private static bool CheckEqBound(int[] eq)
        {
            bool bValidEnumValue = false;
            for (int i = 0; i < 7; i++)
            {
                // Reset for each band, so one match cannot carry over to the next entry.
                bValidEnumValue = false;
                Array array = Enum.GetValues(typeof(UserEQLevels));
                foreach (UserEQLevels eqLevel in array)
                {
                    if ((int) eqLevel == eq[i])
                    {
                        bValidEnumValue = true;
                        break;
                    }
                }

                // Stops at the first band that fails and returns false without examining the rest.
                if (bValidEnumValue == false)
                {
                    break;
                }
            }
            return bValidEnumValue;
        }
    }
}
