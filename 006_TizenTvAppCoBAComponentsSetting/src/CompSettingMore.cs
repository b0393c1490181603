/*
 * Provides the quick-settings entry that opens the settings app with its default arguments. Its
 * MoreElement is built in the constructor, or on the first UpdateByOnShow when useCache is set;
 * that method then clears useCache. On signage devices the entry also listens for BPI events
 * between Run and OnExit. In that window, panel on and panel off are turned into
 * CompSettingCommon.ShowState changes. Selecting the entry sends a KPI select event before the
 * launch.
 */
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingMore : CompSettingAcceleratorBase, OnBPIListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.more";
        public CompSettingMore(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if (!useCache)
            {
                base.Elements = new Element[]
                {
                    new MoreElement(this)
                };
                base.CurrentElement = base.Elements[0];
            }
        }
        ~CompSettingMore() { }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // BPI events are registered only on signage. OnExit tests the same property, so
            // registration and removal stay paired.
            if (FSSystemProperty.IsSignage)
            {
                BPIFactory.GetInstance().RegisterEvent(this);
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            if (FSSystemProperty.IsSignage)
            {
                BPIFactory.GetInstance().UnregisterEvent(this);
            }
        }

        /// <summary>
        /// Panel on sets ShowState true and panel off sets it false, but only when DB.PACKAGE_NAME
        /// differs from CompSettingCommon.PROCESS_NAME. Any other event is only logged.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.InfoC("CompSettingMore Event: %s1", FSLogger.GetEnumName(e));

            if (BPIEvent.PANELON == e)
            {
                if (DB.PACKAGE_NAME != CompSettingCommon.PROCESS_NAME)
                {
                    CompSettingCommon.ShowState = true;
                }
            }
            else if (BPIEvent.PANELOFF == e)
            {
                if (DB.PACKAGE_NAME != CompSettingCommon.PROCESS_NAME)
                {
                    CompSettingCommon.ShowState = false;
                }
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingMore Alloc");
            return (Component)new CompSettingMore(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_QUICK_ALL_SETTINGS";
        }

        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingMore OnSelected");
            base.OnSelected(element);

            // KPI : PDM-154_Setting
            KPIManager.SendSelect(this);

            // Called with no arguments, unlike the input device entry, which names a target page.
            CompSettingCommon.LaunchSettingApp();
        }

        public override string AcceleratorInfo()
        {
            return "MO";
        }

        public override bool WantToMaintainLastFocus()
        {
            // Returns true only for the exact caller id "org.tizen.menu"; null or any other value
            // gives false.
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: %s1", data);
            if (data == "org.tizen.menu")
            {
                return true;
            }

            return false;
        }

        public override void UpdateByOnShow()
        {
            // On the cached path the element is built and the elements and item are refreshed
            // before useCache is cleared. Later shows skip this block unless useCache is set
            // again.
            if (useCache)
            {
                base.Elements = new Element[]
                {
                    new MoreElement(this)
                };
                base.CurrentElement = base.Elements[0];
                base.UpdateElements();
                base.UpdateItem();
            }
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    #region Element
    internal sealed class MoreElement : SettingAcceleratorElementBase
    {
        public MoreElement(Entity parent) : base(parent) { }

        public override void Update()
        {
            // The UI JSON is reloaded from ResourceMore on each update before the base update
            // runs.
            base.UIJson = ResourceMore.Data();
            base.Update();
        }
    }
    #endregion
}
