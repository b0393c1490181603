/*
 * Drives a quick-setting item that cycles the digital output audio format through modes checked
 * against the Avocd library, with one AudioFormatElement per kept mode. audioFormatUiTypeData
 * lists the candidate modes once. GenerateElements filters them by AvocCheckAudioFormat into
 * audioFormatData, whose keys must line up with Elements, and SetCurrentElement points at the mode
 * read back from the library. Selecting an element advances currentIndex modulo the count and
 * writes the new mode. While registered, RF setting signals, speaker changes and enable changes
 * rebuild the list; with useCache set, building and registration wait for UpdateByOnShow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Multimedia;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Boost;
using Tizen.TV.System.Config;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceAudioFormat;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingAudioFormat
        : CompSettingAcceleratorBase, IEnableListener, ITvsSignalListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.audioformat";
        /// <summary>
        /// Returned by GetCurrentAudioFormatIndex when the library's mode is not in
        /// audioFormatData.
        /// </summary>
        private const int INVALID_INDEX = -1;
        /// <summary>
        /// Position of the active mode in both audioFormatData and Elements. It stays -1 after a
        /// failed lookup in SetCurrentElement.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// These numbers are cast straight to LibavocEnum.AudioFormat and back from the int the
        /// library returns, so each must equal that enum's value for the same format.
        /// </summary>
        private enum AudioFormatMode
        {
            Pcm = 3,
            Auto = 8,
            PassThrough = 7
        }

        /// <summary>
        /// Candidate modes and their UI types, filled once by the constructor. PassThrough is
        /// present only when the menu supports it.
        /// </summary>
        private Dictionary<AudioFormatMode, UIType> audioFormatUiTypeData = new Dictionary<AudioFormatMode, UIType>();
        /// <summary>
        /// Maps element index to mode. It is rebuilt on each GenerateElements with keys 0 to
        /// Count-1.
        /// </summary>
        private Dictionary<int, AudioFormatMode> audioFormatData = new Dictionary<int, AudioFormatMode>();
        /// <summary>
        /// Null until IsSupportSetAuido first reads the country code; after that it holds the
        /// answer for the object's lifetime.
        /// </summary>
        private bool? isSupportSetAudio = null;

        public CompSettingAudioFormat(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // The candidate map must exist before GenerateElements runs. With useCache set, the
            // elements and current selection are built later, by UpdateByOnShow.
            InitializeAudioFormatUiData();

            if (!useCache)
            {
                GenerateElements();
                SetCurrentElement();
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // In the cached case, listeners are registered from UpdateByOnShow instead.
            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }

        private void InitializeAudioFormatUiData()
        {
            audioFormatUiTypeData.Add(AudioFormatMode.Pcm, UIType.Pcm);
            audioFormatUiTypeData.Add(AudioFormatMode.Auto, UIType.Auto);

            if (AudioFormatCommon.IsSupportMenuAudioPassThrough)
            {
                audioFormatUiTypeData.Add(AudioFormatMode.PassThrough, UIType.PassThrough);
            }
        }

        private void SetCurrentElement()
        {
            try
            {
                currentIndex = GetCurrentAudioFormatIndex();
                FSLogger.DebugC("currentIndex: %d1, Elements.Length: %d2", currentIndex, Elements.Length);

                // Throwing here leaves CurrentElement unchanged, and the catch only logs it.
                // currentIndex keeps -1, so the next ToggleAudioFormatMode computes (-1 + 1) % n =
                // 0 and selects the first element.
                if (currentIndex == INVALID_INDEX)
                {
                    throw new Exception("currentIndex is invalid");
                }

                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>The mode the picture library holds now (read back from AvocGetAudioFormat).</summary>
        private AudioFormatMode CurrentAudioFormat()
        {
            Avocd.AvocGetAudioFormat(out int mode);
            return (AudioFormatMode)mode;
        }

        private int GetCurrentAudioFormatIndex()
        {
            var currentAudioFormat = CurrentAudioFormat();
            // The pairs are lifted to a nullable type so that FirstOrDefault yields null on a
            // miss. With the plain struct, a miss would give key 0 and quietly select the first
            // element.
            var findData = audioFormatData.Where(p => p.Value == currentAudioFormat)
                .Select(p => (KeyValuePair<int, AudioFormatMode>?)p)
                ?.FirstOrDefault();
            if (findData == null)
            {
                FSLogger.DebugC("findData == null");
                return INVALID_INDEX;
            }

            FSLogger.DebugC("index: %d1", findData.Value.Key);
            return findData.Value.Key;
        }

        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");

            // A cached instance registers its listeners only now. force is false because
            // UpdateCurrentElement below runs UpdateEnable itself.
            if (useCache)
            {
                RegisterUpdateHandler(false);
            }

            UpdateCurrentElement();
            // Clearing useCache lets OnSelected act and makes OnExit remove the handlers
            // registered for this instance.
            useCache = false;
            base.UpdateByOnShow();
        }

        /// <summary>
        /// Rebuilds audioFormatData and Elements from scratch, so earlier element objects are
        /// dropped and the selection must be set again by SetCurrentElement.
        /// </summary>
        private void GenerateElements()
        {
            currentIndex = 0;
            audioFormatData.Clear();
            int count = 0;
            using (new CheckDeadlock())
            {
                foreach (var item in audioFormatUiTypeData)
                {
                    // Each candidate's AvocCheckAudioFormat result decides whether it is kept.
                    // Kept modes get consecutive indices in the dictionary's enumeration order.
                    if (Avocd.AvocCheckAudioFormat((LibavocEnum.AudioFormat)item.Key) != LibavocEnum.AvocError.AVOC_ERROR_NOT_SUPPORTED)
                    {
                        FSLogger.DebugC("audioFormatMode disalbe: %s1", FSLogger.GetEnumName(item.Key));
                        continue;
                    }
                    
                    audioFormatData.Add(count++, item.Key);
                }
            }

            // Guarantees at least one element, so ToggleAudioFormatMode never takes a modulo by
            // zero and Elements is never empty.
            if (audioFormatData.Count < 1)
            {
                FSLogger.DebugC("Add default element");
                audioFormatData.Add(0, AudioFormatMode.Pcm);
            }

            Elements = new Element[audioFormatData.Count];

            for (int i = 0; i < audioFormatData.Count; i++)
            {
                FSLogger.DebugC("Index: %d1, Mode: %s1, UIType: %s2", i,
                                    FSLogger.GetEnumName(audioFormatData[i]),
                                    FSLogger.GetEnumName(audioFormatUiTypeData[audioFormatData[i]]));
                // Every element starts with the component's current settingEnable value as its
                // enable flag.
                Elements[i] = new AudioFormatElement(this, audioFormatUiTypeData[audioFormatData[i]], settingEnable);
            }
        }

        ~CompSettingAudioFormat()
        {
        }

        public override void OnExit()
        {
            FSLogger.DebugC("CompSettingAudioFormat OnExit");
            base.OnExit();

            // Handlers exist only when not cached, either from Run or from UpdateByOnShow, which
            // clears useCache.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        /// <summary>
        /// Factory that builds a new instance on each call.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAudioFormat(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_SOUND_DIGITAL_OUTPUT_AUDIO_FORMAT";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // A true result ends the selection before any mode is written.
            if (AudioFormatCommon.ShowDisableInfomation())
            {
                return;
            }

            // A cached instance has no built elements or valid index yet, so the selection is
            // ignored until UpdateByOnShow runs.
            if (useCache)
            {
                return;
            }

            // The new mode is written first, and then SetCurrentElement reads it back from the
            // library. If the write failed, the highlight therefore follows what the library
            // actually holds.
            ToggleAudioFormatMode();
            SetCurrentElement();
            UpdateItem();
            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // Enum.ToString gives the member name, so mode 8 becomes "AF_Auto"; a number with no
            // member is printed as digits.
            return "AF_" + CurrentAudioFormat().ToString();
        }

        /// <summary>
        /// Subscribes to RF setting service signals, speaker changes and enable changes for
        /// AUDIO_FORMAT. force also refreshes the enabled state at once.
        /// </summary>
        private void RegisterUpdateHandler(bool force = true)
        {
            Singleton<TVSSignalSubscriber>.GetInstance()
                .Subscribe(Tizen.TV.Broadcast.TVService.Types.SignalType.SignalRfSettingService, this);
            Audio.speakerChanged += OnSpeakerChanged;
            Singleton<CompSettingEnableChecker>.GetInstance()
                .RegisterEnableChanged(CompSettingEnableChecker.AUDIO_FORMAT, this);

            if (force)
            {
                UpdateEnable();
            }
        }

        /// <summary>
        /// Mirrors RegisterUpdateHandler: each subscription made there needs its removal here.
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            Singleton<TVSSignalSubscriber>.GetInstance()
                .Unsubscribe(Tizen.TV.Broadcast.TVService.Types.SignalType.SignalRfSettingService, this);
            Audio.speakerChanged -= OnSpeakerChanged;
            Singleton<CompSettingEnableChecker>.GetInstance()
                .UnregisterEnableChanged(CompSettingEnableChecker.AUDIO_FORMAT, this);
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            FSLogger.DebugC("OnSpeakerChanged changedSpeaker: %s1", FSLogger.GetEnumName(e?.Route));
            // Rebuilds the list and the selection, subject to the quick-setting show check.
            UpdateCurrentElement();
        }

        public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType signal)
        {
            FSLogger.DebugC("OnTvsSignalReceived signal: %s1", FSLogger.GetEnumName(signal));

            // Only the RF setting service signal triggers a rebuild; any other signal type is
            // ignored.
            if (signal != Tizen.TV.Broadcast.TVService.Types.SignalType.SignalRfSettingService)
            {
                return;
            }

            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            // Rebuilding is skipped while this check fails; UpdateByOnShow calls this method
            // again.
            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            // GenerateElements must run before SetCurrentElement, because the index it finds is
            // only valid in the new Elements array.
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void ToggleAudioFormatMode()
        {
            FSLogger.DebugC("Previous Index: %d1, audioFormatData.Count(): %d2", currentIndex,
                            audioFormatData.Count());
            // Wraps to the start: with three modes, index 2 becomes (2 + 1) % 3 = 0.
            currentIndex = (currentIndex + 1) % audioFormatData.Count();
            FSLogger.DebugC("Set Index: %d1, Set Mode: %s1", currentIndex,
                            FSLogger.GetEnumName(audioFormatData[currentIndex]));

            using (new CheckDeadlock())
            {
                try
                {
                    // The index goes through audioFormatData to the mode, which is cast to the
                    // library's format type. A non-success result is only logged and the flow
                    // continues.
                    if (Avocd.AvocSetAudioFormat((LibavocEnum.AudioFormat)audioFormatData[currentIndex])
                        != LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocSetColorToneMode is failed");
                    }

                    // Runs even when the write failed; it returns early unless IsSupportSetAuido
                    // is true.
                    SetCurrentAudio();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// The country code is read from config on first access only, so later changes to that
        /// setting are not seen by this instance.
        /// </summary>
        private bool IsSupportSetAuido
        {
            get
            {
                if (isSupportSetAudio == null)
                {
                    FSConfigAdapter.GetInstance()
                        .GetConfigInt(FSConfigAdapter.IntKey.KEY_SYSTEM_SCAN_COUNTRY_CODE_NUM,
                                      out int keyCountrySetting);

                    var countryCode = (SystemInfoCountryE)keyCountrySetting;
                    FSLogger.DebugC("KEY_COUNTRY_SETTING: %d1 /systemInfoCountry: %s1", keyCountrySetting,
                                    FSLogger.GetEnumName(countryCode));

                    // Only the five listed country values enable the audio reselection; every
                    // other code yields false.
                    switch (countryCode)
                    {
                        case SystemInfoCountryE.Ind:
                        case SystemInfoCountryE.Nep:
                        case SystemInfoCountryE.Bhu:
                        case SystemInfoCountryE.Mdv:
                        case SystemInfoCountryE.Drk:
                            isSupportSetAudio = true;
                            break;
                        default:
                            isSupportSetAudio = false;
                            break;
                    }
                }

                return (bool)isSupportSetAudio;
            }
        }

        /// <summary>
        /// Reapplies the preferred broadcast audio after a format change. It asks the AV control
        /// for the preferred index, looks up that audio for the current service, then selects the
        /// track by the same index. Both handles are disposed by using, and any exception is logged
        /// and swallowed.
        /// </summary>
        private void SetCurrentAudio()
        {
            if (!IsSupportSetAuido)
            {
                FSLogger.DebugC("IsSupportSetAuido is false do nothing");
                return;
            }

            try
            {
                var broadcastType = CompSettingCommon.CurrentSoundProfie();
                using (var serviceDataAux = Tizen.TV.Broadcast.TVService.TVServiceAPI.Instance()
                                            .CreateServiceDataAux(broadcastType, 0))
                {
                    using (var avControl = Tizen.TV.Broadcast.TVService.TVServiceAPI.Instance()
                                           .CreateAVControl(broadcastType, 0))
                    {
                        uint preferredIndex = 0;
                        var preferedAudio = new Tizen.TV.Broadcast.TVService.Types.AudioInformation();
                        avControl.GetPreferredAudio(ref preferredIndex, preferedAudio);
                        FSLogger.DebugC("GetPreferredAudio preferredIndex: %d1", preferredIndex);
                        var currentServiceId = CompSettingCommon.CurrentServiceId(broadcastType);
                        serviceDataAux.GetAudio(currentServiceId, preferredIndex, preferedAudio);
                        FSLogger.DebugC("GetAudio currentServiceId: %d1, preferredIndex: %d2",
                                        currentServiceId, preferredIndex);
                        avControl.SetCurrentAudioByIndex((int)preferredIndex);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// UpdateMenuEnable must run first so that the cached flag read next reflects the current
        /// state.
        /// </summary>
        public override void UpdateEnable()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUDIO_FORMAT);
            Singleton<CompSettingEnableChecker>.GetInstance()
                .FlagMenuEnableCache(CompSettingEnableChecker.AUDIO_FORMAT, out bool isEnable);
            SetEnableStatus(isEnable);
        }

        /// <summary>
        /// Enable-change callback. The key is not checked, since this class registers only for
        /// AUDIO_FORMAT, and the pushed value is applied without recomputing it.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: %s1, changedValue: %s2", key, changedValue ? "T" : "F");
            SetEnableStatus(changedValue);
        }
    }
}
