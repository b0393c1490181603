// Stand-in for the TV window library's remote key codes (Tizen.TV.Application.Window.KeyCode); no file gives their numbers: numbered in the order their callers name them, after the digits' codes (10..19) of the NUI stand-in.
namespace Tizen.TV.Application.Window
{
    public static class KeyCode
    {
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
    }
}
