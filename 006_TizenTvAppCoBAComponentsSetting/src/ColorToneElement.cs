/*
 * Represents one selectable color tone entry. It keeps a UI type and a dim flag, and on each
 * Update turns them into the UIJson that the base element renders. Each Update also sets the
 * parent's visibility from a product feature flag.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    sealed class ColorToneElement : SettingAcceleratorElementBase
    {
        private ResourceColorTone.UIType uiType;
        private bool flagDim = false;

        public ColorToneElement(Component parent, ResourceColorTone.UIType type, bool enable) : base(parent)
        {
            FSLogger.DebugC("UIType: %s1, enable: %s2", FSLogger.GetEnumName(type), enable ? "T" : "F");

            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            Parent.Visible = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.color_tone_support");
            UIJson = ResourceColorTone.Data(uiType, flagDim);
            FSLogger.DebugC("UIJson: %s1", UIJson);

            base.Update();
        }

        /// <summary>
        /// This only records the new state; the dimmed look appears at the next Update, which
        /// rebuilds UIJson.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
}
