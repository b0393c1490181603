/*
 * Shows a top menu whose visibility follows an integer maintenance-mode key: 1 hides it and any
 * other value shows it. The constructor reads the key and starts watching it, and the callback
 * reapplies the rule and then calls UpdateItem. maintenanceModeNotifying records whether the watch
 * is active. OnExit therefore unwatches only once, and Run registers again only after an exit.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopMenu : Component
    {
        public static readonly string CLASS_ID = "d/topmenu";
        private string maintenanceModeVconf = "db/menu/maintenance_mode";
        private bool maintenanceModeNotifying;

        public CompTopMenu(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTopMenuCache());
            Elements = new Element[] { new CompTopMenuElement(this) };
            CurrentElement = Elements[0];

            // Example: a stored value of 1 hides the menu; 0 or 2 leaves it visible.
            int maintenanceMode = 0;
            Vconf.GetInt(maintenanceModeVconf, out maintenanceMode);
            if (maintenanceMode == 1)
            {
                Visible = false;
            }
            else
            {
                Visible = true;
            }
            // Keeps visibility in step with later changes to the key while the component runs.
            // The matching unregister happens on exit.
            Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
            maintenanceModeNotifying = true;
        }

        /// <summary>
        /// The finalizer unwatches the key regardless of the flag.
        /// </summary>
        ~CompTopMenu()
        {
            Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
        }

        public override void OnExit()
        {
            // The flag keeps a second OnExit from unwatching again.
            if (maintenanceModeNotifying)
            {
                Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
                maintenanceModeNotifying = false;
            }
            base.OnExit();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Registers again only if an earlier OnExit removed the watch; the constructor's
            // registration already covers the first Run.
            if (!maintenanceModeNotifying)
            {
                Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
                maintenanceModeNotifying = true;
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopMenu(parent, instanceId);
        }

        private void MaintenanceModeChangedCallback(IntPtr node, IntPtr userData)
        {
            // Reads the key name and integer value from the native node. Only the value decides
            // visibility; the name is just logged.
            VconfKeyNode keyNode = global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            string key = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(keyNode.keyname);
            int value = keyNode.intValue;

            FSLogger.InfoC("MaintenanceModeVconf Changed :: Key: %s1, Value: %d1", s1: key, d1: value);
            if (value == 1)
            {
                Visible = false;
            }
            else
            {
                Visible = true;
            }
            // Called after Visible is set, so the refresh sees the new state.
            UpdateItem();
        }
    }
}
