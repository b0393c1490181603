using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Follows the keys held down on the window: a key pressed again before it was released starts a repeat (a long
    /// press; <see cref="LongPressed"/> until the key is released), told by <see cref="RepeatKeyEvent"/> at its start
    /// and at the key's release.
    /// </summary>
    public class RepeatKeyManager
    {
        private static RepeatKeyManager instance;
        private string pressedKey;
        private bool initialized;

        /// <summary>What happened to the repeated key.</summary>
        public enum EventType
        {
            Start,
            Up
        }

        /// <summary>The arguments of a repeat event: what happened and to which key.</summary>
        public class RepeatKeyEventArgs : EventArgs
        {
            public EventType EventType { get; internal set; }

            public string KeyPressedName { get; internal set; }
        }

        private RepeatKeyManager()
        {
        }

        public static RepeatKeyManager Instance => instance ??= new RepeatKeyManager();

        public event EventHandler<RepeatKeyEventArgs> RepeatKeyEvent;

        /// <summary>Whether a key is being repeated (held down) now.</summary>
        public bool LongPressed { get; private set; }

        /// <summary>Starts following the window's keys.</summary>
        internal void Initialize()
        {
            if (initialized)
            {
                return;
            }
            Window.Instance.KeyEvent += OnKeyEvent;
            initialized = true;
        }

        /// <summary>Stops following the keys and forgets the one held.</summary>
        internal void CleanUp()
        {
            if (initialized)
            {
                Window.Instance.KeyEvent -= OnKeyEvent;
                initialized = false;
            }
            pressedKey = null;
            LongPressed = false;
        }

        private void OnKeyEvent(object sender, Window.KeyEventArgs e)
        {
            Key key = e.Key;
            if (key == null)
            {
                return;
            }
            if (key.State == Key.StateType.Down)
            {
                if (pressedKey == key.KeyPressedName)
                {
                    if (!LongPressed)
                    {
                        LongPressed = true;
                        RepeatKeyEvent?.Invoke(this, new RepeatKeyEventArgs { EventType = EventType.Start, KeyPressedName = key.KeyPressedName });
                    }
                }
                else
                {
                    pressedKey = key.KeyPressedName;
                    LongPressed = false;
                }
            }
            else if (key.State == Key.StateType.Up && key.KeyPressedName == pressedKey)
            {
                pressedKey = null;
                bool wasRepeated = LongPressed;
                LongPressed = false;
                if (wasRepeated)
                {
                    RepeatKeyEvent?.Invoke(this, new RepeatKeyEventArgs { EventType = EventType.Up, KeyPressedName = key.KeyPressedName });
                }
            }
        }
    }
}
