/*
 * Menu entry whose title comes from the color space text resource. When selected, it reports the
 * selection together with its parent element. It then either opens the settings app at the color
 * space page, when enabled, or shows the disabled notice.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ColorSpaceMenuItem : CompSettingMenuBase
    {
        private Element parent;

        public ColorSpaceMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            this.ID = "ColorSpaceSetting";
            this.Enable = enable;
            // The value is in milliseconds, as noted, and is handed to the base class through
            // SelectLoadingTime.
            this.SelectLoadingTime = 20;  // ms
        }

        public override void Update()
        {
            Title = ResourceColorSpace.Text(ResourceColorSpace.TextType.ColorSpaceSetting);
        }

        //Voice command = picture setting
        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PICTURE_COLOR_SPACE_SETTINGS";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            // The KPI report goes out before the Enable check, so it is sent for enabled and
            // dimmed items alike.
            KPIManager.SendMenuSelect(this, parent);

            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("colorspace-mode", CompSettingCommon.RelocateType.None, false, false);
            }
            else
            {
                ColorSpaceCommon.ShowDisableInfomation();
            }
        }
    }
}
