/*
 * Defines the system-settings entry: a component whose single child is class ID "s/setting". Its
 * element describes it as a SysSingleLayer with the localized Settings title and the same icon for
 * the focused and unfocused states. The constructor connects the cache through a ComponentControl
 * and makes the element current, and the lifecycle overrides log before deferring to the base
 * class.
 */
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public class CompSystemSettingCache : ComponentCache
    {
        /// <summary>
        /// Always succeeds with one fixed child ID.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            items = new string[] { "s/setting" };
            return true;
        }
    }

    public class CompSystemSettingElement : Element
    {
        public CompSystemSettingElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        /// <summary>
        /// The title text and icon path are looked up through ResourceSettingHelper on every
        /// update, not stored.
        /// </summary>
        public override void Update()
        {
            JsonObject uiJson = new JsonObject {
                {"type", "SysSingleLayer" },
                {"title", ResourceSettingHelper.Text("COM_TV_SID_SETTINGS_DAN_FS")},
                {"focused_icon", ResourceSettingHelper.GetResourcePath("home_i_icon_system_settings.svg")},
                {"unfocused_icon", ResourceSettingHelper.GetResourcePath("home_i_icon_system_settings.svg")},
                {"keep_view", true}
            };

            UIJson = uiJson.ToString();
        }
    }

    public class CompSystemSetting : Component
    {
        public static readonly string CLASS_ID = "s/systemsettings";

        public CompSystemSetting(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompSystemSettingCache());
            Elements = new Element[] { new CompSystemSettingElement(this, null) };
            CurrentElement = Elements[0];
        }
        /// <summary>
        /// Factory with the constructor's signature; each call returns a new instance.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSystemSetting(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.DebugC("");
            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.DebugC("");
            base.OnPrepare();
        }

        /// <summary>
        /// Base selection handling runs first, then this component's ID is logged.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            FSLogger.DebugC("%s1 Selected", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, ID);
        }
    }
}
