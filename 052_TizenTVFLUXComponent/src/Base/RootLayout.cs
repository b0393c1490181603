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
                (e.WindowSize.Width >= e.WindowSize.Height ? LandscapeHandler : PortraitHandler)?.Invoke(this, e);
            };
            layer?.Add(this);
        }

        private void FitToWindow()
        {
            Size2D size = Window.Instance.Size;
            UnitSizeWidth = DisplayMetrics.Instance.PixelToUnit(size.Width);
            UnitSizeHeight = DisplayMetrics.Instance.PixelToUnit(size.Height);
        }

        /// <summary>Raised when the window is resized to a portrait size (higher than wide).</summary>
        public event EventHandler<Window.ResizedEventArgs> PortraitHandler;

        /// <summary>Raised when the window is resized to a landscape size (at least as wide as high).</summary>
        public event EventHandler<Window.ResizedEventArgs> LandscapeHandler;

        /// <summary>Whether the root shows the opaque default background (black, as made with one).</summary>
        public bool BackgroundEnabled
        {
            get => backgroundEnabled;
            set
            {
                backgroundEnabled = value;
                BackgroundColor = value ? Color.Black : Color.Transparent;
            }
        }

        private bool backgroundEnabled;
    }
}
