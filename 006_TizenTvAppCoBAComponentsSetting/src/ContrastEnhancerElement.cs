/*
 * Represents one contrast enhancer option. It holds its UI type and a dim flag that is the inverse
 * of the enable value, and Update rebuilds the UI JSON from both.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class ContrastEnhancerElement : SettingAcceleratorElementBase
    {
        public ContrastEnhancerElement(Component parent, ResourceContrastEnhancer.UIType type, bool enable) : base(parent)
        {
            FSLogger.DebugC("UIType: %s1, enable: %s2", s1: type.GetEnumName(), s2: enable ? "T" : "F");
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceContrastEnhancer.Data(uiType, flagDim);
            FSLogger.DebugC("UIJson: %s1", s1: UIJson);
            base.Update();
        }
        /// <summary>
        /// Only records the dim flag; the JSON reflects it at the next Update call.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }

        private ResourceContrastEnhancer.UIType uiType;
        private bool flagDim = false;
    }
}
