using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Setting component menu item which has calculated state of corresponding feature.
    /// This is the base class and every component should inherit it. 
    /// </summary>
    public abstract class CompSettingMenuBase : CommonMenuItem
    {
        /// <summary>
        /// Empty by default; override to supply a voice command ID.
        /// </summary>
        public virtual string VoiceMenuCommandSid()
        {
            return "";
        }

        public virtual void SetMenuEnable(bool enable)
        {
            // Logs the previous enable state, before the new value is assigned.
            FSLogger.DebugP("ID:%s1, Enable: %s2", ID, Enable ? "T" : "F");
            Enable = enable;
        }
    }
}
