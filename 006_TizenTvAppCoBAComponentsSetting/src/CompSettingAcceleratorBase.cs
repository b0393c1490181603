using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The setting layer's tiles (accelerators). Work in progress: the members its 25 subclasses and CompSetting use
    /// (useCache, settingEnable, flagEnable, SetEnableStatus, GetEnableStatus, UpdateByOnShow, UpdateEnable,
    /// VoiceSelectCommandSid, VoiceMenuCommandSid(bool), DefaultVisible, CheckMenuReturnType(string)) are not written yet.
    /// </summary>
    public abstract class CompSettingAcceleratorBase : Component
    {
        protected CompSettingAcceleratorBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
        }
    }
}
