/*
 * Wraps one audio language entry as a setting accelerator element with a single AudioLangMenuItem.
 * Update turns the stored AudioLanguageElementData into UI JSON through ResourceAudioLang,
 * preferring an explicit language name over the text for the language code. The dim flag it passes
 * combines the component's enable state with the entry's own flagDim.
 */
using System.Collections.Generic;
using Element = Tizen.TV.Service.CoBA.BPI.Element;
using MenuItem = Tizen.TV.Service.CoBA.BPI.MenuItem;


using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;


using TVTypes = Tizen.TV.Broadcast.TVService.Types;


using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class AudioLanguageElement : SettingAcceleratorElementBase
    {

        /// <summary>
        /// Per-entry values supplied by the creator; its flagDim dims this entry on top of the
        /// component-wide state.
        /// </summary>
        public class AudioLanguageElementData
        {
            public LanguageCode languageCode = LanguageCode.Undefined;
            public string languageName = null;
            public int index;
            public string descriptor;
            public string formatName;

            public bool flagDim = false;
        }

        private AudioLanguageElementData audioLanguageElementData;

        /// <summary>
        /// True when the component is disabled; UpdateEnable overwrites it, while UIData ORs the
        /// entry's own flag into it.
        /// </summary>
        private bool flagDim = false;

        public AudioLanguageElement (Component parent, AudioLanguageElementData data, bool enable) : base(parent)
        {
            flagDim = !enable;
            audioLanguageElementData = data;

            Menu = new List<MenuItem> ();
            // The menu item is dimmed if either the component is disabled or the entry itself is
            // marked dim.
            Menu.Add(new AudioLangMenuItem (this, flagDim || audioLanguageElementData.flagDim));
        }

        public override void Update ()
        {
            // UIJson is rebuilt from the current data on every Update, before the base update
            // runs.
            UIJson = UIData (audioLanguageElementData);
            base.Update ();
        }

        /// <summary>
        /// Returns the stored object itself, so changes a caller makes to it show up at the next
        /// Update.
        /// </summary>
        public AudioLanguageElementData ElementData ()
        {
            return audioLanguageElementData;
        }

        private string UIData (AudioLanguageElementData audioLanguageElementData)
        {
            var inputData = new ResourceAudioLang.InputData ();
            // A null or empty name falls back to the display text for languageCode.
            if (!string.IsNullOrEmpty (audioLanguageElementData.languageName)) {
                inputData.languageName = audioLanguageElementData.languageName;
            } else {
                inputData.languageName = CompSettingCommon.LanguageCodeText (audioLanguageElementData.languageCode);
            }

            inputData.descriptor = audioLanguageElementData.descriptor;
            inputData.formatName = audioLanguageElementData.formatName;
            inputData.languageIndex = audioLanguageElementData.index;

            FSLogger.DebugC ("inputData.languageName: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, inputData.languageName);
            FSLogger.DebugC ("inputData.descriptor: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, inputData.descriptor);
            FSLogger.DebugC ("inputData.formatName: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, inputData.formatName);
            FSLogger.DebugC ("inputData.languageIndex: %d1", (long)inputData.languageIndex, 9999999L, 9999999L, 9999999L, 9999999L);
            FSLogger.DebugC ("inputData.flagDim: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, audioLanguageElementData.flagDim ? "T" : "F");

            // Once the entry's flag is true, flagDim stays true through later Update calls until
            // UpdateEnable assigns it again.
            flagDim |= audioLanguageElementData.flagDim;

            return ResourceAudioLang.Data (inputData, flagDim);
        }

        public override void UpdateEnable (bool enable)
        {
            // The menu item is refreshed first, then the element's own dim flag follows the same
            // enable value.
            UpdateMenu (enable);
            flagDim = !enable;
        }

    }
}
