/*
 * Holds the platform key names, as strings, for the remote keys the app handles. The arrow keys
 * use plain names, OK uses "Return", and the remaining keys use names with the X keysym prefix
 * "XF86".
 */
namespace VirtualRemoteControl.TizenTV.Shared
{
    /// <summary>
    /// The key name constants for Tizen TV.
    /// </summary>
    public static class TizenTVConstants
    {
        public const string KeyUp = "Up";
        public const string KeyDown = "Down";
        public const string KeyLeft = "Left";
        public const string KeyRight = "Right";
        /// <summary>
        /// The OK key is reported under the name "Return", not "Ok".
        /// </summary>
        public const string KeyOk = "Return";
        public const string KeyPlayBack = "XF86PlayBack";
        public const string KeyAndroidMenu = "XF86AndroidMenu";
        public const string KeyBack = "XF86Back";
        public const string KeyExit = "XF86Exit";
        public const string KeyMore = "XF86More";
        public const string KeyColor = "XF86Color";
        public const string KeyHome = "XF86Home";
        public const string KeyTVPlus = "XF86KeyTVPlus";
        public const string KeyNetFlix = "XF86Netflix";
        public const string KeyAmazon = "XF86Amazon";
        public const string KeyWWW = "XF86WWW";
        public const string KeyRaiseChannel = "XF86RaiseChannel";
        public const string KeyLowerChannel = "XF86LowerChannel";
        public const string KeyBTVoice = "XF86BTVoice";
        public const string KeyChannelGuide = "XF86ChannelGuide";
    }
}
