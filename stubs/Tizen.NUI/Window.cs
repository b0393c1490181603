// Stand-in for the OS UI toolkit (Tizen.NUI): the app's window, its layers and the keys fed to it; it has no screen.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class Window : BaseHandle
    {
        private static Window instance;
        private readonly List<Layer> layers = new List<Layer>();
        private bool visible = true;
        private Size2D size = new Size2D(1920, 1080);
        private readonly List<KeyValuePair<string, string>> auxiliaryHints = new List<KeyValuePair<string, string>>();

        public Window()
        {
            AddLayer(new Layer());
            Made.Add(this);
        }

        /// <summary>The windows made, in order.</summary>
        internal static readonly List<Window> Made = new List<Window>();

        /// <summary>The app's window, made when first asked for.</summary>
        public static Window Instance => instance ??= new Window();

        public class KeyEventArgs : EventArgs
        {
            public Key Key { get; set; }
        }

        public class ResizedEventArgs : EventArgs
        {
            public Size2D WindowSize { get; set; }
        }

        public class FocusChangedEventArgs : EventArgs
        {
            public bool FocusGained { get; set; }
        }

        public event EventHandler<KeyEventArgs> KeyEvent;
        public event EventHandler<ResizedEventArgs> Resized;

        /// <summary>Raised when the window takes the focus (shown while it accepts it) or loses it (hidden).</summary>
        public event EventHandler<FocusChangedEventArgs> FocusChanged;

        public string Title { get; set; } = "";
        public WindowType Type { get; set; } = WindowType.Normal;
        public Color BackgroundColor { get; set; } = new Color(0, 0, 0, 1);

        /// <summary>The window's size: a full-HD TV screen unless set.</summary>
        public Size2D Size
        {
            get => new Size2D(size.Width, size.Height);
            set
            {
                if (value == null || value == size) return;
                size = new Size2D(value.Width, value.Height);
                Resized?.Invoke(this, new ResizedEventArgs { WindowSize = Size });
            }
        }

        private bool acceptFocus = true;

        public void SetAcceptFocus(bool accept) => acceptFocus = accept;
        public bool IsFocusAcceptable() => acceptFocus;

        /// <summary>Keeps a hint for the window manager (there is none here); the number names it later.</summary>
        public uint AddAuxiliaryHint(string hint, string value)
        {
            auxiliaryHints.Add(new KeyValuePair<string, string>(hint, value));
            return (uint)auxiliaryHints.Count;
        }

        public bool SetAuxiliaryHintValue(uint id, string value)
        {
            if (id == 0 || id > auxiliaryHints.Count) return false;
            auxiliaryHints[(int)id - 1] = new KeyValuePair<string, string>(auxiliaryHints[(int)id - 1].Key, value);
            return true;
        }

        public string GetAuxiliaryHintValue(uint id) => id == 0 || id > auxiliaryHints.Count ? "" : auxiliaryHints[(int)id - 1].Value;

        public Layer GetDefaultLayer() => layers.Count > 0 ? layers[0] : null;

        public void Add(View view) => GetDefaultLayer().Add(view);

        public void Remove(View view) => GetDefaultLayer().Remove(view);

        public void AddLayer(Layer layer)
        {
            if (layer == null || layers.Contains(layer)) return;
            layer.Window?.RemoveLayer(layer);
            layers.Add(layer);
            layer.Window = this;
        }

        public void RemoveLayer(Layer layer)
        {
            if (layer == null || !layers.Remove(layer)) return;
            layer.Window = null;
            foreach (View child in layer.Children.ToArray()) child.NotifyWindowChanged();
        }

        public uint LayerCount => (uint)layers.Count;

        public Layer GetLayer(uint depth) => depth < layers.Count ? layers[(int)depth] : null;

        internal IReadOnlyList<Layer> Layers => layers;

        internal void MoveLayer(Layer layer, int index)
        {
            layers.Remove(layer);
            layers.Insert(Math.Min(index, layers.Count), layer);
        }

        public void Show()
        {
            if (visible) return;
            visible = true;
            if (acceptFocus) FocusChanged?.Invoke(this, new FocusChangedEventArgs { FocusGained = true });
        }

        public void Hide()
        {
            if (!visible) return;
            visible = false;
            FocusChanged?.Invoke(this, new FocusChangedEventArgs { FocusGained = false });
        }

        public bool IsVisible() => visible;

        /// <summary>
        /// A key from the remote: the focused view has it first, then its parents, then the window's KeyEvent.
        /// An arrow key pressed that none consumed moves the focus that way.
        /// </summary>
        public void FeedKey(Key key)
        {
            bool consumed = false;
            for (View view = FocusManager.Instance.GetCurrentFocusView(); view != null && !consumed; view = view.Parent)
            {
                consumed = view.DispatchKey(key);
            }
            if (consumed) return;
            KeyEvent?.Invoke(this, new KeyEventArgs { Key = key });
            if (key.State == Key.StateType.Down) FocusManager.Instance.MoveFocus(key.KeyPressedName);
        }
    }
}
