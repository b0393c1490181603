// Stand-in for the OS UI toolkit (Tizen.NUI): the app's window, its layers and the keys fed to it; it has no screen.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public partial class Window : BaseHandle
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

        public enum WindowOrientation
        {
            Portrait,
            Landscape,
            PortraitInverse,
            LandscapeInverse,
            NoOrientationPreference,
        }

        public class VisibilityChangedEventArgs : EventArgs
        {
            public bool Visibility { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public Touch Touch { get; set; }
        }

        /// <summary>Called with the number given when the frame drawn after the call is shown (no frames here).</summary>
        public delegate void FrameCallbackType(int id);

        /// <summary>Raised when the window is shown or hidden.</summary>
        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;

        /// <summary>A touch on the window before its views get it; a handler answering true keeps it from them.</summary>
        public event EventHandlerWithReturnType<object, TouchEventArgs, bool> InterceptTouchEvent;

        public event EventHandler<WindowOrientationChangedEventArgs> OrientationChanged;

        public event EventHandler<KeyEventArgs> KeyEvent;
        public event EventHandler<ResizedEventArgs> Resized;

        /// <summary>Raised when the window takes the focus (from the main loop once shown or resumed, while it accepts it) or loses it (hidden).</summary>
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
            VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs { Visibility = true });
            Tizen.Applications.CoreApplication.Post(ReportFocus);
        }

        public void Hide()
        {
            if (!visible) return;
            visible = false;
            VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs { Visibility = false });
            focused = false;
            FocusChanged?.Invoke(this, new FocusChangedEventArgs { FocusGained = false });
        }

        private readonly List<WindowOrientation> availableOrientations = new List<WindowOrientation>();

        /// <summary>An orientation the app can be shown in; the screen here never turns.</summary>
        public void AddAvailableOrientation(WindowOrientation orientation)
        {
            if (!availableOrientations.Contains(orientation)) availableOrientations.Add(orientation);
        }

        /// <summary>Landscape while the window is wider than high (a TV screen), else portrait.</summary>
        public WindowOrientation GetCurrentOrientation() => size.Width >= size.Height ? WindowOrientation.Landscape : WindowOrientation.Portrait;

        /// <summary>The window among the others on the screen: raised on top, lowered to the bottom, or raised with the focus.</summary>
        internal bool IsRaised { get; private set; } = true;

        public void Raise() => IsRaised = true;
        public void Lower() => IsRaised = false;

        public void Activate()
        {
            IsRaised = true;
            Show();
        }

        /// <summary>How high a notification window stands over the others; kept.</summary>
        public bool SetNotificationLevel(NotificationLevel level)
        {
            NotificationLevel = level;
            return true;
        }

        internal NotificationLevel NotificationLevel { get; private set; } = NotificationLevel.Base;

        public void SetTransparency(bool transparent) => Transparent = transparent;
        public void SetOpaqueState(bool opaque) => Opaque = opaque;

        internal bool Transparent { get; private set; }
        internal bool Opaque { get; private set; } = true;

        /// <summary>The part of the window that takes touches; kept.</summary>
        public void SetInputRegion(Rectangle inputRegion) => InputRegion = inputRegion;

        internal Rectangle InputRegion { get; private set; }

        public RenderingBehaviorType RenderingBehavior { get => renderingBehavior; set => RenderContinuously(renderingBehavior = value); }

        /// <summary>Asks for frames to be drawn for the seconds given; nothing is drawn here.</summary>
        public void KeepRendering(float durationSeconds) { }

        /// <summary>The window's number with the window manager: its place among the windows made, from 1.</summary>
        public int GetResourceID() => Made.IndexOf(this) + 1;

        private Position2D position = new Position2D(0, 0);

        /// <summary>The window's place and size on the screen.</summary>
        public Rectangle WindowPositionSize
        {
            get => new Rectangle(position.X, position.Y, size.Width, size.Height);
            set
            {
                if (value == null) return;
                position = new Position2D(value.X, value.Y);
                Size = new Size2D(value.Width, value.Height);
            }
        }

        /// <summary>True once the toolkit runs: a window can be had.</summary>
        public static bool IsInstalled() => true;

        /// <summary>The window a view is shown in, null while it is on none.</summary>
        public static Window Get(View view) => view?.OwnerWindow;

        private readonly List<KeyValuePair<FrameCallbackType, int>> presentedCallbacks = new List<KeyValuePair<FrameCallbackType, int>>();
        private readonly List<KeyValuePair<FrameCallbackType, int>> renderedCallbacks = new List<KeyValuePair<FrameCallbackType, int>>();
        private readonly List<FrameUpdateCallbackInterface> updateCallbacks = new List<FrameUpdateCallbackInterface>();

        /// <summary>Called once with its id after the next frame is drawn (one is asked for).</summary>
        public void AddFramePresentedCallback(FrameCallbackType callback, int frameId)
        {
            presentedCallbacks.Add(new KeyValuePair<FrameCallbackType, int>(callback, frameId));
            RequestFrame();
        }

        /// <summary>Called once with its id after the next frame is drawn (one is asked for).</summary>
        public void AddFrameRenderedCallback(FrameCallbackType callback, int frameId)
        {
            renderedCallbacks.Add(new KeyValuePair<FrameCallbackType, int>(callback, frameId));
            RequestFrame();
        }

        /// <summary>Called for each frame drawn (with the views below the one given, or all); asks for a frame.</summary>
        public void AddFrameUpdateCallback(FrameUpdateCallbackInterface frameUpdateCallback, View rootView = null)
        {
            if (frameUpdateCallback != null && !updateCallbacks.Contains(frameUpdateCallback)) updateCallbacks.Add(frameUpdateCallback);
            RequestFrame();
        }

        public void RemoveFrameUpdateCallback(FrameUpdateCallbackInterface frameUpdateCallback) => updateCallbacks.Remove(frameUpdateCallback);

        /// <summary>
        /// A finger put down and lifted at the window point: InterceptTouchEvent has each first (true keeps it from the
        /// views), then the view hit and its parents until one consumes it; then a tap goes to the tap detectors of the
        /// nearest of those views that has any.
        /// </summary>
        internal void FeedTouch(float x, float y)
        {
            View hit = null;
            for (int i = layers.Count - 1; i >= 0 && hit == null; i--)
            {
                if (!layers[i].Visibility) continue;
                for (int j = layers[i].ChildViews.Count - 1; j >= 0 && hit == null; j--) hit = layers[i].ChildViews[j].HitTest(x, y);
            }
            Position corner = hit?.WindowCorner() ?? new Position(0, 0);
            foreach (PointStateType state in new[] { PointStateType.Down, PointStateType.Up })
            {
                var touch = new Touch();
                touch.Points.Add(new TouchPoint { State = state, HitView = hit, ScreenPosition = new Vector2(x, y), LocalPosition = new Vector2(x - corner.X, y - corner.Y) });
                if (Intercepted(touch)) continue;
                for (View view = hit; view != null && !view.DispatchTouch(touch); view = view.Parent) { }
            }
            for (View view = hit; view != null; view = view.Parent)
            {
                bool tapped = false;
                foreach (TapGestureDetector detector in GestureDetector.AttachedTo<TapGestureDetector>(view))
                {
                    detector.Raise(view, new TapGesture { State = Gesture.StateType.Finished });
                    tapped = true;
                }
                if (tapped) break;
            }
        }

        private bool Intercepted(Touch touch)
        {
            if (InterceptTouchEvent == null) return false;
            var args = new TouchEventArgs { Touch = touch };
            foreach (EventHandlerWithReturnType<object, TouchEventArgs, bool> handler in InterceptTouchEvent.GetInvocationList())
            {
                if (handler(this, args)) return true;
            }
            return false;
        }

        /// <summary>This window's shown or hidden view with the ID, null when none.</summary>
        internal View FindView(uint id)
        {
            var pending = new Stack<View>();
            foreach (Layer layer in layers)
            {
                foreach (View child in layer.Children) pending.Push(child);
            }
            while (pending.Count > 0)
            {
                View view = pending.Pop();
                if (view.ID == id) return view;
                foreach (View child in view.Children) pending.Push(child);
            }
            return null;
        }

        public bool IsVisible() => visible;

        private Key lastKey;

        /// <summary>The last key fed to the window (null before the first).</summary>
        public Key GetLastKeyEvent() => lastKey;

        /// <summary>The views the app registered to hear the key presses completed (NUIApplication.RegisterKeyDetachListener).</summary>
        internal readonly List<View> KeyDetachListeners = new List<View>();

        /// <summary>The loop time of each key held now and the listeners registered when it was pressed.</summary>
        private readonly Dictionary<string, (uint Time, List<View> Views)> pressSeenBy = new Dictionary<string, (uint, List<View>)>();

        /// <summary>
        /// A key from the remote: the focused view has it first, then its parents, then the window's KeyEvent; a release
        /// first tells the key-detach listeners registered both at its press and now that the press is complete
        /// (KeyDetachedEvent), a long press where loop time went by since the press ("hold KEY MS"). An arrow key pressed
        /// that none consumed moves the focus that way.
        /// </summary>
        public void FeedKey(Key key)
        {
            lastKey = key;
            bool consumed = false;
            if (key.State == Key.StateType.Down)
            {
                pressSeenBy[key.KeyPressedName] = (key.Time, new List<View>(KeyDetachListeners));
            }
            else if (pressSeenBy.Remove(key.KeyPressedName, out var press))
            {
                foreach (View view in press.Views.FindAll(KeyDetachListeners.Contains)) view.RaiseKeyDetached(key, key.Time > press.Time);
            }
            for (View view = FocusManager.Instance.GetCurrentFocusView(); view != null && !consumed; view = view.Parent)
            {
                consumed = view.DispatchKey(key);
            }
            if (consumed) return;
            KeyEvent?.Invoke(this, new KeyEventArgs { Key = key });
            if (key.State == Key.StateType.Down) FocusManager.Instance.MoveFocus(key.KeyPressedName);
        }

        private bool focused;

        /// <summary>The window manager gives the focus to the shown window that accepts it and has it not yet.</summary>
        internal void ReportFocus()
        {
            if (!visible || !acceptFocus || focused) return;
            focused = true;
            FocusChanged?.Invoke(this, new FocusChangedEventArgs { FocusGained = true });
        }
    }
}
