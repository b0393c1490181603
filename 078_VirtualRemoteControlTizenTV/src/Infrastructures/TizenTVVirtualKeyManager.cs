using System.Threading;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using static Tizen.TV.Application.Window.KeyCode;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
    /// <summary>
    /// Maps on-screen buttons to key codes and injects them as presses through a virtual key
    /// device.
    /// </summary>
    public class TizenTVVirtualKeyManager : IVirtualKeyManager
    {
        public const string DeviceName = "virtual key device";

        private ILogger _logger;

        private VirtualKey _vk;

        private const uint KeyBackSpace = 0x16;

        private const uint KeyVirtualOption = 0x243;

        private Dictionary<MenuItemId, uint> _menuItemIdToKeyCodeMap = new Dictionary<MenuItemId, uint>();

        private Dictionary<ControlUIKeyId, uint> _keyIdToKeyCodeMap = new Dictionary<ControlUIKeyId, uint>();

        public TizenTVVirtualKeyManager(ILogger logger) 
        {
            _logger = logger;
        }

        /// <summary>
        /// Map entries are added with Dictionary.Add, so calling Create twice throws
        /// ArgumentException on the first duplicate id.
        /// </summary>
        public void Create()
        {
            _logger.TraceBegin();

            _vk = new VirtualKey(DeviceName);

            InitializeNumericPadKeyCodeMap();
            InitializeOptionPadKeyCodeMap();
            InitializeColorPadKeyCodeMap();
            InitializeKeyIdToCodeMap();

            _logger.TraceEnd();
        }

        public void Destroy()
        {
            _vk.Dispose();
        }

        /// <summary>
        /// Ids with no mapping are ignored without a log entry, unlike SendVKForMenuItemId.
        /// </summary>
        public void SendVKForControlUIKey(ControlUIKeyId keyId, bool ungrab = false)
        {
            if (_keyIdToKeyCodeMap.TryGetValue(keyId, out uint code))
            {
                // While this application holds an exclusive grab, it would receive its own
                // injected key. Releasing the grab first lets the press reach another application.
                if (ungrab)
                {
                    string keyName = KeyCode.Instance().GetKeyName(code);

                    _logger.Info($"keyName={keyName} for keyCode={code}");

                    TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, keyName, TVKeyGrabModes.Exclusive);
                }

                // Only a press is sent; no release follows.
                _vk.Send(code, ActionType.Press);
                _logger.Info($"sent keycode={code} for keyId={keyId}");

                // Takes the exclusive grab back after the send. Like the menu path, it waits 20 ms
                // before the grab.
                if (ungrab)
                {
                    Thread.Sleep(20);

                    string keyName = KeyCode.Instance().GetKeyName(code);

                    _logger.Info($"keyName={keyName} for keyCode={code}");

                    TVWindow.GrabKey(Tizen.NUI.Window.Instance, keyName, TVKeyGrabModes.Exclusive);
                }
            }
        }
        public void SendVKForMenuItemId(MenuItemId menuItemId, bool ungrab)
        {
            if (_menuItemIdToKeyCodeMap.TryGetValue(menuItemId, out uint code))
            {
                if (ungrab)
                {
                    string keyName = KeyCode.Instance().GetKeyName(code);

                    _logger.Info($"keyName={keyName} for keyCode={code}");

                    TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, keyName, TVKeyGrabModes.Exclusive);
                }

                _vk.Send(code, ActionType.Press);
                _logger.Info($"sent keycode={code} for menuItem={menuItemId}");

                // Waits 20 ms before grabbing the key again, giving the injected press time to be
                // delivered while the grab is released.
                if (ungrab)
                {
                    Thread.Sleep(20);

                    string keyName = KeyCode.Instance().GetKeyName(code);

                    _logger.Info($"keyName={keyName} for keyCode={code}");

                    TVWindow.GrabKey(Tizen.NUI.Window.Instance, keyName, TVKeyGrabModes.Exclusive);
                }            
            }
            else
            {
                // The press is not sent and no grab changes when the id has no mapping.
                _logger.Warn($"not found keycode for menuItem={menuItemId}");
            }
        }
        
        /// <summary>
        /// Ids must be unique across the three menu maps because they share one dictionary. Key
        /// codes may repeat.
        /// </summary>
        private void InitializeNumericPadKeyCodeMap()
        {
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_TTX, KeyTTXMIX);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_0, Key0);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_1, Key1);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_2, Key2);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_3, Key3);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_4, Key4);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_5, Key5);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_6, Key6);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_7, Key7);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_8, Key8);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_9, Key9);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_Delete, KeyBackSpace);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_Left, KeyLeft);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_Right, KeyRight);
            // Arrow is sent as the minus key.
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Numeric_Dash, KeyMinus);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Option_Enter, KeyOK);
        }

        private void InitializeOptionPadKeyCodeMap()
        {
            _menuItemIdToKeyCodeMap.Add(MenuItemId.RedA, KeyRed);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.GreenB, KeyGreen);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.YellowC, KeyYellow);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.BlueD, KeyBlue);
            // The option pad's, the Exit and the colour pad's colour items send the same four
            // colour key codes, so a receiver cannot tell the pads apart.
            _menuItemIdToKeyCodeMap.Add(MenuItemId.ExitRed, KeyRed);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.ExitGreen, KeyGreen);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.ExitYellow, KeyYellow);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.ExitBlue, KeyBlue);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Option_Info, KeyInfo);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Ambient, KeyApps);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Option_Record, KeyRecord);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Option_Playback, KeyPlayBack);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Option_Stop, KeyStop);
        }

        private void InitializeColorPadKeyCodeMap()
        {
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Color_Red, KeyRed);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Color_Green, KeyGreen);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Color_Yellow, KeyYellow);
            _menuItemIdToKeyCodeMap.Add(MenuItemId.Color_Blue, KeyBlue);
        }

        private void InitializeKeyIdToCodeMap()
        {
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyPlay, KeyAudioPlay);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyPause, KeyAudioPause);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyStop, KeyStop);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyFastForward, KeyAudioNext);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyRewind, KeyRewind);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeySkipBack, KeyPreviousChapter);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeySkipForward, KeyNextChapter);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyExit, KeyExit);
            // VirtualOption uses the local constant 0x243 instead of a KeyCode member.
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyVirtualOption, KeyVirtualOption);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyMore, KeyMore);
            _keyIdToKeyCodeMap.Add(ControlUIKeyId.KeyOK, KeyOK);   
        }
    }
}
