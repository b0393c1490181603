/*
 * Defines a menu entry titled with the projector settings text that, when chosen, reports itself
 * and its owning element to KPIManager and launches the org.tizen.menu app with a parameter
 * dictionary.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ProjectorSettingsMenuItem : CompSettingMenuBase
    {
        Element parent;
        public ProjectorSettingsMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "ProjectorSettings";
            Enable = enable;
            SelectLoadingTime = 20;
        }
        public override void Update()
        {
            Title = ResourceProjector.Text(ResourceProjector.TextType.ProjectorSettings);
        }
        public override string VoiceMenuCommandSid()
        {
            return "PJT_SID_CAAPR_PJT_SETTINGS";
        }
        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);

            Dictionary<string, string> level2Params = new Dictionary<string, string>();
            // The target is always keystone, whichever element holds this entry.
            level2Params.Add("menuitem", "keystone");
            level2Params.Add("__K_EX_FORCE_BOOST", "enable");
            // The dictionary is passed by reference to CompSettingCommon.AddLaunchReturnParam
            // after the fixed entries are added and before it goes to LaunchApp.
            CompSettingCommon.AddLaunchReturnParam(ref level2Params);
            AppLauncher.LaunchApp("org.tizen.menu", level2Params, false);
        }
    }
}
