using System.Runtime.InteropServices;

namespace Tizen.TV.System.Boost
{
    /// <summary>
    /// The head of every boost request: its framework type tells the native side which request
    /// structure it was handed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BoostInfo
    {
        public BoostTypeFramework frameworkType;
    }

    /// <summary>
    /// Boost request for an application.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BoostAppInfo
    {
        public BoostInfo parent;
    }

    /// <summary>
    /// Boost request for a generic feature.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BoostGenericInfo
    {
        public BoostInfo parent;
        public BoostGenericEvent genericEvent;
        public BoostCgorup group;
        public BoostSchedLevel sched;
        public uint boostingTimeMs;
    }

    /// <summary>
    /// Boost request for a critical service feature.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BoostCsfsInfo
    {
        public BoostInfo parent;
        public BoostCsfsEvent csfsEvent;
        public uint boostingTimeMs;
    }

    /// <summary>
    /// Boost request for multiview.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BoostMultiviewInfo
    {
        public BoostInfo parent;
    }

    /// <summary>
    /// Boost request for a key.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BoostKeyInfo
    {
        public BoostInfo parent;
    }
}
