namespace Interop
{
    /// <summary>
    /// The app context of the demo player: whether the EPOP (the pop-up layer of other apps) may
    /// show over it. No file names the native library behind it, so the state is kept here.
    /// </summary>
    internal static class DemoAppContextManager
    {
        internal static bool Initialized { get; private set; }
        internal static bool EPOPEnabled { get; private set; } = true;

        internal static void InitAppContextManager()
        {
            Initialized = true;
        }

        internal static void DestroyAppContextManager()
        {
            Initialized = false;
        }

        internal static void EnableEPOP()
        {
            EPOPEnabled = true;
        }

        internal static void DisableEPOP()
        {
            EPOPEnabled = false;
        }
    }
}
