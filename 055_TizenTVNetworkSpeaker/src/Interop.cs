/*
 * Declares the native entry points of libacm-api.so for P/Invoke. Each call goes straight to the
 * library's export with the same name, so the C# names, including the lower-case
 * bisAcmServiceLaunched and startNetworkSpeaker, must match the exports exactly. Arguments and
 * results are marshaled with the runtime defaults.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    /// <summary>
    /// The ACM (network speaker) client library behind <see cref="Tizen.TV.Network.Speaker.AcmApi"/>.
    /// </summary>
    internal static class AcmApi
    {
        /// <summary>
        /// Resolved by the platform loader on the first call into any method below; if the library
        /// is missing, that call throws DllNotFoundException.
        /// </summary>
        private const string Lib = "libacm-api.so";

        /// <summary>
        /// Called by the NAM service with an event number and its data.
        /// </summary>
        internal delegate void NamServiceCallback(int nEvent, IntPtr pData, int nDataLen);

        [DllImport(Lib)]
        internal static extern int GetNetSpkSettingMode();

        [DllImport(Lib)]
        internal static extern int GetLastConnectSatIdx();

        [DllImport(Lib)]
        internal static extern int GetMultiroomLinkUIMode();

        [DllImport(Lib)]
        internal static extern int SetMultiroomLinkUIMode(int multiroomUiMode);

        /// <summary>
        /// The mac array goes in as a pointer to its first byte with no length, so its size must be
        /// what the native side expects.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int StartNetSpkTest(byte[] mac, int ip, int ch, int flag);

        [DllImport(Lib)]
        internal static extern int StopNetSpkTest(byte[] mac, int ip, int flag);

        [DllImport(Lib)]
        internal static extern int StartSoundTest();

        [DllImport(Lib)]
        internal static extern int StopSoundTest();

        /// <summary>
        /// With no MarshalAs attribute, bool results are read as a 4-byte BOOL, where any nonzero
        /// value is true.
        /// </summary>
        [DllImport(Lib)]
        internal static extern bool FlagEnableNetworkSpeaker();

        [DllImport(Lib)]
        internal static extern bool CanEnterMultiroomLinkSettings();

        [DllImport(Lib)]
        internal static extern bool CanSelectMultiroomLink();

        [DllImport(Lib)]
        internal static extern bool bisAcmServiceLaunched();

        [DllImport(Lib)]
        internal static extern bool PreSelectMultiroomlink();

        [DllImport(Lib)]
        internal static extern bool CanCancelMultiroomLink();

        [DllImport(Lib)]
        internal static extern int DisableSurround();

        [DllImport(Lib)]
        internal static extern int DisableQSymphonyAndResumeSingle();

        /// <summary>
        /// IntPtr arguments pass unmanaged memory as they are; the marshaler neither allocates nor
        /// copies it, so the caller owns the buffer and its layout.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int GetNetSpkListInfoArray(IntPtr list);

        [DllImport(Lib)]
        internal static extern int GetNetSpkNodeListArray(IntPtr list);

        [DllImport(Lib)]
        internal static extern int GetSpksConnectionType(IntPtr spkList, int count);

        [DllImport(Lib)]
        internal static extern int GetSpksConnectionTypeByID(int multiroomId);

        [DllImport(Lib)]
        internal static extern int ResumeLastQSymphonyConfig(IntPtr spkList, int count);

        [DllImport(Lib)]
        internal static extern int startNetworkSpeaker(int nMode, IntPtr spkList, int count, int nStartReason);

        [DllImport(Lib)]
        internal static extern int StopNetworkSpeaker(int nStopReason);

        [DllImport(Lib)]
        internal static extern int GetSurroundChannelNumber();

        /// <summary>
        /// The name is marshaled as a null-terminated string that the native side only reads during
        /// the call.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void SetNetSpkName(byte[] mac, int ip, string spkName);

        [DllImport(Lib)]
        internal static extern void ResetNetSpkVolume(byte[] mac, int nIP);

        [DllImport(Lib)]
        internal static extern void IncreaseNetSpkVolume(byte[] mac, int nIP);

        [DllImport(Lib)]
        internal static extern void DecreaseNetSpkVolume(byte[] mac, int nIP);

        [DllImport(Lib)]
        internal static extern void GetNetSpkVolume(byte[] mac, int nIP);

        [DllImport(Lib)]
        internal static extern void GetNetSpkVolumeList(IntPtr spkList, int count);

        [DllImport(Lib)]
        internal static extern void SetNetSpkVolume(byte[] mac, int nIP, int nValue);

        [DllImport(Lib)]
        internal static extern int StartNetworkSpeakerByID(int speakerListItemID, bool pushDirect, bool showLoading);

        [DllImport(Lib)]
        internal static extern int GetActiveNetSpkInfoArray(IntPtr groupName, IntPtr speakerType, IntPtr speakerInfo);

        /// <summary>
        /// The array is passed by reference, so the native side gets the address of the array
        /// pointer; number comes back as an out value.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int GetNetSpkListInfoArrayOnly(ref byte[] list, out int number);

        /// <summary>
        /// The name given here is the key that UnsubscribeNamServiceCallback uses to remove the
        /// subscription.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void SubscribeNamServiceCallback(string name, NamServiceCallback callback);

        [DllImport(Lib)]
        internal static extern void UnsubscribeNamServiceCallback(string name);

        [DllImport(Lib)]
        internal static extern int Multiscreen_StartNetworkSpeakerByID(string vsid, int speakerListItemID, bool pushDirect, bool showLoading);

        [DllImport(Lib)]
        internal static extern int NotifySmartThingConnectionToSoundbar(bool startComplete);
    }
}
