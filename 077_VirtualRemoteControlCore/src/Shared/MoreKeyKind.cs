namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// What the More key opens. None is the default value.
    /// </summary>
    public enum MoreKeyKind
    {
        None,
        SettingDigitOption,
        SettingDigitColor,
    };
}
