/*
 * Defines a menu entry titled with the projector Focus text that, when chosen, reports itself and
 * its owning element to KPIManager and opens the projector setting app at its focus page.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class FocusMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Owning element, passed with this item to KPIManager.SendMenuSelect.
        /// </summary>
        Element parent;
        public FocusMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "Focus";
            Enable = enable;
            SelectLoadingTime = 20;
        }
        public override void Update()
        {
            Title = ResourceProjector.Text(ResourceProjector.TextType.Focus);
        }
        public override string VoiceMenuCommandSid()
        {
            return "PJT_SID_CAMAR_FOCUS";
        }
        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            ProjectorCommon.LaunchProjectorSetting("focus");
        }
    }
}
