/*
 * Builds a list of audio-track entries for one setting item and switches to the next track each
 * time the item is selected. Tracks are read from the TV service or from the core app, chosen by
 * the CORE_APP_STATUS config value, and ToggleAudioLang writes the choice back to the same
 * backend. Changes to config values, menu enable flags and TV service signals each lead to a
 * rebuild through UpdateAllElements. Run registers these listeners, OnExit removes them, and
 * UpdateByOnShow registers them late for an instance built with useCache set. Audio signals are
 * unsubscribed while the item has focus and subscribed again when it loses focus.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Application;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Utils;
using Tizen.TV.Network.Speaker;
using Tizen.TV.Service;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.ServiceElementData;
using Tizen.TV.System;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;
using AudioLanguageElementData = Tizen.Tv.App.CoBA.Components.Setting.AudioLanguageElement.AudioLanguageElementData;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The instance passes itself as the listener to the config adapter, the enable checker and the
    /// signal subscriber. Its OnChange and OnTvsSignalReceived callbacks therefore arrive only
    /// while the matching registrations are active.
    /// </summary>
    public sealed class CompSettingAudioLang : CompSettingAcceleratorBase, IConfigIntListener, IEnableListener, ITvsSignalListener
    {
        /// <summary>
        /// Class id passed to the base constructor for every instance.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.audiolang";
        /// <summary>
        /// Position of the active track in Elements and in audioLangData. Each rebuild resets it to
        /// 0 before looking for the current track. AcceleratorInfo, OnSelected and ToggleAudioLang
        /// read it.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Keys are always 0..Count-1 with no gaps. Both generators add with count++, and the
        /// placeholder uses key 0. GenerateElements depends on this when it copies entries by key
        /// into Elements.
        /// </summary>
        private Dictionary<int, Element> audioLangData = new Dictionary<int, Element>();
        /// <summary>
        /// Tracks whether the two audio signals are currently subscribed. It keeps subscribe and
        /// unsubscribe calls paired when focus changes and handler registration overlap.
        /// </summary>
        private bool flagRegisterAudioChanged = false;

        public CompSettingAudioLang(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // When useCache is set, no elements are built here. The list is built later, in
            // UpdateByOnShow.
            if(!useCache)
            {
                GenerateElements();
            }
        }
        ~CompSettingAudioLang(){}

        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            // An instance built with useCache set skipped registration in Run, so it registers
            // here. Passing force false skips UpdateEnable inside RegisterUpdateHandler, because
            // UpdateAllElements below may call it anyway.
            if(useCache)
            {
                RegisterUpdateHandler(false);
            }

            UpdateAllElements();
            // Once useCache is cleared, OnExit unregisters the handlers and OnSelected can switch
            // tracks.
            useCache = false;
            base.UpdateByOnShow();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Registers with force true, so the enable state is refreshed right away.
            if(!useCache)
            {
                RegisterUpdateHandler(true);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            // Unregisters only when not cached, which matches the condition used in Run.
            if(!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAudioLang(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_AUDIO_LANGUAGE";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            try
            {
                // The cast or the ElementData call can throw. The exception is logged and
                // selection continues. If the entry is dimmed and the disable notice is shown, the
                // track is not switched.
                bool flagDim = ((AudioLanguageElement)element).ElementData().flagDim;
                if (AudioLangCommon.ShowDisableInfomation(flagDim)) return;
            }
            catch(Exception e)
            {
                FSLogger.Debug("ElementData have error. %s1", e.Message);
            }

            // A cached instance never switches tracks.
            if (useCache) return;

            // ToggleAudioLang advances currentIndex and applies it to the backend. CurrentElement
            // is then taken from the existing Elements array until a callback rebuilds it. The
            // modulo in ToggleAudioLang uses audioLangData.Count, which equals the length of
            // Elements after a rebuild.
            ToggleAudioLang();
            CurrentElement = Elements[currentIndex];
            UpdateItem();

            // The KPI event is sent only after a real switch, not after an early return.
            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // Reports "AL_Primary" for the first track and "AL_Other" for any other track.
            if (currentIndex == 0)
            {
                return "AL_Primary";
            }
            else
            {
                return "AL_Other";
            }
        }

        /// <summary>
        /// force decides whether UpdateEnable runs after registration. Run passes true and
        /// UpdateByOnShow passes false.
        /// </summary>
        private void RegisterUpdateHandler(bool force = true)
        {
            // A change to either key calls OnChange(IntKey, int), which rebuilds the list.
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(IntKey.AUDIO_LANGUAGE, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(IntKey.PAUSE_DIALOG_STATE, this);

            // Enable changes for the DVB and ISDB menu ids arrive through OnChange(string, bool).
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, this);

            // The guard inside RegisterAudioChanged stops a second subscription if the item
            // already lost focus and subscribed.
            RegisterAudioChanged();

            if (force) UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            // Mirrors RegisterUpdateHandler key by key, so every registration made there is
            // removed here.
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(IntKey.AUDIO_LANGUAGE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(IntKey.PAUSE_DIALOG_STATE, this);

            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, this);

            UnRegisterAudioChanged();
        }

        private void RegisterAudioChanged()
        {
            // Subscribes only once. A repeated call does nothing until UnRegisterAudioChanged
            // clears the flag.
            if (flagRegisterAudioChanged == false)
            {
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.AUDIO_STATE_CHANGED, this);
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.TVS_FAKETUNE_NOT_SUPPORTED_AUDIOOUT_IN_HBBTV, this);

                flagRegisterAudioChanged = true;
            }
        }

        private void UnRegisterAudioChanged()
        {
            // Unsubscribes only if a subscription exists, so repeated calls are harmless.
            if (flagRegisterAudioChanged == true)
            {
                Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.AUDIO_STATE_CHANGED, this);
                Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.TVS_FAKETUNE_NOT_SUPPORTED_AUDIOOUT_IN_HBBTV, this);

                flagRegisterAudioChanged = false;
            }
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            FSLogger.Info("signal: %s1", FSLogger.GetEnumName(signal));

            // Both subscribed signals rebuild the whole list. Any other signal is ignored.
            switch(signal)
            {
                case SignalType.AUDIO_STATE_CHANGED:
                case SignalType.TVS_FAKETUNE_NOT_SUPPORTED_AUDIOOUT_IN_HBBTV:
                    FSLogger.Error("%s1 Update All", FSLogger.GetEnumName(signal));
                    UpdateAllElements();
                    break;
            }
        }

        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused flagRegisterAudioChanged: %s1", flagRegisterAudioChanged ? "T" : "F");
            base.OnFocused(element);
            // While focused, audio signals are not received, so signals do not rebuild the list.
            // Config and enable changes still arrive through OnChange.
            UnRegisterAudioChanged();
        }

        public override void OnUnfocused(Element element)
        {
            FSLogger.Debug("OnUnfocused flagRegisterAudioChanged: %s1", flagRegisterAudioChanged ? "T" : "F");
            base.OnUnfocused(element);
            // Subscribes again after focus leaves, so signals rebuild the list once more.
            RegisterAudioChanged();
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("CompSettingAudioLang key: %s1 /changedValue: %d1", FSLogger.GetEnumName(key), changedValue);
            // The key and the value are only logged. Every change causes a full rebuild.
            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            FSLogger.Debug("CompSettingAudioLang UpdateAllElements");
            // No rebuild happens in standby, or when the quick setting is not shown. In those
            // cases the existing Elements and enable state stay as they are.
            if(IsStandByMode())
            {
                FSLogger.Debug("CompSettingAudioLang Skip update stand by powerstate");
                return;
            }

            if(!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            GenerateElements();
            UpdateEnable();
        }

        private void GenerateElements()
        {
            // The lock keeps the clearing, refilling and copying in one step, away from the index
            // update in ToggleAudioLang, which takes the same lock.
            lock(autoLock)
            {
                InitilaizeAudioLanguageData();
                GenerateAudioLanguageData();

                // With no tracks, a dimmed entry with LanguageCode.NONE is added. Elements then
                // holds at least one entry, Elements[0] is valid, and selecting it goes to the
                // disabled-information path in OnSelected.
                if(audioLangData.Count == 0)
                {
                    AudioLanguageElementData elementData = new AudioLanguageElementData();
                    elementData.index = 0;
                    elementData.languageCode = LanguageCode.NONE;
                    elementData.flagDim = true;
                    Element baseElement = new AudioLanguageElement(this, elementData, settingEnable);
                    audioLangData.Add(0, baseElement);
                }

                // Copies entries by key. This relies on keys being exactly 0..Count-1.
                this.Elements = new Element[audioLangData.Count];
                for (int count = 0; count < audioLangData.Count; count++)
                {
                    this.Elements[count] = audioLangData[count];
                }

                FSLogger.Debug("audioLangData count: %d1, /current Index: %d2", audioLangData.Count, currentIndex);
                // currentIndex is below Count here. Each generator sets it only to a loop index it
                // adds, and otherwise it stays at 0, which is valid for at least one entry.
                CurrentElement = Elements[currentIndex];
            }
        }

        private void InitilaizeAudioLanguageData()
        {
            // Resetting first means an index from a longer earlier list cannot outlive a shorter
            // new list.
            currentIndex = 0;
            audioLangData.Clear();
        }

        private void GenerateAudioLanguageData()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(IntKey.CORE_APP_STATUS, out int coreAppStatus);
            FSLogger.Debug("coreAppStatus: %d1", coreAppStatus);

            // A value of 0 selects the TV service and any other value selects the core app.
            // ToggleAudioLang makes the same test so that reading and writing use one backend.
            if (coreAppStatus == 0)
            {
                GenerateTvServiceAudioLanguageData();
            }
            else
            {
                GenerateCoreAppAudioLanguageData();
            }
        }

        private void GenerateTvServiceAudioLanguageData()
        {
            // The service id comes from the current sound profile. Both are used for the track
            // count and for each track's details.
            Profile profile = CompSettingCommon.CurrentSoundProfie();
            ulong serviceId = CompSettingCommon.CurrentServiceId(profile);

            uint audioLanguageSize = 0;
            using IServiceDataAux serviceDataAux = TVServiceAPI.Instance().CreateServiceDataAux(profile, 0);
            serviceDataAux.SizeOfAudio(serviceId, ref audioLanguageSize);
            FSLogger.Debug("audioLanguageSize: %d1", audioLanguageSize);
            // With zero tracks nothing is added, and GenerateElements adds the dimmed placeholder.
            if (audioLanguageSize == 0)
            {
                return;
            }

            using IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(profile, 0);
            LanguageCode curretLanguageCode = LanguageCode.NONE;
            int languageIndex = 0;
            // Reads which track is playing. The list does not include it directly, but it sets
            // currentIndex during the loop below.
            avControl.GetCurrentAudioInfo(ref curretLanguageCode, ref languageIndex);
            FSLogger.Debug("languageCode: %s1, /languageIndex: %d1", FSLogger.GetEnumName(curretLanguageCode), languageIndex);

            int count = 0;
            for (uint index = 0; index < audioLanguageSize; index++)
            {
                // If languageIndex is negative or not below the track count, this never matches
                // and currentIndex stays 0.
                if (languageIndex == index)
                {
                    currentIndex = languageIndex;
                }
                AudioInformation infomation = new AudioInformation();

                serviceDataAux.GetAudio(serviceId, index, infomation);
                FSLogger.Info("languageCode: %s1", FSLogger.GetEnumName(infomation.multiSound));
                FSLogger.Info("audioName: %s1", infomation.audioName);
                FSLogger.Info("descriptor: %s1", infomation.apdPresentationName);
                FSLogger.Info("decodeType: %s1", FSLogger.GetEnumName(infomation.decodeType));

                AudioLanguageElementData elementData = new AudioLanguageElementData();
                // count rises once per iteration, so it equals index. The entry index and the
                // dictionary key therefore match.
                elementData.index = count;
                elementData.languageCode = infomation.multiSound;
                // If the track has no name, languageName is left unset on the element data.
                if (!string.IsNullOrEmpty(infomation.audioName))
                {
                    elementData.languageName = infomation.audioName;
                }
                elementData.descriptor = infomation.apdPresentationName;
                // The encoding label gets suffixes in the fixed order AD, SpS, DE. For example, a
                // track with audio description and dialogue enhancement but no spoken subtitles
                // gets "(AD)(DE)".
                elementData.formatName = TvServiceEncodeText(infomation.decodeType);
                if (CompSettingCommon.FlagATSC() == false)
                {
                    // ATSC에서는 audio 설정정보를 format에 기입하지 않는다.
                    if (infomation.IsAudioDescription())
                    {
                        if (infomation.IsSpokenSubtitles())
                        {
                            if (infomation.IsDialogueEnhancement())
                            {
                                elementData.formatName += "(AD)(SpS)(DE)";
                            }
                            else
                            {
                                elementData.formatName += "(AD)(SpS)";
                            }
                        }
                        else
                        {
                            if (infomation.IsDialogueEnhancement())
                            {
                                elementData.formatName += "(AD)(DE)";
                            }
                            else
                            {
                                elementData.formatName += "(AD)";
                            }
                        }
                    }
                    else if (infomation.IsSpokenSubtitles())
                    {
                        if (infomation.IsDialogueEnhancement())
                        {
                            elementData.formatName += "(SpS)(DE)";
                        }
                        else
                        {
                            elementData.formatName += "(SpS)";
                        }
                    }
                    else if (infomation.IsDialogueEnhancement())
                    {
                        elementData.formatName += "(DE)";
                    }
                }
                Element element = new AudioLanguageElement(this, elementData, settingEnable);
                // Post-increment, so the key is the value before the increment: the first track
                // goes in at 0 and count becomes 1.
                audioLangData.Add(count++, element);
            }
        }

        private void GenerateCoreAppAudioLanguageData()
        {
            int count = 0;
            // The track count comes from ServiceElementData, and the active index comes from the
            // CORE_APP_AUDIO_LANGUAGE config value.
            int audioLanguageSize = ServiceElementData.GetSizeOfAudioLanguageList();
            FSLogger.Debug("sizeOfAudioLanguage: %d1", audioLanguageSize);

            FSConfigAdapter.GetInstance().GetConfigInt(IntKey.CORE_APP_AUDIO_LANGUAGE, out int currentAudioLanguageIndex);
            FSLogger.Debug("currentAudioLanguageIndex: %d1", currentAudioLanguageIndex);

            for (int index = 0; index < audioLanguageSize; index++)
            {
                // As in the TV service path, an index outside 0..size-1 leaves currentIndex at 0.
                if (currentAudioLanguageIndex == index)
                {
                    currentIndex = index;
                }

                int audioLanguageCode = ServiceElementData.GetAudioLanguageCode(index);
                // The integer code is cast to uint and turned into a LanguageCode by
                // MultipleString.MultipleSound.
                LanguageCode languageCode = MultipleString.MultipleSound((uint)audioLanguageCode);
                FSLogger.Debug("audioLanguageCode: %d1 /languageCode: %s1", audioLanguageCode, FSLogger.GetEnumName(languageCode));

                AudioLanguageElementData elementData = new AudioLanguageElementData();
                elementData.index = count;
                elementData.languageCode = languageCode;
                // This path sets only index, language code and format. It sets no name or
                // descriptor.
                elementData.formatName = CoreAppServiceEncodeText(ServiceElementData.GetAudioEncodingType(index));
                Element element = new AudioLanguageElement(this, elementData, settingEnable);
                audioLangData.Add(count++, element);
            }
        }

        private void ToggleAudioLang()
        {
            lock(autoLock)
            {
                // Wraps around. With 3 tracks and index 2, (2+1)%3 gives 0. With only the
                // placeholder, Count is 1 and the index stays 0. A rebuild always leaves at least
                // one entry, so the divisor is not zero after one.
                currentIndex = (currentIndex + 1) % audioLangData.Count;
                FSLogger.Debug("currentIndex: %d1", currentIndex);
            }

            // The status is read again here rather than remembered from the last rebuild.
            FSConfigAdapter.GetInstance().GetConfigInt(IntKey.CORE_APP_STATUS, out int coreAppStatus);
            FSLogger.Debug("coreAppStatus: %d1", coreAppStatus);
            if (coreAppStatus == 0)
            {
                using IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(CompSettingCommon.CurrentSoundProfie(), 0);
                // The TV service path applies the index directly through AV control.
                avControl.SetCurrentAudioByIndex(currentIndex);
            }
            else
            {
                // The core-app path stores the index in config rather than calling AV control.
                FSConfigAdapter.GetInstance().SetConfigInt(IntKey.CORE_APP_AUDIO_LANGUAGE, currentIndex);
            }
        }

        /// <summary>
        /// Turns a TV service encoding into its display text. DTS_HD_HRA and DTS_HD_MA share the
        /// DTSHD text. Any unlisted type is logged and shown with the Unknown text.
        /// </summary>
        private string TvServiceEncodeText(AudioEncodeType code)
        {
            switch (code)
            {
                case AudioEncodeType.MPEG:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MPEG);
                case AudioEncodeType.AC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3);
                case AudioEncodeType.EAC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_EAC3);
                case AudioEncodeType.AC3_USERDEFINE8:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3_USERDEFINE8);
                case AudioEncodeType.AAC_PCONVERTED:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AAC_PCONVERTED);
                case AudioEncodeType.AAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AAC);
                case AudioEncodeType.MPEG2_AAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MPEG2_AAC);
                case AudioEncodeType.HEAACV1:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_HEAACV1);
                case AudioEncodeType.HEAACV2:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_HEAACV2);
                case AudioEncodeType.DDPULC:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_DDPULC);
                case AudioEncodeType.DTS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_DTS);
                case AudioEncodeType.DTS_HD_HRA:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTSHD);
                case AudioEncodeType.DTS_HD_MA:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTSHD);
                case AudioEncodeType.DTS_HD_EXPRESS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTSHD_LBR);
                case AudioEncodeType.AC3_PLUNE:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3_PLUNE);
                case AudioEncodeType.TRHD:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_TRHD);
                case AudioEncodeType.MLP:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MLP);
                case AudioEncodeType.ALS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_ALS);
                case AudioEncodeType.MPEG4_AAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MPEG4_AAC);
                case AudioEncodeType.RA8:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_RA8);
                case AudioEncodeType.LINEARPCM:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_LINEARPCM);
                case AudioEncodeType.WMA:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_WMA);
                case AudioEncodeType.WMA_PRO:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_WMA_PRO);
                case AudioEncodeType.ADPCM:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_ADPCM);
                case AudioEncodeType.AC4:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC4);
                case AudioEncodeType.MPEGH:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MPEGH);
                case AudioEncodeType.OPUS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_OPUS);
                case AudioEncodeType.MP3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MP3);
                default:
                    FSLogger.Error("Wrong encode type: %s1", FSLogger.GetEnumName(code));
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.Unknown);
            }
        }

        /// <summary>
        /// Maps four core-app encodings to text. AACPlusCodec uses the LANG_AUDIO_AC3_USERDEFINE8
        /// text. Any other type is logged and shown with the LANG_AUDIO_AC3 text.
        /// </summary>
        private string CoreAppServiceEncodeText(AudioEncodingType type)
        {
            FSLogger.Error("type: %s1", FSLogger.GetEnumName(type));
            switch (type)
            {
                case AudioEncodingType.Mpeg:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_MPEG);
                case AudioEncodingType.Ac3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3);
                case AudioEncodingType.Eac3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_EAC3);
                case AudioEncodingType.AACPlusCodec:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3_USERDEFINE8);
                default:
                    FSLogger.Error("Wrong index: %s1", FSLogger.GetEnumName(type));
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3);
            }
        }

        public override void UpdateEnable()
        {
            // Both menu ids are refreshed first, so that the cached flags read in
            // UpdateEnableStatus are current.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID);

            UpdateEnableStatus();
        }

        /// <summary>
        /// Enable callback. The value passed in is ignored, and both cached flags are read again
        /// instead.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug("key: %s1, changedValue: %s2", key, changedValue ? "T" : "F");
            UpdateEnableStatus();
        }

        private void UpdateEnableStatus()
        {
            bool dvbMenuEnable, isdbMenuEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, out dvbMenuEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, out isdbMenuEnable);
            // The item is enabled only when both menus are enabled. For example, DVB true and ISDB
            // false gives false.
            bool flagEnable = dvbMenuEnable && isdbMenuEnable;
            FSLogger.Debug("flagEnable: %s1, dvbMenuEnable: %s2, isdbMenuEnable: %s3",
                flagEnable ? "T" : "F", dvbMenuEnable ? "T" : "F", isdbMenuEnable ? "T" : "F");
            SetEnableStatus(flagEnable);

        }
    }
}
