/*
 * Keeps one shared record of whether settings menu items are enabled, as answered by the Settings
 * service. Answers enter enableCache under the gate lock in two ways: when a caller asks
 * (FlagMenuEnable, or FlagMenuEnableCache on a miss), or when the blocked-menu event pushes a
 * change. Each listener registration rebuilds a single SettingsBlockedMenuEventHandler over every
 * id listened to. Its events update the cache and then call that id's listeners outside the lock.
 * WaitSettingServiceReady polls the service on a pool thread, clears the cache once the service is
 * ready, and then raises SettingsServiceReadyDoneEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Settings;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Whether the settings menu items behind the setting tiles are enabled (and visible), asked of the settings
    /// service (013). The last answer per item is kept; listeners of an item hear it turn enabled or disabled
    /// (the service's blocked-menu event). No file gives the service's menu ids: the ids here are this build's.
    /// </summary>
    public class CompSettingEnableChecker
    {
        /// <summary>
        /// Menu ids passed to Settings.GetItemEnable and GetItemVisible and matched against the ids
        /// the blocked-menu event reports.
        /// </summary>
        public static readonly string PICTURE_MODE_MENU_ID = "picture-mode";
        public static readonly string PICTURE_EXPERT_SETTING = "expert-settings";
        public static readonly string BRIGHTNESS = "brightness";
        public static readonly string CONTRAST = "contrast";
        public static readonly string SHARPNESS = "sharpness";
        public static readonly string COLOR = "color";
        public static readonly string TINT = "tint";
        public static readonly string COLOR_TONE = "color-tone";
        public static readonly string COLOR_SPACE = "colorspace-mode";
        public static readonly string CONTRAST_ENHANCER = "contrast-enhancer";
        public static readonly string AUTO_MOTION = "picture-clarity-mode";
        public static readonly string PICTURE_SIZE_MENU_ID = "picturesize";
        public static readonly string PICTURE_SIZE_VIDEO = "picturesize-video";
        public static readonly string PICTURE_SIZE_PHOTO = "picturesize-photo";
        public static readonly string PICTURE_SIZE_MYCONTENTS_VIDEO = "picturesize-mycontents-video";
        public static readonly string PICTURE_SIZE_MYCONTENTS_PHOTO = "picturesize-mycontents-photo";
        public static readonly string PIP_MENU_ID = "pip";
        public static readonly string GAME_MODE = "game-mode";
        public static readonly string ENERGY_SAVING_SOLUTION = "energy-saving-solution";
        public static readonly string SOUND_MODE_MENU_ID = "sound-mode";
        public static readonly string EXTERNAL_SOUND_MODE_MENU_ID = "external-sound-mode";
        public static readonly string TV_EQUALIZER = "equalizer";
        public static readonly string EXTENAL_EQUALIZER = "external-equalizer";
        public static readonly string SOUND_OUTPUT = "sound-output";
        public static readonly string AUDIO_FORMAT = "digital-output-audio-format";
        public static readonly string AUDIO_LANGUAGE_DVB_MENU_ID = "audio-language-dvb-entry";
        public static readonly string AUDIO_LANGUAGE_ISDB_MENU_ID = "audio-language-isdb";
        public static readonly string CAPTION_MENU_ID = "caption";

        /// <summary>Raised once the settings service, which was not ready, is ready.</summary>
        public event Action SettingsServiceReadyDoneEvent;

        /// <summary>
        /// Guards enableCache, listeners, waiting and the swap of blockedMenuHandler; service calls
        /// and listener callbacks run outside it.
        /// </summary>
        private readonly object gate = new object();
        private readonly Dictionary<string, bool> enableCache = new Dictionary<string, bool>();
        private readonly Dictionary<string, List<IEnableListener>> listeners = new Dictionary<string, List<IEnableListener>>();
        private SettingsBlockedMenuEventHandler blockedMenuHandler = null;
        /// <summary>
        /// True while a poll loop runs, so a second WaitSettingServiceReady call returns at once
        /// instead of starting another loop.
        /// </summary>
        private bool waiting = false;

        public static CompSettingEnableChecker GetInstance()
        {
            return Singleton<CompSettingEnableChecker>.GetInstance();
        }

        public bool IsReady()
        {
            return Settings.FlagServiceReady();
        }

        /// <summary>Polls the settings service until it is ready, then raises SettingsServiceReadyDoneEvent.</summary>
        public void WaitSettingServiceReady()
        {
            lock (gate)
            {
                // The check and the set happen in one lock, so of two concurrent calls only one
                // starts the loop.
                if (waiting)
                {
                    return;
                }
                waiting = true;
            }
            Task.Run(async () =>
            {
                // Polls every 100 ms with no limit; if the service never becomes ready, the task
                // keeps running and the event is never raised.
                while (!Settings.FlagServiceReady())
                {
                    await Task.Delay(100);
                }
                lock (gate)
                {
                    waiting = false;
                    // Answers cached before readiness are dropped, so the next FlagMenuEnableCache
                    // asks the service again.
                    enableCache.Clear();
                }
                FSLogger.DebugC("Settings service ready");
                // Raised on the pool thread after the lock is released, so handlers may call back
                // into this class.
                SettingsServiceReadyDoneEvent?.Invoke();
            });
        }

        /// <summary>Asks the service whether the item is enabled (false when it cannot tell) and keeps the answer.</summary>
        public bool FlagMenuEnable(string menuId, out bool enable)
        {
            bool result = Settings.GetItemEnable(menuId, out enable);
            // On false the cache is left as it was, so a failed query neither stores nor
            // overwrites an answer.
            if (result)
            {
                lock (gate) enableCache[menuId] = enable;
            }
            return result;
        }

        /// <summary>The item's last known enable state; asked of the service the first time.</summary>
        public bool FlagMenuEnableCache(string menuId, out bool enable)
        {
            lock (gate)
            {
                if (enableCache.TryGetValue(menuId, out enable))
                {
                    return true;
                }
            }
            // On a miss the service is called outside the lock; two threads may both ask, and the
            // later answer is the one kept.
            return FlagMenuEnable(menuId, out enable);
        }

        /// <summary>Asks the service again and keeps the answer.</summary>
        public void UpdateMenuEnable(string menuId)
        {
            // The result is dropped; if the service cannot answer, the cached value stays.
            FlagMenuEnable(menuId, out bool enable);
        }

        public bool FlagMenuVisible(string menuId, out bool visible)
        {
            // Visibility is asked of the service every time and is never cached.
            return Settings.GetItemVisible(menuId, out visible);
        }

        public void RegisterEnableChanged(string menuId, IEnableListener listener)
        {
            lock (gate)
            {
                if (!listeners.TryGetValue(menuId, out List<IEnableListener> list))
                {
                    list = new List<IEnableListener>();
                    listeners[menuId] = list;
                }
                // Registering the same listener twice for one id keeps a single entry, so it hears
                // each change once.
                if (!list.Contains(listener))
                {
                    list.Add(listener);
                }
                // Runs on every registration, even for an id already watched, and rebuilds the
                // handler over all ids.
                StartBlockedMenuWatch();
            }
        }

        public void UnregisterEnableChanged(string menuId, IEnableListener listener)
        {
            lock (gate)
            {
                if (listeners.TryGetValue(menuId, out List<IEnableListener> list))
                {
                    list.Remove(listener);
                    // An emptied list is removed, so the next rebuild leaves the id out; the
                    // current handler keeps the ids it was built with.
                    if (list.Count == 0)
                    {
                        listeners.Remove(menuId);
                    }
                }
            }
        }

        /// <summary>(Re)subscribes to the blocked-menu event of the items listened to.</summary>
        private void StartBlockedMenuWatch()
        {
            if (blockedMenuHandler != null)
            {
                // Detaches the old handler first, so a change is not delivered by both the old and
                // the new handler.
                blockedMenuHandler.BlockedMenuListChanged -= OnBlockedMenuListChanged;
            }
            // Copies the keys as they are at this moment; ids registered later need another
            // rebuild.
            blockedMenuHandler = new SettingsBlockedMenuEventHandler(new List<string>(listeners.Keys).ToArray());
            blockedMenuHandler.BlockedMenuListChanged += OnBlockedMenuListChanged;
        }

        private void OnBlockedMenuListChanged(object sender, SettingsBlockedMenuListEventArgs e)
        {
            // Any status other than the enable status counts as disabled.
            bool enable = e.Status == SettingsBlockedMenuListType.BLOCKED_MENU_ITEM_ENABLE;
            foreach (string item in e.MenuIDList ?? new string[0])
            {
                // Strips spaces, quotes and brackets from both ends, so an entry such as ["pip"
                // becomes pip and matches the id.
                string menuId = item.Trim(' ', '"', '[', ']');
                List<IEnableListener> heard;
                lock (gate)
                {
                    // The cache is updated for every reported id, whether or not anyone listens to
                    // it.
                    enableCache[menuId] = enable;
                    if (!listeners.TryGetValue(menuId, out List<IEnableListener> list))
                    {
                        continue;
                    }
                    // Listeners are copied and called outside the lock, so a callback may register
                    // or unregister without deadlock and without changing the list being walked.
                    heard = new List<IEnableListener>(list);
                }
                foreach (IEnableListener listener in heard)
                {
                    listener.OnChange(menuId, enable);
                }
            }
        }
    }
}
