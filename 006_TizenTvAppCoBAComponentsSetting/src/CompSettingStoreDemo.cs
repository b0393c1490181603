/*
 * Shows a store-demo accelerator item in settings that is visible only while the store demo mode
 * config value is nonzero, and opens the menu app on the tools page when selected. The single
 * StoreDemoElement and the config listeners are set up either in the constructor and Run, or on
 * the first UpdateByOnShow when the instance starts from cache. Clearing useCache there makes
 * later OnExit calls remove the listeners. Config changes and element updates both recompute
 * visibility through IsStoreMode.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using BPICore = Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingStoreDemo : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.storedemo";
        /// <summary>
        /// When not cached, the element list is built right away; a cached instance gets its
        /// element on its first UpdateByOnShow. Visibility is read from config at construction
        /// either way.
        /// </summary>
        public CompSettingStoreDemo(BPICore.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if (!useCache)
            {
                Elements = new Element[] { new StoreDemoElement(this) };
                CurrentElement = Elements[0];
            }

            Visible = IsStoreMode();
        }
        ~CompSettingStoreDemo()
        {
        }
        /// <summary>
        /// Listeners are registered here only for non-cached instances, because cached ones
        /// register in UpdateByOnShow. This keeps each instance to a single registration.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }
        /// <summary>
        /// Unregisters under the same condition. After UpdateByOnShow has cleared useCache, this
        /// also covers instances that began cached.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static BPICore.Component Alloc(BPICore.Component parent, string instanceId)
        {
            return new CompSettingStoreDemo(parent, instanceId);
        }
        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_OOBE_RETAIL_MODE";
        }
        /// <summary>
        /// Focus is kept only when the menu is returning with type "tools", the same type that
        /// OnSelected sends when it launches the menu.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            return CheckMenuReturnType("tools");
        }
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            KPIManager.SendSelect(this);

            var launchParams = new Dictionary<string, string>();
            launchParams.Add("type", "tools");
            // enable boost
            launchParams.Add("__K_EX_FORCE_BOOST", "enable");

            // Passed by ref so the helper can add return parameters to the same dictionary before
            // launch.
            CompSettingCommon.AddLaunchReturnParam(ref launchParams);
            AppLauncher.LaunchApp("org.tizen.menu", launchParams, false);
        }

        public override string AcceleratorInfo()
        {
            return "SD";
        }

        private void RegisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.STORE_DEMO_MODE, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SET_OSD_LANGUAGE, this);
        }
        private void UnregisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SET_OSD_LANGUAGE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.STORE_DEMO_MODE, this);
        }
        /// <summary>
        /// Both watched keys land here, and the key is only logged. A demo-mode change toggles
        /// visibility, and a language change simply forces the item to re-render its text.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("key: %s1 /changedValue: %d1", FSLogger.GetEnumName(key), changedValue);
            
            Visible = IsStoreMode();
            UpdateItem();
        }

        /// <summary>
        /// On the first show of a cached instance, this registers listeners and builds the element.
        /// Setting useCache to false routes later Run and OnExit calls through the non-cached
        /// branches.
        /// </summary>
        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                RegisterUpdateHandler();

                Elements = new Element[] { new StoreDemoElement(this) };
                CurrentElement = Elements[0];
            }

            useCache = false;

            UpdateElements();
            UpdateItem();
            base.UpdateByOnShow();
        }

        /// <summary>
        /// Any nonzero config value counts as store mode: for example 1 gives true and 0 gives
        /// false. It is static so StoreDemoElement can check it without a component reference.
        /// </summary>
        internal static bool IsStoreMode()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.STORE_DEMO_MODE, out int storeMode);
            FSLogger.DebugC("storeMode: %d1", storeMode);

            return storeMode != 0;
        }
    }

    internal sealed class StoreDemoElement : SettingAcceleratorElementBase
    {
        public StoreDemoElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // Re-evaluates the parent's visibility on every element update, so the item hides as
            // soon as demo mode reads 0.
            Parent.Visible = CompSettingStoreDemo.IsStoreMode();
            UIJson = ResourceStoreDemo.Data();
            base.Update();
        }
    }
}
