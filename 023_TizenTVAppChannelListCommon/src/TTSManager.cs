/*
 * Reads focused UI components aloud through one shared text-to-speech client, gated by the
 * accessibility TTS setting kept in vconf. Init installs the logic object, creates and prepares
 * the client in screen-reader mode, and subscribes to setting changes and NUI focus changes;
 * UnInit undoes this. On each focus change, the component's name selects a registered text
 * callback, or a default one for basic and drop-down buttons, and the returned text goes to Speak.
 * Text requested before the client is first Ready is held, only the latest non-empty one, and
 * played from OnStateChanged. Texts longer than the client's maximum size are cut at a word or
 * punctuation boundary.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.System;
using Tizen.Uix.Tts;
using Tizen.TV.Logger;

namespace Tizen.TV.App.ChannelList.Common
{
    public class TTSManager
    {
        // If CurrentMode is set as TTS_MODE_NOTIFICATION, Speak is canceled by accessibility TTS.
        // Using TTS_MODE_SCREEN_READER(2) instead.
        private TtsClient TTSClient = null;
        /// <summary>
        /// True once Init has prepared the client and subscribed to events; UnInit clears it. Init
        /// returns early only when this and the vconf setting are both true.
        /// </summary>
        private bool IsTTSInited = false;
        /// <summary>
        /// Mirrors the last vconf value read by IsTTSTurnedOn; Speak returns at once while it is
        /// false.
        /// </summary>
        public bool IsTTSOn = false;
        /// <summary>
        /// Set when the client first moves from Created to Ready; until then Speak stores text
        /// instead of playing it.
        /// </summary>
        private bool IsTTSPrepared = false;
        const string TTSVconfKey = "db/setting/accessibility/tts";
        private static readonly TTSManager TTSMgrInstance = new TTSManager();
        /// <summary>
        /// Holds a single pending utterance, so a later Speak before preparation overwrites an
        /// earlier one.
        /// </summary>
        private string textToSpeakWhenTTSPrepared = String.Empty;
        /// <summary>
        /// Static so the static default text builders can read DisabledText from it; Init sets it
        /// only to a non-null instance that differs from the current one.
        /// </summary>
        public static ITTSLogic ittsLogic = null;
        /// <summary>
        /// Maps a component name to a function that builds its spoken text from the component and
        /// the focus event arguments.
        /// </summary>
        Dictionary<string, Func<Component, object, string>> CompCallbacks = new Dictionary<string, Func<Component, object, string>>();

        TTSManager()
        {
        }

        ~TTSManager()
        {
            CompCallbacks.Clear();
        }

        /// <summary>
        /// The single instance, created with the class; the constructor is private, so callers
        /// reach it only through here.
        /// </summary>
        public static TTSManager Instance
        {
            get
            {
                return TTSMgrInstance;
            }
        }

        public void Init(ITTSLogic ittsLogic)
        {
            Logger.Debug();

            // A different non-null logic object is initialized before it replaces the stored one;
            // passing the same instance again skips its Init.
            if (TTSManager.ittsLogic != ittsLogic)
            {
                if (ittsLogic != null)
                {
                    ittsLogic.Init();
                    TTSManager.ittsLogic = ittsLogic;
                }
                else
                {
                    Logger.Error("ittsLogic == null");
                }
            }

            // IsTTSTurnedOn refreshes IsTTSOn on every call. An off setting does not stop the
            // client setup below.
            if (IsTTSTurnedOn() && IsTTSInited)
            {
                Logger.Info("No need to init");
                return;
            }

            // The client is created once and kept across calls; if creation throws, Init returns
            // without marking itself initialized.
            if (TTSClient == null)
            {
                try
                {
                    TTSClient = new TtsClient();
                    TTSClient.StateChanged += OnStateChanged;
                }
                catch (Exception e)
                {
                    Logger.Error("Exception: " + e.Message);
                    return;
                }
            }

            try
            {
                TTSClient.CurrentMode = Mode.ScreenReader;
                // Preparation completes asynchronously; readiness arrives later through
                // OnStateChanged, which sets IsTTSPrepared.
                TTSClient.Prepare();
                IsTTSInited = true;

                // Watching the setting lets OnTTSKeyChanged run Init when TTS is switched on while
                // this class is not initialized.
                Vconf.NotifyKeyChanged(TTSVconfKey, OnTTSKeyChanged);

                // FLUX component focus events are captured by NUI FocusManager.
                FocusManager.Instance.FocusChanged += OnFocusChanged;
            }
            catch (Exception e)
            {
                Logger.Error("Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Acts only on the first Created-to-Ready change, to play the text Speak stored while the
        /// client was preparing. The pending text is cleared only after Play succeeds, so a failure
        /// leaves it stored.
        /// </summary>
        void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            // Stated changed from TTS_STATE_CREATED
            // to TTS_STATE_READY after preparing asynchronously.

            if (e.Previous == State.Created && e.Current == State.Ready)
            {
                Logger.Debug("TTS Client is Ready from Created");

                if (!IsTTSPrepared)
                {
                    Logger.Debug();
                    IsTTSPrepared = true;

                    if (!String.IsNullOrEmpty(textToSpeakWhenTTSPrepared))
                    {
                        Logger.Debug("Say: \"" + textToSpeakWhenTTSPrepared + "\"");

                        try
                        {
                            TTSClient.AddText(TruncateText(textToSpeakWhenTTSPrepared, TTSClient.MaxTextSize), null, 0, 0);
                            TTSClient.Play();

                            textToSpeakWhenTTSPrepared = String.Empty;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.Message);
                            Logger.Error(ex.StackTrace);
                            Logger.Debug($"TTSClient.CurrentState={TTSClient.CurrentState}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text unchanged when its length is at most textSize; otherwise cuts it before
        /// the last space, period, comma or semicolon in range, or exactly at textSize when no such
        /// character lies past index 0.
        /// </summary>
        string TruncateText(string text, uint textSize)
        {
            if (text.Length <= textSize)
            {
                return text;
            }
            else
            {
                // Example: "ab cd ef" with textSize 5 searches backwards from index 4, finds the
                // space at 2, and returns "ab".
                int lastSpace = text.LastIndexOfAny(new char[] { ' ', '.', ',', ';' }, (int)textSize - 1);

                if (lastSpace > 0)
                {
                    return text.Substring(0, lastSpace);
                }
                else
                    return text.Substring(0, (int)textSize);
            }
        }

        /// <summary>
        /// Calls the logic object's UnInit, then, if a client exists, detaches and releases it,
        /// stops watching the setting and focus, and clears IsTTSInited.
        /// </summary>
        public void UnInit()
        {
            Logger.Debug();

            if (ittsLogic != null)
            {
                ittsLogic.UnInit();
            }
            else
            {
                Logger.Error("ittsLogic == null");
            }

            if (TTSClient != null)
            {
                TTSClient.StateChanged -= OnStateChanged;

                // Unprepare runs only after preparation has started; a client still Created or
                // Unavailable is disposed directly.
                if (TTSClient.CurrentState != State.Created && TTSClient.CurrentState != State.Unavailable)
                {
                    TTSClient.Unprepare();
                }

                TTSClient.Dispose();
                TTSClient = null;
                Vconf.IgnoreKeyChanged(TTSVconfKey, OnTTSKeyChanged);

                FocusManager.Instance.FocusChanged -= OnFocusChanged;

                IsTTSInited = false;
            }
        }

        /// <summary>
        /// A second registration under the same name replaces the first.
        /// </summary>
        public void AddTTSCallback(string _objectName, Func<Component, object, string> _func)
        {
            Logger.Debug("_objectName=" + _objectName);
            CompCallbacks[_objectName] = _func;
        }

        /// <summary>
        /// Removing an absent name does nothing; Dictionary.Remove throws ArgumentException only
        /// for a null key, which is logged here.
        /// </summary>
        public void RemoveTSCallback(string _objectName)
        {
            Logger.Debug("_objectName=" + _objectName);
            try
            {
                CompCallbacks.Remove(_objectName);
            }
            catch (ArgumentException e)
            {
                Logger.Error("Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Plays text at once when the setting is on and the client is prepared; before that,
        /// non-empty text is stored for OnStateChanged and empty text is dropped.
        /// </summary>
        public void Speak(string _data)
        {
            if (!IsTTSOn)
            {
                Logger.Error("TTS is OFF");
                return;
            }

            if (!IsTTSInited || !IsTTSPrepared)
            {
                if (!IsTTSInited)
                {
                    Logger.Debug("TTS Client is not initialized yet");
                }
                else
                {
                    Logger.Debug("TTS Client is not prepared yet");
                }

                if (!String.IsNullOrEmpty(_data))
                {
                    textToSpeakWhenTTSPrepared = _data;
                    Logger.Debug("Stored \"" + textToSpeakWhenTTSPrepared + "\" to read when TTS Client prepared");
                }

                return;
            }

            // Playing or paused speech is stopped so the new text replaces it; the Ready check
            // below then decides whether anything is played.
            switch (TTSClient.CurrentState)
            {
                case State.Playing:
                    TTSClient.Stop();
                    break;
                case State.Paused:
                    TTSClient.Stop();
                    break;
                default:
                    break;
            }

            if (TTSClient.CurrentState == State.Ready)
            {
                Logger.Debug("Say: \"" + _data + "\"");

                if (String.IsNullOrEmpty(_data))
                {
                    Logger.Error("Empty string to say");
                }
                else
                {
                    try
                    {
                        TTSClient.AddText(TruncateText(_data, TTSClient.MaxTextSize), null, 0, 0);
                        TTSClient.Play();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.Message);
                        Logger.Error(e.StackTrace);
                        Logger.Debug($"TTSClient.CurrentState={TTSClient.CurrentState}");
                    }
                }
            }
            else
            {
                Logger.Error("Current client state: " + TTSClient.CurrentState.ToString());
            }
        }

        /// <summary>
        /// The value read is also stored in IsTTSOn, which Speak checks.
        /// </summary>
        public Boolean IsTTSTurnedOn()
        {
            bool enabled;
            Vconf.GetBool(TTSVconfKey, out enabled);
            Logger.Debug("Accessibility TTS setting: " + enabled);
            IsTTSOn = enabled;

            return enabled;
        }

        /// <summary>
        /// Only the switch to on matters, and it runs Init when not initialized. Switching off does
        /// not uninitialize; IsTTSOn becomes false and Speak refuses.
        /// </summary>
        void OnTTSKeyChanged(IntPtr _node, IntPtr _userData)
        {
            if (IsTTSTurnedOn())
            {
                if (!IsTTSInited)
                {
                    Init(ittsLogic);
                }
            }
        }

        void OnFocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
        {
            // Views that are not FLUX components are ignored.
            if (e.NextView is Component comp)
            {
                if (comp == null)
                {
                    return;
                }

                string name = comp.Name;
                Logger.Debug("Focused component's name: " + name);

                // Windows inside the same component can share the same callback.
                // E.g. OptionListView: ListPresetChannelItem_TTS and ListPresetChannelItem_TTS+appsvc

                if (comp.Name.StartsWith(OptionListView.TTSItemName))
                {
                    Logger.Debug("Focused component's name: " + name + " -> " + OptionListView.TTSItemName);
                    // Lookup uses only the base name, so a shared callback must be registered
                    // under OptionListView.TTSItemName exactly.
                    name = OptionListView.TTSItemName;
                }

                Func<Component, object, string> ttsTextCallback = null;
                if (CompCallbacks.ContainsKey(name))
                {
                    Logger.Debug("TTS callback found");
                    ttsTextCallback = CompCallbacks[name];
                }
                else
                {
                    // Unregistered components fall back to a default builder only for drop-down
                    // and basic-text buttons; any other component stays silent.
                    if (comp is ButtonBasicText || comp is ButtonDropDown)
                    {
                        Logger.Debug("TTS default callback found");
                        if (comp is ButtonDropDown)
                        {
                            ttsTextCallback = DefaultButtonDropDownText;
                        }
                        else
                        {
                            ttsTextCallback = DefaultButtonBasicTextText;
                        }
                    }
                    else
                    {
                        Logger.Debug("TTS callback not found!");
                        return;
                    }
                }

                // The focus event arguments are passed as the callback's object parameter.
                Speak(ttsTextCallback(comp, e));
            }
        }

        /// <summary>
        /// Builds the button text, a comma and the localized button word, then appends the logic
        /// object's disabled text for a disabled button; another component type yields an empty
        /// string, which Speak never plays.
        /// </summary>
        public static string DefaultButtonBasicTextText(Component c, object o)
        {
            ButtonBasicText comp = c as ButtonBasicText;

            if (comp != null)
            {
                string desc = comp.Text + ", " + ChannelListTextResources.TextResources.Resources.TV_SID_BUTTON;
                if (comp.Disabled)
                {
                    desc += ittsLogic.DisabledText;
                }

                return desc;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Same format as DefaultButtonBasicTextText, applied to drop-down buttons.
        /// </summary>
        public static string DefaultButtonDropDownText(Component c, object o)
        {
            ButtonDropDown comp = c as ButtonDropDown;

            if (comp != null)
            {
                string desc = comp.Text + ", " + ChannelListTextResources.TextResources.Resources.TV_SID_BUTTON;
                if (comp.Disabled)
                {
                    desc += ittsLogic.DisabledText;
                }

                return desc;
            }
            else
            {
                return String.Empty;
            }
        }
    }
}
