/*
 * Relays the accessibility high-contrast setting through EventManager. Each event's payload is
 * read again from IsHighContrast when the handler runs; it is not taken from the event args.
 * UnregisterEvent is what stops the events.
 */
using System;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Application.Window;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The accessibility high-contrast setting: registered, a change of it is sent as Event.HighContrastChanged.
    /// </summary>
    internal class HighContrast
    {
        public static bool IsHighContrast
        {
            get { return AccessibilityManager.Instance.HighContrast; }
        }

        public void RegisterEvent()
        {
            // Each call adds the handler again, so registering twice sends every change twice.
            AccessibilityManager.Instance.PreHighContrastChanged += OnHighContrastChanged;
        }

        public void UnregisterEvent()
        {
            AccessibilityManager.Instance.PreHighContrastChanged -= OnHighContrastChanged;
        }

        private void OnHighContrastChanged(object sender, EventArgs e)
        {
            EventManager.Instance.SendEvent(Event.HighContrastChanged, IsHighContrast);
        }
    }
}
