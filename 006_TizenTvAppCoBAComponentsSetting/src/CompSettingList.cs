/*
 * Chooses the top-level children of the settings view from two inputs. Only when the
 * hidden-setting config flag is false and the maintenance-mode vconf value is 0 does it return
 * both the settings layer and the edit layer. Any other combination gives the settings layer
 * alone, and the method always returns true.
 */
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingList : ComponentCache
    {
        private string instanceId;
        public readonly string PARTNER_CLASS_ID = "s/partner.setting.layer";

        public CompSettingList(string instanceId)
        {
            FSLogger.DebugC("instanceId: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, instanceId);
            this.instanceId = instanceId;
        }

        public override bool GetItems(out string[] items)
        {
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.COM_HIDDEN_SETTING, out bool bHiddenSetting);

            int nMaintenanceMode;
            Vconf.GetInt("db/menu/maintenance_mode", out nMaintenanceMode);
            // Example: maintenance mode 1 with the hidden setting off still drops the edit layer.
            if (bHiddenSetting == false && nMaintenanceMode == 0)
            {
                items = new string[]{
                    CompSettingLayer.CLASS_ID,
                    CompSettingEditLayer.CLASS_ID
                };
            }
            else
            {
                items = new string[]{
                    CompSettingLayer.CLASS_ID
                };
            }

            return true;
        }
    }
}
