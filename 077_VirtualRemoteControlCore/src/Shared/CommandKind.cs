namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// Commands the pad can receive. None is the default value.
    /// </summary>
    public enum CommandKind
    {
        None,
        Show,
        Hide,
        RequestOptionToEPG,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        Terminate,
        OnWindow
    }
}
