using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// What the widget's popups share: the keys they take while shown, and disposing their parts.
    /// </summary>
    internal static class WidgetCommon
    {
        /// <summary>The keys the edit popup takes (Back and Home close it) while it is shown.</summary>
        private static readonly string[] GRAB_KEYS = { "XF86Back", "XF86Home" };

        internal static void SetGrabKey()
        {
            foreach (string key in GRAB_KEYS)
            {
                TVWindow.GrabKey(Window.Instance, key, TVKeyGrabModes.TopmostPositionGrab);
            }
        }

        internal static void SetUnGrabKey()
        {
            foreach (string key in GRAB_KEYS)
            {
                TVWindow.UnGrabKey(Window.Instance, key, TVKeyGrabModes.TopmostPositionGrab);
            }
        }

        /// <summary>Takes a component out of its parent, disposes it and clears the field.</summary>
        internal static void DisposeAndEraseComponent<T>(ref T component) where T : Component
        {
            if (component != null)
            {
                component.Unparent();
                component.Dispose();
                component = null;
            }
        }

        /// <summary>Takes a layout out of its parent, disposes it and clears the field.</summary>
        internal static void DisposeAndEraseLayout<T>(ref T layout) where T : ComponentBase
        {
            if (layout != null)
            {
                layout.Unparent();
                layout.Dispose();
                layout = null;
            }
        }
    }
}
