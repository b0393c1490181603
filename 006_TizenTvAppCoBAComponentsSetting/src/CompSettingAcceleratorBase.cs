using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The setting layer's tiles (accelerators): their enable state (the settings menu item behind them), the update
    /// when the layer shows them, their voice commands and their default visibility.
    /// </summary>
    public abstract class CompSettingAcceleratorBase : Component
    {
        /// <summary>
        /// True while the tile stands in the parent's cached child list and has not been shown yet: its elements and
        /// listeners are made on its first show (UpdateByOnShow) instead of at construction.
        /// </summary>
        protected bool useCache = false;

        /// <summary>The tile's settings menu item is enabled (the last state set).</summary>
        protected bool settingEnable = true;

        /// <summary>Guards the rebuild of the tile's elements.</summary>
        protected readonly object autoLock = new object();

        protected CompSettingAcceleratorBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            List<string> cacheList = parent?.CacheList();
            useCache = cacheList != null && cacheList.Contains(ComponentID(classId, instanceId));
        }

        /// <summary>Keeps the enable state and hands it to the elements and their menus; the elements (rebuilt or with
        /// the new state) then go to the view.</summary>
        public virtual void SetEnableStatus(bool enable)
        {
            settingEnable = enable;
            if (Elements == null)
            {
                return;
            }
            foreach (Element element in Elements)
            {
                if (element is SettingAcceleratorElementBase accelerator)
                {
                    accelerator.UpdateEnable(enable);
                    accelerator.UpdateMenu(enable);
                }
            }
            UpdateElements();
            UpdateItem();
        }

        /// <summary>Called one tile after another when the setting layer shows: the enable state is asked again.</summary>
        public virtual void UpdateByOnShow()
        {
            UpdateEnable();
        }

        /// <summary>Reads the enable state of the tile's settings menu item.</summary>
        public virtual void UpdateEnable()
        {
        }

        /// <summary>The voice command (SID) that selects the tile.</summary>
        public virtual string VoiceSelectCommandSid()
        {
            return null;
        }

        /// <summary>The voice commands of the menus of the tile's elements.</summary>
        public virtual List<string> VoiceMenuCommandSid(bool flagRegister)
        {
            List<string> commands = new List<string>();
            if (Elements == null)
            {
                return commands;
            }
            foreach (Element element in Elements)
            {
                if (element?.Menu == null)
                {
                    continue;
                }
                foreach (MenuItem menu in element.Menu)
                {
                    string sid = (menu as CompSettingMenuBase)?.VoiceMenuCommandSid();
                    if (!string.IsNullOrEmpty(sid) && !commands.Contains(sid))
                    {
                        commands.Add(sid);
                    }
                }
            }
            return commands;
        }

        /// <summary>Whether the setting layer shows the tile by default.</summary>
        public virtual bool DefaultVisible()
        {
            return Visible;
        }

        public virtual void SetVisible()
        {
        }

        /// <summary>
        /// Whether the app came back from the settings app opened at this menu (org.tizen.menu as the caller, the
        /// menu as the "type" of its app-control data, the key the tiles launch it with).
        /// </summary>
        protected bool CheckMenuReturnType(string menu)
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            if (string.IsNullOrEmpty(data))
            {
                return false;
            }
            try
            {
                Dictionary<string, string> map = JsonSerializer.Deserialize<Dictionary<string, string>>(data);
                return map != null && map.TryGetValue("type", out string type) && type == menu;
            }
            catch (JsonException e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>The TV is not on (standby or off): the tiles skip their updates.</summary>
        protected bool IsStandByMode()
        {
            return new FSPowerManager().PowerState() != FSPowerManager.State.On;
        }
    }
}
