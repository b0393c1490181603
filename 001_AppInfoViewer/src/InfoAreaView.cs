/*
 * Holds an id and version pair for a package, and a radio button that applies a setting as soon as
 * it is selected. RadioItem.OnSelected branches on its Name to choose the setting and on Index to
 * choose on or off: a vconf boolean, the presence of a marker file, or a vconf integer. Failures
 * are only logged, and the base handler runs afterwards in every case.
 */
using System;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Applications;

namespace AppInfoViewer
{
    /*
     * Package information class
     */
    class PackageData
    {
        public string Id { get; set; }
        public string Version { get; set; }
    }

    /*
     * Radio item class for handling upgrade, WAS App Auto update, and Canary mode.
     */
    class RadioItem : RadioButton
    {
        /// <summary>
        /// Must be set to one of the three names tested in OnSelected; with the default empty name,
        /// selection applies no setting.
        /// </summary>
        public string Name = "";

        public RadioItem(Attributes attr) : base(attr)
        {
        }

        protected override void OnSelected()
        {
            if (Name == "serverEnabledItems")
            {
                Tizen.Log.Info("AppInfoViewer", "Server upgrade enabled button is selected: " + this.Index);

                int res = 0;
                // Index 0 enables and 1 disables; any other index leaves res at 0, so nothing is
                // set or logged.
                if (this.Index == 0)
                {
                    res = Tizen.TV.System.Vconf.SetBool(ComDef.VCONF_SERVER_UPGRADE_ENABLED, true);
                }
                else if (this.Index == 1)
                {
                    res = Tizen.TV.System.Vconf.SetBool(ComDef.VCONF_SERVER_UPGRADE_ENABLED, false);
                }

                if (res != 0)
                {
                    Tizen.Log.Info("AppInfoViewer", "Failed to set vconf value: " + res);
                }
            }
            else if (Name == "WASAppAutoUpdateItems")
            {
                Tizen.Log.Info("AppInfoViewer", "WAS App Auto Update button is selected: " + this.Index);

                bool isCreated = false;

                if (this.Index == 0)
                {
                    // Index 0 removes the fail marker and counts as success once the file is gone;
                    // index 1 creates it empty and counts as success once it exists.
                    File.Delete("/opt/share/webappservice/common/app_update_fail");
                    isCreated = !File.Exists("/opt/share/webappservice/common/app_update_fail");
                }
                else if (this.Index == 1)
                {
                    new StreamWriter("/opt/share/webappservice/common/app_update_fail").Close();
                    isCreated = File.Exists("/opt/share/webappservice/common/app_update_fail");
                }

                if (!isCreated)
                {
                    Tizen.Log.Info("AppInfoViewer", "Failed to set the item: " + this.Index);
                }
            }
            else if (Name == "CanaryItems")
            {
                Tizen.Log.Info("AppInfoViewer", "Canary enabled button is selected: " + this.Index);

                int res = 0;
                if (this.Index == 0)
                {
                    res = Tizen.TV.System.Vconf.SetInt("db/was/app_canary_internal_test", 1);
                }
                else if (this.Index == 1)
                {
                    res = Tizen.TV.System.Vconf.SetInt("db/was/app_canary_internal_test", 0);
                }

                if (res != 0)
                {
                    Tizen.Log.Info("AppInfoViewer", "Failed to set vconf value: " + res);
                }
            }

            // The base behaviour runs after the setting, whether or not the write succeeded.
            base.OnSelected();
        }
    }
}
