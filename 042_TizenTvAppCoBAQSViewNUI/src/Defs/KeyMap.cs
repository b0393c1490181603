/*
 * Keeps one shared instance that grabs the closing keys for the app's window once and releases
 * them once. A lock serializes calls from any thread, and the grabbed flag makes repeated OnCreate
 * or UnGrabKey calls do nothing.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The remote keys the quick settings take while shown: the keys that close them (those SubMenuUtil and
    /// SettingsList end on), grabbed shared on the app's window.
    /// </summary>
    internal class KeyMap
    {
        private static readonly KeyMap instance = new KeyMap();
        public static KeyMap Instance => instance;

        private static readonly string[] ExitKeys =
        {
            "XF86Exit", "XF86Back", "XF86Home", "XF86Netflix", "XF86Amazon", "XF86WWW", "XF86ChannelGuide",
            "XF86RaiseChannel", "XF86LowerChannel", "XF86KeyTVPlus"
        };

        private readonly object sync = new object();
        private bool grabbed = false;

        public void OnCreate()
        {
            lock (sync)
            {
                if (!grabbed)
                {
                    // grabbed takes the grab's result, so after a failed grab it stays false and
                    // the next OnCreate tries again.
                    grabbed = TVWindow.GrabKeyList(Window.Instance, KeyList());
                }
            }
        }

        public void UnGrabKey()
        {
            lock (sync)
            {
                if (grabbed)
                {
                    TVWindow.UnGrabKeyList(Window.Instance, KeyList());
                    grabbed = false;
                }
            }
        }

        /// <summary>
        /// Builds a fresh list of the same ten keys, each in shared mode, so the ungrab releases
        /// exactly what the grab took.
        /// </summary>
        private static List<KeyValuePair<string, TVKeyGrabModes>> KeyList()
        {
            List<KeyValuePair<string, TVKeyGrabModes>> keys = new List<KeyValuePair<string, TVKeyGrabModes>>();
            foreach (string key in ExitKeys)
            {
                keys.Add(new KeyValuePair<string, TVKeyGrabModes>(key, TVKeyGrabModes.Shared));
            }
            return keys;
        }
    }
}
