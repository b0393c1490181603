using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout at the root of a component: it fills the component and places the component's parts. Made on a
    /// window layer, it is the root of a screen: it fills the window and is laid out again when the window's size
    /// changes.
    /// </summary>
    public class RootLayout : Layout
    {
        public RootLayout() : this(LayoutTypes.Frame)
        {
        }

        public RootLayout(LayoutTypes layoutType) : base(layoutType)
        {
            LayoutParam = new RootLayoutParam();
        }

        /// <summary>A root layout on a window layer, filling the window.</summary>
        public RootLayout(Layer layer, LayoutTypes layoutType = LayoutTypes.Frame) : this(layer, layoutType, false)
        {
        }

        /// <summary>A root layout on a window layer, filling the window, with an opaque background when asked (no
        /// file gives the theme's background colour: black here).</summary>
        public RootLayout(Layer layer, LayoutTypes layoutType, bool enableDefaultBackground) : this(layoutType)
        {
            if (enableDefaultBackground)
            {
                BackgroundColor = Color.Black;
            }
            FitToWindow();
            Window.Instance.Resized += (sender, e) =>
            {
                FitToWindow();
                UpdateLayout();
            };
            layer?.Add(this);
        }

        private void FitToWindow()
        {
            Size2D size = Window.Instance.Size;
            UnitSizeWidth = DisplayMetrics.Instance.PixelToUnit(size.Width);
            UnitSizeHeight = DisplayMetrics.Instance.PixelToUnit(size.Height);
        }
    
        private EventHandler<Window.ResizedEventArgs> landscapeHandler;
        private EventHandler<Window.ResizedEventArgs> portraitHandler;
        private bool orientationHooked;

        /// <summary>Raised when the window is resized to a landscape size (at least as wide as high).</summary>
        public event EventHandler<Window.ResizedEventArgs> LandscapeHandler
        {
            add { HookOrientation(); landscapeHandler += value; }
            remove { landscapeHandler -= value; }
        }

        /// <summary>Raised when the window is resized to a portrait size (higher than wide).</summary>
        public event EventHandler<Window.ResizedEventArgs> PortraitHandler
        {
            add { HookOrientation(); portraitHandler += value; }
            remove { portraitHandler -= value; }
        }

        private void HookOrientation()
        {
            if (orientationHooked)
            {
                return;
            }
            orientationHooked = true;
            Window.Instance.Resized += (sender, e) =>
            {
                if (e.WindowSize.Width >= e.WindowSize.Height)
                {
                    landscapeHandler?.Invoke(sender, e);
                }
                else
                {
                    portraitHandler?.Invoke(sender, e);
                }
            };
        }
    }
}
