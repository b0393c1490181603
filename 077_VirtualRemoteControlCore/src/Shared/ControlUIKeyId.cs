/*
 * Control UI keys, numbered in order from KeyUp at 0 through KeyHome at 22 and on to TVinfo at 28.
 * IVirtualKeyManager.SendVKForControlUIKey takes one, and inserting a member mid-list renumbers
 * every later key.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum ControlUIKeyId
    {
        KeyUp,
        KeyDown,
        KeyLeft,
        KeyRight,
        KeyOK,
        KeyBack,
        KeyExit,
        KeyPlayBack,
        KeyAndroidMenu,
        KeyMore,
        KeyRaiseChannel,
        KeyLowerChannel,
        KeyBTVoice,
        KeyChannelGuide,
        KeyPlay,
        KeyPause,
        KeyStop,
        KeyFastForward,
        KeyRewind,
        KeySkipBack,
        KeySkipForward,
        KeyVirtualOption,
        KeyHome,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        TVExit,
        TTVExit,
        Info,
        IgnoreExit,
        MENU,
        TVinfo
    }
}
