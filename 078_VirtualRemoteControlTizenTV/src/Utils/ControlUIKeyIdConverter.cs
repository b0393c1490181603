/*
 * Maps raw TV key codes to the shared ControlUIKeyId values through one static lookup table.
 * TryConvert is the only entry point: it reports whether the table maps a given code and, if so,
 * returns the matching id.
 */
using System.Collections.Generic;
using Tizen.TV.Application.Window;
using VirtualRemoteControl.Core.Shared;


namespace VirtualRemoteControl.TizenTV.Utils
{
    public static class ControlUIKeyIdConverter
    {
        public static bool TryConvert(uint keyCode, out ControlUIKeyId keyId)
        {
            // Unmapped codes return false and leave keyId at its default value.
            return ControlUIKeyCodeToIdDictionary.TryGetValue(keyCode, out keyId);
        }

        private const uint KeyAndroidMenu = 595;  // Dpad Menu
        /// <summary>
        /// Return maps to KeyBack and More maps to Info. A repeated key here would make the
        /// Dictionary throw when the class is first initialized.
        /// </summary>
        private static readonly Dictionary<uint, ControlUIKeyId> ControlUIKeyCodeToIdDictionary = new Dictionary<uint, ControlUIKeyId>()
        {
            { KeyCode.KeyDown, ControlUIKeyId.KeyDown},
            { KeyCode.KeyUp, ControlUIKeyId.KeyUp},
            { KeyCode.KeyLeft, ControlUIKeyId.KeyLeft},
            { KeyCode.KeyRight, ControlUIKeyId.KeyRight},
            { KeyCode.KeyOK, ControlUIKeyId.KeyOK},
            { KeyCode.KeyReturn, ControlUIKeyId.KeyBack},
            { KeyCode.KeyExit, ControlUIKeyId.KeyExit},
            { KeyCode.KeyPlayBack, ControlUIKeyId.KeyPlayBack},
            { KeyAndroidMenu, ControlUIKeyId.MENU},
            { KeyCode.KeyMore, ControlUIKeyId.Info},
            { KeyCode.KeyHome, ControlUIKeyId.KeyHome},
        };
    }
}
