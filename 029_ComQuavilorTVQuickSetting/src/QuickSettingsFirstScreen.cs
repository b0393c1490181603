/*
 * Defines the first-screen component that the entry point registers under "s/firstscreen". Its
 * cache reports children from a shared static flag: the single "s/setting" item when the flag is
 * set, none otherwise. The component carries one element whose UI JSON is fixed. Its constructor
 * registers the RootReload command to itself, so OnCommand sets the flag and queues a reset, child
 * reload and full update on the event manager.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

using Newtonsoft.Json.Linq;

namespace Com.Quavilor.TV.QuickSetting
{
    public class QuickSettingsLoadMgr
    {
        /// <summary>
        /// Static and shared by every first-screen instance. It is written by the entry point at
        /// startup and by OnCommand, and read by the cache's GetItems.
        /// </summary>
        public static bool IsNeedLoad = false;
    }

    public class QuickSettingsFirstScreenCache : ComponentCache
    {
        /// <summary>
        /// Returns true on both paths. Items holds either the one identifier "s/setting" or an
        /// empty array; for example, after RootReload sets the flag, it yields that single child.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            FSLogger.Error("---------------{0}-------------------", QuickSettingsLoadMgr.IsNeedLoad ? "TRUE" : "FALSE");
            if (QuickSettingsLoadMgr.IsNeedLoad)
            {
                items = new string[1] { "s/setting" };
            }
            else
            {
                items = new string[] { };
            }

            return true;
        }
    }

    public class FirstScreenElement : Element
    {
        public FirstScreenElement(Entity parent, string json = null) : base(parent, json) {}

        public override void Update()
        {
            // JObject.ToString yields indented JSON with the three fixed properties; no element
            // state is read.
            UIJson = new JObject
            {
                { "title", "Virtual Remote" },
                { "type", "Config" },
                { "hide_priority", "window" }
            }.ToString();
            return;
        }
    }

    public class QuickSettingsFirstScreen : Component, IHandleService
    {
        public static readonly string CLASS_ID = "s/firstscreen";

        /// <summary>
        /// The cache given to ComponentControl decides which children exist. CurrentElement points
        /// at the only entry in Elements. Registering RootReload with this instance routes that
        /// command to OnCommand.
        /// </summary>
        public QuickSettingsFirstScreen(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new QuickSettingsFirstScreenCache());

            // Set the BPIElement to guide the rendering of the home screen
            Elements = new Element[1] { new FirstScreenElement(this) };
            CurrentElement = Elements[0];
            Singleton<ServiceManager>.GetInstance().RegisterCommand("RootReload", "Reload Root Component", this);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new QuickSettingsFirstScreen(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.Debug("FirstScreen OnShow");
            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.Debug("FirstScreen OnPrepare");
            base.OnPrepare();
        }

        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            // The flag is set before the reload is queued, so the cache already reports the
            // setting child when the queued work runs. The command name, values, callback and
            // lambda argument go unused.
            QuickSettingsLoadMgr.IsNeedLoad = true;
            FSLogger.Error("-------{0}----------", QuickSettingsLoadMgr.IsNeedLoad ? "TRUE" : "FALSE");
            FSEventManager.Send<FSEventManager.Object>(o =>
            {
                Node = new object();
                ReloadChild();
                UpdateAll();
            });
        }
    }
}
