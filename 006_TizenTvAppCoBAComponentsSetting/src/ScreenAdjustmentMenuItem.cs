/*
 * Defines a menu entry titled with the projector screen adjustment text that, when chosen, reports
 * itself and its owning element to KPIManager and opens the projector setting app at its
 * screen-adjustment page.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ScreenAdjustmentMenuItem : CompSettingMenuBase
    {
        Element parent;
        public ScreenAdjustmentMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "ScreenAdjustment";
            Enable = enable;
            SelectLoadingTime = 20;
        }
        public override void Update()
        {
            Title = ResourceProjector.Text(ResourceProjector.TextType.ScreenAdjustment);
        }
        public override string VoiceMenuCommandSid()
        {
            return "COM_SID_SCREEN_ADJUSTMENT";
        }
        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            ProjectorCommon.LaunchProjectorSetting("screen-adjustment");
        }
    }
}
