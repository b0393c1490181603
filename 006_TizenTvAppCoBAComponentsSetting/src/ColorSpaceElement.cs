/*
 * Stands for one color space choice in the accelerator and owns a single menu item that gets the
 * enable state at construction. Update builds the element's UI JSON from its UI type and the dim
 * flag, then lets the base class refresh.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class ColorSpaceElement : SettingAcceleratorElementBase
    {
        private ResourceColorSpace.UIType uiType;
        private bool flagDim = false;

        public ColorSpaceElement(Component parent, ResourceColorSpace.UIType type, bool enable) : base(parent)
        {
            FSLogger.DebugC("UIType: %s1, enable: %s2", FSLogger.GetEnumName(type), (enable ? "T" : "F"));
            Menu = new List<MenuItem>() { new ColorSpaceMenuItem(this, enable) };

            this.uiType = type;
            // Dim is the inverse of enable. Update reads this flag when it builds the JSON, so a
            // change shows only after the next Update.
            this.flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceColorSpace.Data(uiType, flagDim);
            FSLogger.DebugC("UIJson: %s1", UIJson);

            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            UpdateMenu(enable);
            // The menu is refreshed before the dim flag changes. The element's own JSON still
            // waits for Update.
            this.flagDim = !enable;
        }
    }
}
