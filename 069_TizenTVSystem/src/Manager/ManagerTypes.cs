using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.Manager
{
    // The numbers of these enums are the native libraries'; no file of the project gives them, so the members stand in
    // declaration order, and an enum whose members no caller names has none (see the README).

    /// <summary>
    /// The kind of a feedback (sound, vibration, LED).
    /// </summary>
    public enum FeedbackType
    {
    }

    /// <summary>
    /// The pattern of a feedback.
    /// </summary>
    public enum FeedbackPattern
    {
        MessageOnScreen,
    }

    /// <summary>
    /// The results of the USB device library.
    /// </summary>
    public enum UsbDeviceErrorE
    {
        USB_DEVICE_ERROR_NONE,
    }

    /// <summary>
    /// The class of a USB device.
    /// </summary>
    public enum UsbClassE
    {
        UsbClassMstorage,
    }

    /// <summary>
    /// The file system of a USB mass storage.
    /// </summary>
    public enum FsTypeE
    {
    }

    /// <summary>
    /// Whether a USB mass storage is a removable disk.
    /// </summary>
    public enum DiskTypeE
    {
    }

    /// <summary>
    /// The state of a USB mass storage.
    /// </summary>
    public enum UsbMassStorageStateE
    {
    }

    /// <summary>
    /// The upstream that feeds the USB ports.
    /// </summary>
    public enum UsbPortUpstream
    {
    }

    /// <summary>
    /// A USB device was attached or removed: the device handle and the action text.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UsbDeviceActionCb(IntPtr usbDevice, IntPtr action, IntPtr userData);

    /// <summary>
    /// The USB ports' status changed: the action text.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UsbPortsActionCb(IntPtr action, IntPtr userData);

    /// <summary>
    /// The file system of a storage changed: its device path and file system type.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void StorageFstypeChangedCb(IntPtr devPath, int fsType, IntPtr userData);

    /// <summary>
    /// The mount path of a storage changed: its device path and mount path.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void StorageMountPathChangedCb(IntPtr devPath, IntPtr mountPath, IntPtr userData);

    /// <summary>
    /// A signal about a USB device: the device handle.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UsbDeviceSignalIdCb(IntPtr usbDevice, IntPtr userData);

    /// <summary>
    /// The power state of the set.
    /// </summary>
    public enum PowerState
    {
        Normal,
        Low,
        SCREEN_DIMMING,
        Screensaver,
        Standby,
        StandbyActive,
        StandbyPasive,
        Deactivating,
        Suspend,
        PowerOff,
    }

    /// <summary>
    /// Why the set woke up.
    /// </summary>
    public enum PowerWakeupReason
    {
        PowerWakeupIr,
        PowerWakeupIrMicom,
        PowerWakeupIrWifiRf,
        PowerWakeupIrMicomWifiRf,
        PowerWakeupRfin,
        PowerWakeupRfinTvlink,
        PowerWakeupRfinSetBtnSmall,
        PowerWakeupRfinSetBtnBig,
        PowerWakeupBle,
        PowerWakeupWifiRf,
        PowerWakeupFinspread,
        WAKEUP_ID_KEY_BT_AMBIENT,
        WAKEUP_ID_PANEL_SERDES_ERROR,
        INSTANT_ON,
        AS_WAKEUP,
    }

    /// <summary>
    /// The ambient mode of the set.
    /// </summary>
    public enum AmbientMode
    {
        Mode0,
        AmbientMode1,
        Screen,
        Exit,
    }

    /// <summary>
    /// How the set powers off.
    /// </summary>
    public enum PowerOffType
    {
    }

    /// <summary>
    /// Why the set powers off.
    /// </summary>
    public enum PowerOffReason
    {
    }
}
