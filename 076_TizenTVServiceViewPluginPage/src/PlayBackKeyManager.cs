/*
 * Lazily created single instance that grabs and releases a fixed set of six XF86 media keys for
 * the NUI window, all in topmost-position grab mode. A flag makes a repeated grab or ungrab call
 * do nothing until the opposite call has run. The key and mode pairs are built once from the name
 * list and reused by both calls, and IsPlayBackKey matches a key name against the same names.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Application.Window;

using static Tizen.TV.Service.CoBA.Common.FSLogger;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{

    class PlayBackKeyManager
    {
        private static PlayBackKeyManager instance = null;
        /// <summary>
        /// The instance is created on the first call, with no locking.
        /// </summary>
        internal static PlayBackKeyManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PlayBackKeyManager();
            }

            return instance;
        }

        private readonly global::System.Collections.Generic.List<string> playbackKeyNameList = new global::System.Collections.Generic.List<string>
        {
            "XF86PlayBack", "XF86AudioPlay",
            "XF86AudioPause", "XF86AudioStop",
            "XF86AudioRewind", "XF86AudioNext"
        };

        private global::System.Collections.Generic.List<global::System.Collections.Generic.KeyValuePair<string, GrabModes>> playbackKeys = null;

        /// <summary>
        /// The list is built on first use and cached, so grab and ungrab pass the same pairs.
        /// </summary>
        private global::System.Collections.Generic.List<global::System.Collections.Generic.KeyValuePair<string, GrabModes>> GetPlaybackKeyList()
        {
            if (playbackKeys == null)
            {
                playbackKeys = new global::System.Collections.Generic.List<global::System.Collections.Generic.KeyValuePair<string, GrabModes>>();
                playbackKeyNameList.ForEach(key => playbackKeys.Add(new global::System.Collections.Generic.KeyValuePair<string, GrabModes>(key, GrabModes.TopmostPositionGrab)));
            }
            return playbackKeys;
        }

        /// <summary>
        /// The flag is set once the asynchronous request has been issued, without waiting for it to
        /// finish.
        /// </summary>
        bool grab = false;
        internal void GrabPlaybackKeyList() 
        {
            if (!grab)
            {
                // CheckTime wraps the grab request for timing under the method's name.
                using (CheckTime ct = new CheckTime(nameof(GrabPlaybackKeyList), nameof(GrabPlaybackKeyList)))
                {
                    KeyGrabUtilVd.Instance.SetGrabKeyListAsync(TVWindow.GetWindowHandle(Tizen.NUI.Window.Instance), GetPlaybackKeyList());
                    grab = true;
                }
            }
        }

        internal void UnGrabPlaybackKeyList() 
        {
            if (grab)
            {
                using (CheckTime ct = new CheckTime(nameof(UnGrabPlaybackKeyList), nameof(UnGrabPlaybackKeyList)))
                {
                    // Ungrab runs only after a grab has been issued, and it clears the flag so the
                    // keys can be grabbed again.
                    KeyGrabUtilVd.Instance.UnSetGrabKeyListAsync(TVWindow.GetWindowHandle(Tizen.NUI.Window.Instance), GetPlaybackKeyList());
                    grab = false;
                }                
            }
        }

        internal bool IsPlayBackKey(string key)
        {
            // The match is exact and case-sensitive against the six key names.
            return playbackKeyNameList.Contains(key);
        }
    }
}
