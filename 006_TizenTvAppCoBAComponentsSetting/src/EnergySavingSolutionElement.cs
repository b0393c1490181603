/*
 * One option row of the energy saving entry, holding its UI type and whether it is dimmed. Update
 * builds UIJson from both before calling base.Update, and UpdateEnable refreshes the menu first
 * and then stores the dimmed flag for the next Update.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

using Component = Tizen.TV.Service.CoBA.Core.Component;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class EnergySavingSolutionElement : SettingAcceleratorElementBase
    {
        private ResourceEnergySavingSolution.UIType uiType;
        private bool flagDim = false;
        public EnergySavingSolutionElement(Component parent, ResourceEnergySavingSolution.UIType type, bool enable) : base(parent)
        {
            FSLogger.DebugC("UIType: %s1, enable: %s2", FSLogger.GetEnumName(type), enable ? "T" : "F");
            uiType = type;
            // Dimmed is the inverse of enabled, so an entry created while the setting is disabled
            // starts dimmed.
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceEnergySavingSolution.Data(uiType, flagDim);
            FSLogger.DebugC("UIJson: %s1", UIJson);
            base.Update();
        }
        public override void UpdateEnable(bool enable)
        {
            UpdateMenu(enable);
            flagDim = !enable;
        }
    }
}
