namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// IR is the first value and so the default.
    /// </summary>
    public enum RemoteControlType
    {
        IR,
        Bluetooth,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        LITE,
        SAPPHIRE
    };
}
