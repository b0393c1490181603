// Stand-in for the TV window library's accessibility manager (Tizen.TV.Application.Window.AccessibilityManager): the high-contrast and enlarge settings, off until set; a high-contrast change is told first to PreHighContrastChanged.
using System;

namespace Tizen.TV.Application.Window
{
    public class AccessibilityManager
    {
        private bool highContrast;

        public static AccessibilityManager Instance { get; } = new AccessibilityManager();

        /// <summary>Raised when the high-contrast setting changes, before the UI redraws for it.</summary>
        public event EventHandler PreHighContrastChanged;

        public bool HighContrast
        {
            get => highContrast;
            set
            {
                if (highContrast == value) return;
                highContrast = value;
                PreHighContrastChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Enlarge { get; set; }
    }
}
