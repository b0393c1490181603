using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.Information
{
    // The numbers of these enums are the native libraries'; no file of the project gives them, so the members stand in
    // declaration order (see the README).

    /// <summary>
    /// The keys of <see cref="SystemSettings"/>.
    /// </summary>
    public enum SystemSettingsKey
    {
        LocaleLanguage,
        LocaleCountry,
        TizenInfoDuid,
        TizenInfoATSToken,
        SystemInfoModelID,
        SystemInfoInfoLink,
        SystemInfoATokenExpired,
        SecurityPinToken,
        MainMenuNotificationCount,
        NotificationBoxResetInternal,
        NotificationBoxResetPackage,
        OOBEWizard,
        Accessibility_ScreenReader,
        AccessibilityTtsEnabled,
        TtsOnOffEnabled,
    }

    /// <summary>
    /// Called by the native side when the value of <paramref name="key"/> changes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void system_settings_changed_cb(SystemSettingsKey key, IntPtr userData);

    /// <summary>
    /// The keys of <see cref="RuntimeInfo"/>.
    /// </summary>
    public enum RuntimeInfoKeyE
    {
    }

    /// <summary>
    /// Called by the native side when the runtime information of <paramref name="key"/> changes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RuntimeInfoChangedCb(RuntimeInfoKeyE key, IntPtr userData);

    // The records below are filled by the native side; no caller reads a field of them.

    /// <summary>
    /// The system memory record of <see cref="RuntimeInfo.RuntimeInfoGetSystemMemoryInfo"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RuntimeMemoryInfoS
    {
    }

    /// <summary>
    /// One process's memory record of <see cref="RuntimeInfo.RuntimeInfoGetProcessMemoryInfo"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ProcessMemoryInfoS
    {
    }

    /// <summary>
    /// The CPU usage record of <see cref="RuntimeInfo.RuntimeInfoGetCpuUsage"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RuntimeCpuUsageS
    {
    }

    /// <summary>
    /// One process's CPU usage record of <see cref="RuntimeInfo.RuntimeInfoGetProcessCpuUsage"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ProcessCpuUsageS
    {
    }
}

// The SMACK data library that SystemSettings.cs names in a using directive; nothing of it is used.
namespace Tizen.TV.Security.Data.Smack
{
}
