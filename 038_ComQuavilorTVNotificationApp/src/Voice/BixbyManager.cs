/*
 * Creates at most one VoiceCtrlHandler and starts it listening. DeInit stops that handler and
 * drops it, so a later Init starts a fresh one.
 */
namespace Com.Quavilor.TV.NotificationApp.Voice
{
    /// <summary>Starts and stops the app's voice control (its <see cref="VoiceCtrlHandler"/>).</summary>
    internal static class BixbyManager
    {
        private static VoiceCtrlHandler handler;

        public static void Init()
        {
            // A second Init while a handler exists does nothing, so listening is never started
            // twice.
            if (handler != null)
            {
                return;
            }
            handler = new VoiceCtrlHandler();
            handler.StartListeningVoiceInteractionAction();
        }

        public static void DeInit()
        {
            handler?.StopListeningVoiceInteractionAction();
            handler = null;
        }
    }
}
