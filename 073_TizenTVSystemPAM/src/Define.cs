namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// constants of the plane abstraction manager
    /// </summary>
    internal static class Define
    {
        /// <summary>
        /// log tag of this module
        /// </summary>
        public const string LogTag = "PAM";

        /// <summary>
        /// frame ids passed to the window's frame-presented callback
        /// </summary>
        public enum FrameId
        {
            ShowFinished,
            HideFinished,
        }
    }
}
