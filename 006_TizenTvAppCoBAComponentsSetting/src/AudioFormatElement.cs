/*
 * Represents one audio format choice in the accelerator list. It keeps its UI type and a dim flag,
 * and rebuilds UIJson from both through Data on each Update before handing off to the base, so a
 * change made by UpdateEnable shows only after the next Update.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceAudioFormat;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class AudioFormatElement : SettingAcceleratorElementBase
    {
        private UIType uiType;
        private bool flagDim = false;

        public AudioFormatElement(Component parent, UIType type, bool enable)
            : base(parent)
        {
            FSLogger.DebugC("UIType: %s1, enable: %s2", FSLogger.GetEnumName(type), enable ? "T" : "F");
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = Data(uiType, flagDim);
            FSLogger.DebugC("UIJson: %s1", UIJson);
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
}
