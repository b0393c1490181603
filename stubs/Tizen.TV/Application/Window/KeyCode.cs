// Stand-in for the TV window library's remote key codes (Tizen.TV.Application.Window.KeyCode); no file gives their numbers: the digits
// take the NUI stand-in's digit codes (10..19), the others are numbered from 20 in the order their callers name them.
namespace Tizen.TV.Application.Window
{
    public class KeyCode
    {
        private static readonly KeyCode instance = new KeyCode();

        public const uint Key0 = 10;
        public const uint Key1 = 11;
        public const uint Key2 = 12;
        public const uint Key3 = 13;
        public const uint Key4 = 14;
        public const uint Key5 = 15;
        public const uint Key6 = 16;
        public const uint Key7 = 17;
        public const uint Key8 = 18;
        public const uint Key9 = 19;
        public const uint KeyPower = 20;
        public const uint KeyChannelUp = 21;
        public const uint KeyChannelDown = 22;
        public const uint KeyVolumeUp = 23;
        public const uint KeyVolumeDown = 24;
        public const uint KeyUp = 25;
        public const uint KeyDown = 26;
        public const uint KeyLeft = 27;
        public const uint KeyRight = 28;
        public const uint KeyOK = 29;
        public const uint KeyReturn = 30;
        public const uint KeyHome = 31;
        public const uint KeyMenu = 32;
        public const uint KeySource = 33;
        public const uint KeyApps = 34;
        public const uint KeyAudioNext = 35;
        public const uint KeyAudioPause = 36;
        public const uint KeyAudioPlay = 37;
        public const uint KeyBackSpace = 38;
        public const uint KeyBlue = 39;
        public const uint KeyExit = 40;
        public const uint KeyGreen = 41;
        public const uint KeyInfo = 42;
        public const uint KeyMinus = 43;
        public const uint KeyMore = 44;
        public const uint KeyNextChapter = 45;
        public const uint KeyPlayBack = 46;
        public const uint KeyPreviousChapter = 47;
        public const uint KeyRecord = 48;
        public const uint KeyRed = 49;
        public const uint KeyRewind = 50;
        public const uint KeyStop = 51;
        public const uint KeyTTXMIX = 52;
        public const uint KeyVirtualOption = 53;
        public const uint KeyYellow = 54;

        public static KeyCode Instance()
        {
            return instance;
        }

        /// <summary>The name of a key code: no key has a name here (null).</summary>
        public string GetKeyName(uint keyCode)
        {
            return null;
        }
    }
}
