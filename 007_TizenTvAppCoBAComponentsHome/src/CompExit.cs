/*
 * Home component for the exit tile, whose visibility follows the integer vconf key
 * db/menu/maintenance_mode: the tile is visible only when the key is 1. The constructor reads the
 * key once and subscribes to its changes. OnExit unsubscribes and Run subscribes again, and
 * maintenanceModeNotifying records whether a subscription is active so Run does not register a
 * second time. Selecting the tile launches the maintenance-mode app with a fixed bundle.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// 종료
    /// </summary>
    public class CompExit : Component
    {
        public static readonly string CLASS_ID = "s/exit";

        private string maintenanceModeVconf = "db/menu/maintenance_mode";
        /// <summary>
        /// True while MaintenanceModeChangedCallback is registered with Vconf; OnExit and Run
        /// consult it so that registration and removal stay paired.
        /// </summary>
        private bool maintenanceModeNotifying;

        public class CompExitElement : Element
        {
            public CompExitElement(Entity parent)
                : base(parent, null)
            { }

            /// <summary>
            /// Builds the tile JSON from an anonymous object holding the localized exit title, a
            /// SystemTileView type and a system edit list layer with composition_item set.
            /// </summary>
            public override void Update()
            {

                var uiData = new
                {
                    title = ResourceHelper.Text("COM_SID_EXIT"),
                    type = "SystemTileView",
                    extension = new
                    {
                        layer_type = "systemeditlist",
                        layer_style = "systemeditlist01",
                        composition_item = true
                    }
                };
                UIJson = JsonMap.Serialize(uiData);

            }
        }

        public CompExit(Component parent, string instanceId = null)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Info(parent.ClassID??"");
            Elements = new[] { new CompExitElement(this) };
            CurrentElement = Elements[0];

            //종료는 오프라인이어도 노출
            //visible 기본값이 TRUE이기 때문에 바로 visible 속성을 제어하도록 함.
            Vconf.GetInt(maintenanceModeVconf, out int maintenanceModeVconfValue);
            // Any value other than 1 hides the tile.
            if (maintenanceModeVconfValue == 1)
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }

            // The callback is registered while the component runs and removed on exit, so the
            // native side never keeps calling into an exited component.
            Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback, IntPtr.Zero);
            maintenanceModeNotifying = true;
        }

        ~CompExit()
        {
            Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.Info(parent.ClassID??"");
            return new CompExit(parent, instanceId);
        }

        /// <summary>
        /// Vconf change handler. It marshals the native key node and takes its integer value, then
        /// sets Visible the same way the constructor does: 1 shows the tile and anything else hides
        /// it. It finally calls UpdateItem so the new visibility is shown.
        /// </summary>
        private void MaintenanceModeChangedCallback(IntPtr node, IntPtr userData)
        {
            var changedValue = global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            string keyName = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(changedValue.keyname)!;
            int maintenanceModeVconfValue = changedValue.intValue;
            FSLogger.InfoC("MaintenanceModeVconf Changed :: Key: %s1, Value: %d1", d1: maintenanceModeVconfValue, s1: keyName);

            if (maintenanceModeVconfValue == 1)
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }

            //For Visible Update
            UpdateItem();
        }

        /// <summary>
        /// Unsubscribes before base.OnExit and clears the flag, so that a later Run can subscribe
        /// again.
        /// </summary>
        public override void OnExit()
        {
            FSLogger.Error();
            if (maintenanceModeNotifying)
            {
                Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
                maintenanceModeNotifying = false;
            }
            base.OnExit();
        }

        /// <summary>
        /// Resubscribes after base.Run when an earlier OnExit has removed the callback.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            if (!maintenanceModeNotifying)
            {
                Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback, IntPtr.Zero);
                maintenanceModeNotifying = true;
            }
        }

        /// <summary>
        /// Runs the base selection handling first, then launches the maintenance-mode app with a
        /// bundle that marks the entry point as the first screen.
        /// </summary>
        public override void OnSelected(Element element)
        {
            FSLogger.Error(element.ElementID??"");
            base.OnSelected(element);
            
            var bundle = new Dictionary<string, string>()
            {
                { "enter_point", "firstscreen" },
                { "launcherType", "Volt" },
                { "__K_SPLASH_SCREEN", "LA_UI_DEFAULT" },
                { "__K_EX_FORCE_BOOST", "enable" }
            };

            AppLauncher.LaunchApp("com.quavilor.tv.maintenance-mode", bundle, false);

        }
    }
}
