/*
 * A settings menu entry for Q-Symphony setup. It reads its title from the sound output resources
 * on each Update. When selected, it reports the selection to KPIManager with its parent and then
 * calls SoundOutputCommon.LaunchQSymphonySetup.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class SetupQSymphonyMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Used only as the second argument to KPIManager.SendMenuSelect.
        /// </summary>
        private Element parent;

        public SetupQSymphonyMenuItem(Element parent) : base()
        {
            this.parent = parent;

            ID = "SetupQSymphony";
            SelectLoadingTime = 20;
        }

        public override void Update()
        {
            Title = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_SetupQSymphony);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_SOUNDDEVICE_CDAUG_Q_SYMPHONY_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            KPIManager.SendMenuSelect(this, parent);

            SoundOutputCommon.LaunchQSymphonySetup();
        }
    }
}
