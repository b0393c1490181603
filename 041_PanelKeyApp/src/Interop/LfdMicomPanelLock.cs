namespace Interop
{
    /// <summary>
    /// The panel-key lock of a signage (LFD) set's micom. No file names the native library behind
    /// it, so the lock state is kept here (unlocked until set).
    /// </summary>
    internal static class LfdMicomPanelLock
    {
        private static int panelLock;

        internal static bool IsLfdMicomPanelLocked()
        {
            return panelLock != 0;
        }

        internal static bool SetLfdMicomPanellock(int value)
        {
            panelLock = value;
            return true;
        }
    }
}
