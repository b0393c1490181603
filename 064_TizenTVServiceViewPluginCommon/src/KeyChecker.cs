using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// KeyChecker checks overbuffering keys
    /// </summary>
    public class KeyChecker
    {
        /// <summary>
        /// These fields are passed by ref to the platform call, so the timestamps and codes from
        /// one check carry over into the next.
        /// </summary>
        private uint currentKeyTimeStamp = 0;
        private int currentKeyCode = 0;
        private uint newKeyTimeStamp = 0;
        private int newKeyCode = 0;


        /// <summary>
        /// The last input remote type
        /// </summary>
        public RemoteType LastInputRemoteType { get; set; } = RemoteType.Normal;


        /// <summary>
        /// X11-style key codes for the arrow keys and Return, matching the codes the window
        /// reports.
        /// </summary>
        private readonly int KEYCODE_UP = 111;
        private readonly int KEYCODE_LEFT = 113;
        private readonly int KEYCODE_RIGHT = 114;
        private readonly int KEYCODE_DOWN = 116;
        private readonly int KEYCODE_SELECT = 36;
        /// <summary>
        /// Shared single instance, so the key state above is common to all callers.
        /// </summary>
        private static readonly KeyChecker instance = new KeyChecker();

        /// <summary>
        /// Get an instance
        /// </summary>
        /// <returns>KeyChecker</returns>
        public static KeyChecker GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Check if there are any overbuffering keys
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckNotArrivedKeyEvent()
        {
            bool ret = TVWindow.CheckNotArrivedKeyEvent(
                Window.Instance, ref currentKeyTimeStamp, ref currentKeyCode, ref newKeyTimeStamp, ref newKeyCode);


            bool isLeftAndRightKeyPressed = CheckLeftAndRightKeyPressed();
            FSLogger.DebugC("[%s1] IsDirectKey[%s2] currentKeyCode[%d1] newKeyCode[%d2] repeatKey[%s3]",
            currentKeyCode, newKeyCode, 9999999, 9999999, 9999999, ret ? "true" : "false", IsDirectKey(newKeyCode) ? "true" : "false");


            // A pending event counts only when the newly buffered key is an arrow or Select. A
            // held Left or Right press counts even when no event is pending.
            if ((ret && IsDirectKey(newKeyCode) || ret && IsSelectKey(newKeyCode) || isLeftAndRightKeyPressed) == true)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check if there is any overbuffering left or right key
        /// </summary>
        /// <returns>bool</returns>
        private bool CheckLeftAndRightKeyPressed()
        {
            // Reading the last key event may throw; any failure is logged and treated as "not
            // pressed".
            try
            {
                Key LastKeyEvent = Window.Instance?.GetLastKeyEvent();
                if (LastKeyEvent == null)
                {
                    return false;
                }
                FSLogger.DebugC("Key[%s1], State[%s2]", 9999999, 9999999, 9999999, 9999999, 9999999, LastKeyEvent.KeyPressedName, FSLogger.GetEnumName(LastKeyEvent.State));

                // Only the Down state counts, so a released Left or Right key does not report
                // buffering.
                if (IsLeftAndRightKey(LastKeyEvent.KeyPressedName) && LastKeyEvent.State == Key.StateType.Down)
                {
                    return true;
                }
            }
            catch
            {
                FSLogger.ErrorC("Fail to GetLastKeyEvent()");
            }
            return false;
        }

        /// <summary>
        /// Check if the key code is direct key code
        /// </summary>
        /// <param name="keyCode">key code</param>
        /// <returns>bool</returns>
        private bool IsDirectKey(int keyCode)
        {
            return keyCode == KEYCODE_UP || keyCode == KEYCODE_LEFT || keyCode == KEYCODE_RIGHT || keyCode == KEYCODE_DOWN;
        }

        /// <summary>
        /// Check if the key code is select key code
        /// </summary>
        /// <param name="keyCode">key code</param>
        /// <returns>bool</returns>
        private bool IsSelectKey(int keyCode)
        {
            return keyCode == KEYCODE_SELECT;
        }

        /// <summary>
        /// Check if the key name is left or right
        /// </summary>
        /// <param name="keyName">key name</param>
        /// <returns>bool</returns>
        private bool IsLeftAndRightKey(string keyName)
        {
            return keyName == "Left" || keyName == "Right";
        }
    }
}
