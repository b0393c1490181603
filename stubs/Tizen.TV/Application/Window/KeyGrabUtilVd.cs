// Stand-in for the TV window library's key grab helper (Tizen.TV.Application.Window.KeyGrabUtilVd): the grabs of each window are kept.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tizen.TV.Application.Window
{
    public class KeyGrabUtilVd
    {
        public static KeyGrabUtilVd Instance { get; } = new KeyGrabUtilVd();

        private readonly Dictionary<Tizen.NUI.Window, Dictionary<string, GrabModes>> grabs = new Dictionary<Tizen.NUI.Window, Dictionary<string, GrabModes>>();

        /// <summary>The keys the window holds now and their modes.</summary>
        public IReadOnlyDictionary<string, GrabModes> GetGrabbedKeys(Tizen.NUI.Window window)
        {
            lock (grabs)
            {
                return grabs.TryGetValue(window, out var keys) ? new Dictionary<string, GrabModes>(keys) : new Dictionary<string, GrabModes>();
            }
        }

        public Task<bool> SetGrabKeyListAsync(Tizen.NUI.Window window, List<KeyValuePair<string, GrabModes>> keys)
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

        public Task<bool> UnSetGrabKeyListAsync(Tizen.NUI.Window window, List<KeyValuePair<string, GrabModes>> keys)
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
