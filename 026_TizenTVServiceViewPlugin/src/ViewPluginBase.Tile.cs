using System;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>How a focused plug-in marks its focus.</summary>
    public enum FocusLineEffect
    {
        None,
        Underline
    }

    /// <summary>The using-static target of the view plug-ins (no member is read from it).</summary>
    public static class FSDefine
    {
    }

    /// <summary>
    /// The tile side of a view plug-in as the home's tiles (075) use it: whether it takes the focus, is left unscaled,
    /// follows the window's rotation, its focus line, its placeholder and visibility hooks, its focused size and the
    /// attribute and event notices it takes and sends.
    /// </summary>
    public abstract partial class ViewPluginBase
    {
        public bool Focusable { get; set; } = true;

        public bool NoScale { get; set; }

        public bool UpdateByRotation { get; set; }

        public bool NoListEffect { get; set; }

        public FocusLineEffect FocusLine { get; set; } = FocusLineEffect.Underline;

        public bool FocusLineVisible { get; set; } = true;

        /// <summary>Whether the plug-in shows its placeholder (dummy) resources.</summary>
        public bool IsDummyResource { get; private set; }

        /// <summary>Whether the plug-in is visible in its list, and wholly.</summary>
        public bool IsVisible { get; private set; } = true;

        public bool IsEntirelyVisible { get; private set; } = true;

        /// <summary>Raised when the plug-in's size changes.</summary>
        public event EventHandler SizeChanged;

        /// <summary>Raised with the JSON text of an event the plug-in sends to its host.</summary>
        public event Action<ViewPluginBase, string> ViewPluginEvent;

        public virtual void UpdateDummyResource(bool isDummy)
        {
            IsDummyResource = isDummy;
        }

        public virtual void VisibilityChanged(bool isVisible, bool isEntirely)
        {
            IsVisible = isVisible;
            IsEntirelyVisible = isEntirely;
        }

        /// <summary>The plug-in's size when focused: its view's size.</summary>
        public virtual Size2D FocusedSize()
        {
            return MyView?.Size2D;
        }

        /// <summary>An attribute the host sends to the plug-in (its JSON text).</summary>
        public virtual void UpdateAttribute(string sendData)
        {
        }

        protected void NotifySizeChanged()
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyViewPluginEvent(string jsonData)
        {
            ViewPluginEvent?.Invoke(this, jsonData);
        }
    }
}
