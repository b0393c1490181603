/*
 * Grabs remote-control keys exclusively for the home window through KeyGrabUtilVd. Start turns the
 * NUI window into a native handle, loads a hotel key list on hotel builds, and then grabs a fixed
 * set of navigation keys together with that list. The shared supportKeys list holds the hotel keys
 * plus at most one extra key, XF86Home or XF86Exit, because the home and exit methods rebuild it
 * from regKeyList before adding their own key. The grabHomeKey and registExitKey flags make
 * repeated grab or release requests do nothing until the state changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tizen.NUI;
using Tizen.TV.Application.Window;
using Tizen.TV.Application;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using System.Text.Json;
    
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class KeyRegistrant
    {
        private static KeyRegistrant instance;
        /// <summary>
        /// Native window handle; it stays IntPtr.Zero until Start, so a grab made before Start
        /// passes a zero handle.
        /// </summary>
        private IntPtr window = default;
        /// <summary>
        /// Keys grabbed on every build, hotel or not; RegisterKey and UnregisterKey always send
        /// this whole list.
        /// </summary>
        private readonly List<KeyValuePair<string, GrabModes>> commonKeys = new List<KeyValuePair<string, GrabModes>>()
        {
            new KeyValuePair<string, GrabModes>("Up", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("Left", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("Right", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("Down", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("Return", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86Back", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86Display", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86AndroidMenu", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86KeyQuickSetting", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86ListHome", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86ListEnd", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("KP_Enter", GrabModes.Exclusive),
            new KeyValuePair<string, GrabModes>("XF86LaunchApps", GrabModes.Exclusive),
        };
        /// <summary>
        /// Empty outside hotel builds until a home or exit grab adds one key to it.
        /// </summary>
        private List<KeyValuePair<string, GrabModes>> supportKeys = new List<KeyValuePair<string, GrabModes>>();
        /// <summary>
        /// Keys read from the hotel configuration; it stays null when the flag is off, the stored
        /// value is empty, or the JSON has no key_list.
        /// </summary>
        private List<string> regKeyList = null;
        private bool registExitKey = false;
        private bool grabHomeKey = false;

        /// <summary>
        /// Returns the one shared instance and creates it on the first call.
        /// </summary>
        internal static KeyRegistrant GetInstance()
        {
            if (instance == null)
            {
                instance = new KeyRegistrant();
            }

            return instance;
        }

        public void Start(Tizen.NUI.Window window)
        {
            // The handle must be set first, because RegisterKey below passes it to every grab.
            this.window = Tizen.TV.FLUX.TVWindow.GetWindowHandle(window);

            if (GUIDef.HOTEL_TV_FLAG)
            {
                GeneratorKeyList();
            }

            RegisterKey();
        }

        internal void GeneratorKeyList()
        {
            // The stored value is JSON shaped like {"key_list":["Up","XF86Back"]}.
            string keyList = (string) Singleton<Vdb>.GetInstance().DataCustomKey("register_keylist");

            if (!string.IsNullOrEmpty(keyList))
            {
                FSLogger.Debug(keyList);

                // Deserialize throws JsonException on malformed text and nothing here catches it;
                // a JSON null literal gives null, which the ?. below handles.
                RegisterKeyList jsonList = JsonSerializer.Deserialize<RegisterKeyList>(keyList);
                regKeyList = jsonList?.key_list;

                if (regKeyList != null)
                {
                    // Appends without clearing supportKeys, so these keys are grabbed by
                    // RegisterKey alongside commonKeys.
                    foreach (string key in regKeyList)
                    {
                        supportKeys.Add(new KeyValuePair<string, GrabModes>(key, GrabModes.Exclusive));
                    }
                }
            }
        }

        /// <summary>
        /// Deserialization target; its property name must match the key_list field in the JSON.
        /// </summary>
        private class RegisterKeyList
        {
            public List<string> key_list { get; set; }
        }

        /// <summary>
        /// Drops any key added after loading, such as XF86Home or XF86Exit, and leaves only the
        /// hotel keys.
        /// </summary>
        internal void UpdateSupportKeyList()
        {
            supportKeys.Clear();

            if (regKeyList != null)
            {
                foreach (string key in regKeyList)
                {
                    supportKeys.Add(new KeyValuePair<string, GrabModes>(key, GrabModes.Exclusive));
                }
            }
        }

        /// <summary>
        /// Sends two separate grab requests, one per list.
        /// </summary>
        internal void RegisterKey()
        {
            KeyGrabUtilVd.Instance.SetGrabKeyListAsync(window, commonKeys);
            KeyGrabUtilVd.Instance.SetGrabKeyListAsync(window, supportKeys);
        }

        /// <summary>
        /// Releases both lists, then the exit key, which is released only if RegisterExitKey
        /// grabbed it.
        /// </summary>
        internal void UnregisterKey()
        {
            KeyGrabUtilVd.Instance.UnSetGrabKeyListAsync(window, commonKeys);
            KeyGrabUtilVd.Instance.UnSetGrabKeyListAsync(window, supportKeys);
            UnregisterExitKey();
        }

        internal void TryRegisterHomeKey()
        {
            // The current main app is looked up on a parallel task; the list change and the grab
            // run in the delegate passed to FSEventManager.Send.
            FSParallelThread.Task(delegate(object o)
            {
                using(new CheckTime("For Home Key Grab"))
                {
                    string mainAppId = AppOperation.GetCurrentApp("http://tizen.org/appcontrol/operation/main");

                    FSEventManager.Send(delegate (FSEventManager.Object obj)
                    {
                        FSLogger.Debug($"mainAppId = {mainAppId}");

                        // XF86Home is appended in both branches, so supportKeys ends as the hotel
                        // keys plus XF86Home whichever way the check goes.
                        UpdateSupportKeyList();
                        supportKeys.Add(new KeyValuePair<string, GrabModes>("XF86Home", GrabModes.Exclusive));

                        // XF86Home is grabbed only while no main app is running or the running one
                        // is com.quavilor.tv.csfs. Any other main app gets the Home key back.
                        if (string.IsNullOrEmpty(mainAppId) || mainAppId == "com.quavilor.tv.csfs")
                        {
                            // The flag skips a second grab while the key is already held.
                            if(!grabHomeKey)
                            {
                                // The whole list is sent, so the hotel keys are grabbed again
                                // together with XF86Home.
                                KeyGrabUtilVd.Instance.SetGrabKeyListAsync(window, supportKeys);
                                FSLogger.Info("Done - grab XF86Home");
                                grabHomeKey = true;
                            }
                        }
                        else
                        {
                            if(grabHomeKey)
                            {
                                // Only XF86Home is released; the configured hotel keys stay grabbed.
                                KeyGrabUtilVd.Instance.UnSetGrabKeyListAsync(window, new List<KeyValuePair<string, GrabModes>>() { new KeyValuePair<string, GrabModes>("XF86Home", GrabModes.Exclusive) });
                                FSLogger.Info("Done - ungrab XF86Home");
                                grabHomeKey = false;
                            }
                        }
                    });
                }

                return null;
            }); 
        }

        internal void RegisterExitKey()
        {
            if (!registExitKey)
            {
                // Rebuilding first removes an XF86Home entry added by TryRegisterHomeKey from
                // supportKeys before XF86Exit is added.
                UpdateSupportKeyList();
                supportKeys.Add(new KeyValuePair<string, GrabModes>("XF86Exit", GrabModes.Exclusive));
                KeyGrabUtilVd.Instance.SetGrabKeyListAsync(window, supportKeys);
                registExitKey = true;
                FSLogger.Info("Done - grab XF86Exit");
            }
        }

        internal void UnregisterExitKey()
        {
            if (registExitKey)
            {
                UpdateSupportKeyList();
                supportKeys.Add(new KeyValuePair<string, GrabModes>("XF86Exit", GrabModes.Exclusive));
                // Only XF86Exit is released; the configured hotel keys stay grabbed.
                KeyGrabUtilVd.Instance.UnSetGrabKeyListAsync(window, new List<KeyValuePair<string, GrabModes>>() { new KeyValuePair<string, GrabModes>("XF86Exit", GrabModes.Exclusive) });
                // Clearing the flag lets a later RegisterExitKey grab the key again.
                registExitKey = false;
                FSLogger.Info("Done - ungrab XF86Exit");
            }
        }
    }
}
