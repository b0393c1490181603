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

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        HORIZONTAL,
        NORMAL,
        VERTICAL
    };
}
