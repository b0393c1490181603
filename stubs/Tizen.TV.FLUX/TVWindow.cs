// Stand-in for the TV's UI framework (FLUX): the TV's calls on an app window (key grabs, ids, size in units).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tizen.NUI;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// Key grabs are kept per window (a key and its mode, until ungrabbed); a window can be told to ignore its key
    /// events and to take them again. Each window gets a resource id (1, 2, ...) and a handle of the same number.
    /// Keys reach the app at once here, so no key event is ever waiting to arrive.
    /// </summary>
    public static class TVWindow
    {
        private sealed class WindowState
        {
            internal int ResourceId;
            internal readonly Dictionary<string, TVKeyGrabModes> Grabs = new Dictionary<string, TVKeyGrabModes>();
            internal bool IgnoresKeys;
        }

        private static readonly ConditionalWeakTable<Window, WindowState> states = new ConditionalWeakTable<Window, WindowState>();
        private static int lastResourceId;

        private static WindowState StateOf(Window window)
        {
            lock (states)
            {
                return states.GetValue(window, w => new WindowState { ResourceId = ++lastResourceId });
            }
        }

        public static bool GrabKey(Window window, string keyName, TVKeyGrabModes mode)
        {
            WindowState state = StateOf(window);
            lock (state)
            {
                state.Grabs[keyName] = mode;
            }
            return true;
        }

        public static bool UnGrabKey(Window window, string keyName, TVKeyGrabModes mode)
        {
            WindowState state = StateOf(window);
            lock (state)
            {
                return state.Grabs.Remove(keyName);
            }
        }

        public static bool GrabKeyList(Window window, List<KeyValuePair<string, TVKeyGrabModes>> keys)
        {
            bool all = true;
            foreach (var key in keys)
            {
                all &= GrabKey(window, key.Key, key.Value);
            }
            return all;
        }

        public static bool UnGrabKeyList(Window window, List<KeyValuePair<string, TVKeyGrabModes>> keys)
        {
            bool all = true;
            foreach (var key in keys)
            {
                all &= UnGrabKey(window, key.Key, key.Value);
            }
            return all;
        }

        public static void IgnoreKeyEvent(Window window) => StateOf(window).IgnoresKeys = true;

        public static void ReceiveKeyEvent(Window window) => StateOf(window).IgnoresKeys = false;

        public static int GetResourceID(Window window) => StateOf(window).ResourceId;

        public static IntPtr GetWindowHandle(Window window) => new IntPtr(StateOf(window).ResourceId);

        /// <summary>The window's size in layout units.</summary>
        public static UnitSize GetWindowUnitSize(Window window)
            => new UnitSize(DisplayMetrics.Instance.PixelToUnit(window.Size.Width), DisplayMetrics.Instance.PixelToUnit(window.Size.Height));

        /// <summary>Whether a newer key event is waiting behind the current one: never here, the values are left as they are.</summary>
        public static bool CheckNotArrivedKeyEvent(Window window, ref uint currentKeyTimeStamp, ref int currentKeyCode, ref uint newKeyTimeStamp, ref int newKeyCode)
            => false;
    
        /// <summary>A grab without a mode (no file gives the mode such a grab takes: Exclusive here, to this window
        /// only, the mode other pads grab these keys with).</summary>
        public static bool GrabKey(Window window, string keyName) => GrabKey(window, keyName, TVKeyGrabModes.Exclusive);

        public static bool UnGrabKey(Window window, string keyName) => UnGrabKey(window, keyName, TVKeyGrabModes.Exclusive);
    }
}
