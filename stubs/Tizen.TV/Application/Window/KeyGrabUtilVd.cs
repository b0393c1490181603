// Stand-in for the TV window library's key grab helper (Tizen.TV.Application.Window.KeyGrabUtilVd): the grabs of each window (by its handle) are kept.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tizen.TV.Application.Window
{
    public class KeyGrabUtilVd
    {
        public static KeyGrabUtilVd Instance { get; } = new KeyGrabUtilVd();

        private readonly Dictionary<global::System.IntPtr, Dictionary<string, GrabModes>> grabs = new Dictionary<global::System.IntPtr, Dictionary<string, GrabModes>>();

        /// <summary>The keys the window holds now and their modes.</summary>
        public IReadOnlyDictionary<string, GrabModes> GetGrabbedKeys(global::System.IntPtr window)
        {
            lock (grabs)
            {
                return grabs.TryGetValue(window, out var keys) ? new Dictionary<string, GrabModes>(keys) : new Dictionary<string, GrabModes>();
            }
        }

        public Task<bool> SetGrabKeyListAsync(global::System.IntPtr window, List<KeyValuePair<string, GrabModes>> keys)
        {
            lock (grabs)
            {
                if (!grabs.TryGetValue(window, out var held))
                {
                    held = grabs[window] = new Dictionary<string, GrabModes>();
                }
                foreach (var key in keys)
                {
                    held[key.Key] = key.Value;
                }
            }
            return Task.FromResult(true);
        }

        public Task<bool> UnSetGrabKeyListAsync(global::System.IntPtr window, List<KeyValuePair<string, GrabModes>> keys)
        {
            lock (grabs)
            {
                if (grabs.TryGetValue(window, out var held))
                {
                    foreach (var key in keys)
                    {
                        held.Remove(key.Key);
                    }
                }
            }
            return Task.FromResult(true);
        }
    }
}
