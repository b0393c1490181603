// Stand-in for the TV window library's virtual screen linker (Tizen.TV.Application.Window.VirtualScreenLinker): the virtual screens' geometry, state, focus and dim kept per id; no screen is composed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.TV.Application.Window
{
    public class VirtualScreenLinker
    {
        private static readonly VirtualScreenLinker instance = new VirtualScreenLinker();

        /// <summary>Called with a virtual screen's id, its process, its resource id and its size when its window is resized.</summary>
        public delegate void VirtualScreenWindowResizeCallback(int vsid, int pid, int resid, int width, int height, IntPtr data);

        /// <summary>Called with the size the app's windows are to take, and whether they keep their ratio.</summary>
        public delegate void VirtualScreenFluxResizeCallback(int width, int height, bool followRatio);

        private readonly Dictionary<string, VirtualScreenRect> geometries = new Dictionary<string, VirtualScreenRect>();
        private readonly List<KeyValuePair<VirtualScreenWindowResizeCallback, IntPtr>> windowResizeCallbacks = new List<KeyValuePair<VirtualScreenWindowResizeCallback, IntPtr>>();
        private readonly List<VirtualScreenFluxResizeCallback> fluxResizeCallbacks = new List<VirtualScreenFluxResizeCallback>();
        private readonly HashSet<int> syncedScreens = new HashSet<int>();
        private readonly HashSet<int> screenSaverScreens = new HashSet<int>();
        private readonly Dictionary<int, int> parentPids = new Dictionary<int, int>();
        private readonly Dictionary<int, int> dimAlphas = new Dictionary<int, int>();
        private readonly HashSet<int> dimmedScreens = new HashSet<int>();

        public static VirtualScreenLinker Instance() => instance;

        private int focusedScreen;
        private bool autoRemoveByRestack;

        public void EnableAutoRemoveByRestack() => autoRemoveByRestack = true;

        /// <summary>Keeps the rectangle (a <see cref="VirtualScreenRect"/> at <paramref name="rect"/>) of a virtual screen under a state.</summary>
        public void SetVirtualScreenGeometry(string state, int vsid, IntPtr rect)
        {
            geometries[state + "/" + vsid] = Marshal.PtrToStructure<VirtualScreenRect>(rect);
        }

        /// <summary>Takes the virtual screens to a state: each screen with a rectangle under it is resized to it, which the resize callbacks hear.</summary>
        public void RequestVirtualScreenStateChange(string state)
        {
            foreach (var pair in new List<KeyValuePair<string, VirtualScreenRect>>(geometries))
            {
                int slash = pair.Key.LastIndexOf('/');
                if (pair.Key.Substring(0, slash) != state) continue;
                int vsid = int.Parse(pair.Key.Substring(slash + 1));
                int pid = parentPids.TryGetValue(vsid, out int p) ? p : 0;
                foreach (var callback in new List<KeyValuePair<VirtualScreenWindowResizeCallback, IntPtr>>(windowResizeCallbacks))
                {
                    callback.Key(vsid, pid, 0, pair.Value.width, pair.Value.height, callback.Value);
                }
            }
        }

        public void DeleteVirtualScreen(int vsid)
        {
            foreach (var key in new List<string>(geometries.Keys))
            {
                if (key.EndsWith("/" + vsid)) geometries.Remove(key);
            }
            syncedScreens.Remove(vsid);
            screenSaverScreens.Remove(vsid);
            parentPids.Remove(vsid);
            dimAlphas.Remove(vsid);
            dimmedScreens.Remove(vsid);
            if (focusedScreen == vsid) focusedScreen = 0;
        }

        public void SetVirtualScreenFocus(int vsid) => focusedScreen = vsid;

        public void SetVirtualScreenWindowResizeCallback(VirtualScreenWindowResizeCallback callback, IntPtr data)
        {
            windowResizeCallbacks.Add(new KeyValuePair<VirtualScreenWindowResizeCallback, IntPtr>(callback, data));
        }

        public void RemoveVirtualScreenWindowResizeCallback(VirtualScreenWindowResizeCallback callback)
        {
            windowResizeCallbacks.RemoveAll(pair => pair.Key == callback);
        }

        public void SetVirtualScreenFluxResizeCallback(VirtualScreenFluxResizeCallback callback) => fluxResizeCallbacks.Add(callback);

        public void RemoveVirtualScreenFluxResizeCallback(VirtualScreenFluxResizeCallback callback) => fluxResizeCallbacks.Remove(callback);

        /// <summary>Moves and resizes the screen with its window (the offsets are kept by no one here).</summary>
        public void SetVirtualScreenMoveResizeSyncOn(int vsid, int x, int y, int width, int height) => syncedScreens.Add(vsid);

        public void SetVirtualScreenMoveResizeSyncOff(int vsid) => syncedScreens.Remove(vsid);

        public void VirtualScreenScreenSaverOn(int vsid) => screenSaverScreens.Add(vsid);

        public void VirtualScreenScreenSaverOff(int vsid) => screenSaverScreens.Remove(vsid);

        public void SetParentPID(int vsid, int pid) => parentPids[vsid] = pid;

        /// <summary>Dims a virtual screen with a colour (red, green, blue, alpha) and a depth (0 or 1 as its callers pass).</summary>
        public void EnableVirtualScreenDim(int vsid, int depth, int r, int g, int b, int a) => dimmedScreens.Add(vsid);

        public void DisableVirtualScreenDim(int vsid) => dimmedScreens.Remove(vsid);

        public void SetVirtualScreenDimAlpha(int vsid, int depth) => dimAlphas[vsid] = depth;
    }
}
