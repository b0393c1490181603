namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>Hears a settings-menu item turn enabled or disabled (CompSettingEnableChecker).</summary>
    public interface IEnableListener
    {
        void OnChange(string key, bool changedValue);
    }
}
