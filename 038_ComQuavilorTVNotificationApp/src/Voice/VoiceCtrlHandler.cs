/*
 * Tells the voice interaction service the application's state: Background when
 * AppStatus.CurrentStatus is 2, and STATE_NONE for any other value.
 */
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.Builder;
using Tizen.TV.Service.VoiceInteraction;
using NotificationAppTextResources;
using Tizen.TV.Logger;

namespace Com.Quavilor.TV.NotificationApp.Voice
{
    internal class VoiceCtrlHandler : VoiceInteractionHandler
    {
        public VoiceCtrlHandler() : base()
        {
        }

        ~VoiceCtrlHandler()
        {
        }

        protected override VoiceApplicationState AppState()
        {
            if (AppStatus.CurrentStatus == 2)
            {
                return VoiceApplicationState.Background;
            }
            else
            {
                return VoiceApplicationState.STATE_NONE;
            }
        }
    }
}
