/*
 * Carries a popup event kind with an untyped data object for listeners, and adds a key test that
 * treats only Return going down as a press.
 */
using System;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    public class PopupEventArgs : EventArgs
    {
        public readonly EventType type;
        public readonly object data;

        public enum EventType
        {
            ButtonPressed,
            PopupShow,
            PopupHiddenStarted,
            PopupHiddenFinished,
            BannerMoveUpFinished,
            BannerMoveDownFinished
        }

        public PopupEventArgs(EventType type, object data)
        {
            this.type = type;
            this.data = data;
        }

    }

    internal static class KeyEventArgsExtension
    {
        public static bool IsPressed(this Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            // Only the Down state counts, so releasing Return after a press yields false and is
            // not seen as a second press.
            return e.Key.State == Key.StateType.Down && e.Key.KeyPressedName == "Return";
        }
    }
}
