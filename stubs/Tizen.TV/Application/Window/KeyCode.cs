// Stand-in for the TV platform's window library (Tizen.TV.Application.Window): the remote's key codes and their names.
namespace Tizen.TV.Application.Window
{
    /// <summary>
    /// The remote's key codes. Their numbers are the TV's own and no file here gives them: they are left 0
    /// (see README). No key has a name here: GetKeyName gives null.
    /// </summary>
    public class KeyCode
    {
        private static readonly KeyCode instance = new KeyCode();

        public static readonly uint Key0;
        public static readonly uint Key1;
        public static readonly uint Key2;
        public static readonly uint Key3;
        public static readonly uint Key4;
        public static readonly uint Key5;
        public static readonly uint Key6;
        public static readonly uint Key7;
        public static readonly uint Key8;
        public static readonly uint Key9;
        public static readonly uint KeyApps;
        public static readonly uint KeyAudioNext;
        public static readonly uint KeyAudioPause;
        public static readonly uint KeyAudioPlay;
        public static readonly uint KeyBackSpace;
        public static readonly uint KeyBlue;
        public static readonly uint KeyChannelDown;
        public static readonly uint KeyChannelUp;
        public static readonly uint KeyDown;
        public static readonly uint KeyExit;
        public static readonly uint KeyGreen;
        public static readonly uint KeyHome;
        public static readonly uint KeyInfo;
        public static readonly uint KeyLeft;
        public static readonly uint KeyMenu;
        public static readonly uint KeyMinus;
        public static readonly uint KeyMore;
        public static readonly uint KeyNextChapter;
        public static readonly uint KeyOK;
        public static readonly uint KeyPlayBack;
        public static readonly uint KeyPower;
        public static readonly uint KeyPreviousChapter;
        public static readonly uint KeyRecord;
        public static readonly uint KeyRed;
        public static readonly uint KeyReturn;
        public static readonly uint KeyRewind;
        public static readonly uint KeyRight;
        public static readonly uint KeySource;
        public static readonly uint KeyStop;
        public static readonly uint KeyTTXMIX;
        public static readonly uint KeyUp;
        public static readonly uint KeyVirtualOption;
        public static readonly uint KeyVolumeDown;
        public static readonly uint KeyVolumeUp;
        public static readonly uint KeyYellow;

        public static KeyCode Instance()
        {
            return instance;
        }

        public string GetKeyName(uint keyCode)
        {
            return null;
        }
    }
}
