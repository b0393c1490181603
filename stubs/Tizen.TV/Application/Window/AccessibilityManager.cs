// Stand-in for the TV window library's accessibility manager (Tizen.TV.Application.Window.AccessibilityManager).
using System;

namespace Tizen.TV.Application.Window
{
    public class AccessibilityManager
    {
        public static AccessibilityManager Instance { get; } = new AccessibilityManager();
    }
}
