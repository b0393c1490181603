/*
 * Models a window purely as state held in this object. The constructor records size, transparency
 * and title; Show, Hide and Lower flip flags; hints, orientations and key grabs live in
 * collections exposed read-only. Resize is the only member that raises an event.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>The GL window of a TV GL app: its size, visibility, hints, orientations and key grabs.</summary>
    public class TVGLWindow
    {
        /// <summary>Orientations a GL window may take; numbers not given by any file: declared order.</summary>
        public enum WindowOrientation
        {
            Landscape,
            Portrait,
            LandscapeInverse,
            PortraitInverse,
        }

        /// <summary>Key grab modes, combinable; numbers not given by any file: one bit each in declared order.</summary>
        [Flags]
        public enum TVKeyGrabModes
        {
            /// <summary>
            /// Single bits, so the two modes combine as 3.
            /// </summary>
            ManagedModeShared = 1,
            ExclusiveModeShared = 2,
        }

        public class ResizedEventArgs : EventArgs
        {
            public Size2D WindowSize { get; internal set; }
        }

        /// <summary>
        /// Keyed by name, so adding a hint or a grab for a key already present replaces its value.
        /// </summary>
        private readonly Dictionary<string, string> hints = new Dictionary<string, string>();
        private readonly List<WindowOrientation> orientations = new List<WindowOrientation>();
        private readonly Dictionary<string, TVKeyGrabModes> grabs = new Dictionary<string, TVKeyGrabModes>();

        public event EventHandler<ResizedEventArgs> Resized;

        public TVGLWindow(int width, int height, bool isTransparent, string title, string className, int nSample)
        {
            Width = width;
            Height = height;
            IsTransparent = isTransparent;
            Title = title;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsTransparent { get; }
        public string Title { get; }
        public bool IsVisible { get; private set; }
        public bool IsLowered { get; private set; }
        /// <summary>
        /// A new window accepts focus until SetAcceptFocus(false) is called.
        /// </summary>
        public bool AcceptsFocus { get; private set; } = true;
        public IReadOnlyDictionary<string, string> AuxiliaryHints => hints;
        public IReadOnlyList<WindowOrientation> AvailableOrientations => orientations;
        public IReadOnlyDictionary<string, TVKeyGrabModes> GrabbedKeys => grabs;

        public void AddAuxiliaryHint(string hint, string value)
        {
            hints[hint] = value;
        }

        public void AddAvailableOrientation(WindowOrientation orientation)
        {
            // Duplicates are skipped, so the list holds each orientation once, in first-added
            // order.
            if (!orientations.Contains(orientation))
            {
                orientations.Add(orientation);
            }
        }

        public void Show()
        {
            IsVisible = true;
            // Showing also clears the lowered flag, while Hide leaves it as it was.
            IsLowered = false;
        }

        public void Hide()
        {
            IsVisible = false;
        }

        public void Lower()
        {
            IsLowered = true;
        }

        public void SetAcceptFocus(bool accept)
        {
            AcceptsFocus = accept;
        }

        public bool GrabKey(string keyName, TVKeyGrabModes mode)
        {
            // Always returns true; grabbing a key again overwrites its mode.
            grabs[keyName] = mode;
            return true;
        }

        public bool UnGrabKey(string keyName, TVKeyGrabModes mode)
        {
            // The mode argument is not compared: any grab on the key is removed, and false means
            // the key was not grabbed.
            return grabs.Remove(keyName);
        }

        /// <summary>The window takes a new size and tells its Resized handlers.</summary>
        public void Resize(int width, int height)
        {
            Width = width;
            Height = height;
            // Width and Height are set before the event, so handlers that read them see the new
            // size.
            Resized?.Invoke(this, new ResizedEventArgs { WindowSize = new Size2D(width, height) });
        }
    }
}
