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
    

        /// <summary>Raised when the window is resized to a portrait size (taller than wide).</summary>
        public event EventHandler<Window.ResizedEventArgs> PortraitHandler
        {
            add { AddOrientationHandler(value, true); }
            remove { RemoveOrientationHandler(value, true); }
        }

        /// <summary>Raised when the window is resized to a landscape size (not taller than wide).</summary>
        public event EventHandler<Window.ResizedEventArgs> LandscapeHandler
        {
            add { AddOrientationHandler(value, false); }
            remove { RemoveOrientationHandler(value, false); }
        }

        private readonly global::System.Collections.Generic.Dictionary<(EventHandler<Window.ResizedEventArgs>, bool), EventHandler<Window.ResizedEventArgs>> orientationHandlers =
            new global::System.Collections.Generic.Dictionary<(EventHandler<Window.ResizedEventArgs>, bool), EventHandler<Window.ResizedEventArgs>>();

        private void AddOrientationHandler(EventHandler<Window.ResizedEventArgs> handler, bool portrait)
        {
            EventHandler<Window.ResizedEventArgs> filter = (sender, e) =>
            {
                if ((e.WindowSize.Height > e.WindowSize.Width) == portrait)
                {
                    handler(sender, e);
                }
            };
            orientationHandlers[(handler, portrait)] = filter;
            Window.Instance.Resized += filter;
        }

        private void RemoveOrientationHandler(EventHandler<Window.ResizedEventArgs> handler, bool portrait)
        {
            if (handler != null && orientationHandlers.TryGetValue((handler, portrait), out var filter))
            {
                Window.Instance.Resized -= filter;
                orientationHandlers.Remove((handler, portrait));
            }
        }
    }
}
