/*
 * Holds the state of one wizard run in a singleton: the setup kind, the JSON config that describes
 * it, and page, step and launch details that other code reads and writes. On construction it fills
 * two tables keyed by setup-name strings. One maps each name to a SetupTypes value and the other
 * maps it to a config path, using an /opt-prefixed copy of the path when that file exists. Setting
 * WizardTypeStr looks the name up in both tables and sets WizardType and JsonUri, which
 * WizardDataParser then reads, so the name must be set before the config is loaded.
 */
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core.Utils;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Reached through Singleton&lt;WizardContext&gt;, but the constructor is public, so a direct
    /// new builds a second instance with its own tables and state.
    /// </summary>
    internal class WizardContext : Singleton<WizardContext>
    {
        /// <summary>
        /// WizardStatus holds one of these values and starts as Running, the enum's zero value.
        /// </summary>
        public enum Statuses
        {
            Running,
            Pause,
            Terminated,
        }

        /// <summary>
        /// Starts empty, so WizardTypeStr reads "" and JsonUri stays null until the setter runs.
        /// </summary>
        private string wizardTypeStr = "";

        public string WizardTypeStr
        {
            get
            {
                return wizardTypeStr;
            }
            // Both tables must already be filled, which the constructor does. Names match exactly
            // and case-sensitively under the default string comparer. A null name throws from
            // Dictionary.ContainsKey before any field changes.
            set
            {
                FSLogger.Info("wizrd type set START");
                // Example: "TV_SETUP" gives SetupTypes.TV and, from the URI table, the TV setting
                // path. "SSO_SETUP" gives SetupTypes.Sso but has no URI entry, so JsonUri becomes
                // null.
                if (SetupTypeList.ContainsKey(value))
                {
                    WizardType = SetupTypeList[value];
                    FSLogger.Info("wizrd type : " + WizardType);
                }
                else
                {
                    // An unknown name is replaced by ETC_SETUP, so WizardTypeStr and the vconf
                    // value hold ETC_SETUP rather than the caller's string. ETC_SETUP has no URI
                    // entry either, so JsonUri ends up null.
                    value = ETC_SETUP;
                    WizardType = SetupTypes.None;
                }
                wizardTypeStr = value;
                // A name without an entry in SetupURIList leaves JsonUri null, so a new setup
                // kind needs entries in both tables to get a config path.
                this.JsonUri = SetupURIList.TryGetValue(wizardTypeStr, out string uri) ? uri : null;
                FSLogger.Info("JsonUri:" + JsonUri);
                // Written after JsonUri is resolved.
                WizardConfigUtil.SetWizardTypeVconf(value, "");
            }
        }

        /// <summary>
        /// Setup-name strings that WizardTypeStr accepts. Several values differ from their
        /// identifiers, for example OOBE is "PNP_SETUP", so callers must pass the value, not the
        /// identifier's text.
        /// </summary>
        public const string OOBE = "PNP_SETUP";
        public const string INITIAL_SETUP = "INITIAL_SETUP";
        public const string MOBILE_INITIAL_SETUP = "MOBILE_INITIAL_SETUP";
        public const string SMARTHUB_SETUP = "SMARTHUB_SETUP";
        public const string NETWORK_TERMS_SETUP = "NETWORK_TERMS_SETUP";
        public const string TV_SETUP = "TV_SETUP";
        public const string HOTPLUG_SETUP = "HOTPLUG_SETUP";
        public const string TERMS_SETUP = "TERMS_SETUP";
        public const string SSO_SETUP = "SSO_SETUP";
        public const string SSO_ALONE_SETUP = "SSO_ALONE_SETUP";
        public const string FULL_SSO_SETUP = "FULL_SSO_SETUP";
        public const string UNIVERSAL_REMOTE_SETUP = "UNIVERSAL_REMOTE_SETUP";
        public const string NETWORK_SETUP = "NETWORK_SETUP";
        public const string CHANNEL_SETUP = "CHANNEL_SETUP";
        public const string PROVIDER_SETUP = "PROVIDER_SETUP";
        public const string ARTPROMOTION_SETUP = "ARTPROMOTION_SETUP";
        public const string MENU_LITE_MVPD = "MENU_LITE_MVPD";
        public const string DIRECTACCESS_SETUP = "DIRECTACCESS_SETUP";
        public const string EASY_CONNECT = "EASY_CONNECT";
        public const string AI_SPEAKER_SETUP = "AI_SPEAKER_SETUP";
        public const string AI_SPEAKER_MENU_SETUP = "AI_SPEAKER_MENU_SETUP";
        public const string AI_SPEAKER_ERROR_SETUP = "AI_SPEAKER_ERROR_SETUP";
        public const string ENTERPRISE_ENROLLMENT_SETUP = "WIZARD_ENTERPRISE_ENROLLMENT";
        public const string VIDEO_TROUBLESHOOTING_SETUP = "VIDEO_TROUBLE_SHOOTING_SETUP";
        public const string AUDIO_TROUBLESHOOTING_SETUP = "AUDIO_TROUBLE_SHOOTING_SETUP";
        public const string VOICE_ONBOARDING_SETUP = "ONBOARDING_SETUP";
        public const string VOICE_ONBOARDING_VOICEID_SETUP = "ONBOARDING_VOICEID_SETUP";
        public const string OSU_TERMS_SETUP = "OSU_TERMS_SETUP";
        public const string PRIVACYCHOICE_TERM_SETUP = "PRIVACYCHOICE_TERM_SETUP";
        public const string PROVIDER_RECOMMEND_SETUP = "PROVIDER_RECOMMEND_SETUP";
        public const string ZERO_CONFIGURATION_SETUP = "ZERO_CONFIGURATION_SETUP";
        public const string SAMPLE_SETUP = "SAMPLE_SETUP";
        public const string ETC_SETUP = "ETC_SETUP";
        public const string SAMPLE_HYBRID1 = "SAMPLE_HYBRID1";
        public const string SAMPLE_HYBRID2 = "SAMPLE_HYBRID2";


        /// <summary>
        /// Default config paths. Each is passed through CheckValidAndChange when it is registered,
        /// so the path that is stored may carry an /opt prefix.
        /// </summary>
        public const string CONFIG_TV_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_TV.json";
        public const string CONFIG_TV_JSON_LITE_MVPD = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_TV_Lite_MVPD.json";
        public const string CONFIG_LFD_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_LFD.json";
        public const string CONFIG_HOTEL_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_HOTEL.json";
        public const string CONFIG_PENSEE_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_PENSEE.json";
        public const string CONFIG_B2B_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_B2B.json";
        public const string CONFIG_IWB_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-config_IWB.json";
        public const string CONFIG_BD_JSON = "/usr/apps/org.tizen.bdpwizard/config/bdpwizard-config.json";
        public const string BD_SMARTHUB_SETUP_JSON = "/usr/apps/org.tizen.bdpwizard/config/bdpwizard-smarthub-setting.json";
        public const string BD_DIRECTACCESS_SETUP_JSON = "/usr/apps/org.tizen.bdpwizard/config/bdpwizard-directaccess-setting.json";
        public const string SMARTHUB_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-smarthub-setting.json";
        public const string NETWORK_TERMS_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-network-terms-setting.json";
        public const string TV_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-TV-setting.json";
        public const string HOTPLUG_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-hotplug.json";
        public const string TERMS_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-terms-setting.json";
        public const string PROVIDER_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-provider-setting.json";
        public const string BD_TERMS_SETUP_JSON = "/org.tizen.bdpwizard/config/bdpwizard-terms-setting.json";
        public const string ARTPROMOTION_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-artpromotion-setting.json";
        public const string INITIAL_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-initial-setting.json";
        public const string FULL_SSO_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-full-sso-setting.json";
        public const string OSU_TERMS_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-osu-terms-setting.json";
        public const string PRIVACYCHOICE_TERM_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-privacychoice-term-setting.json";
        public const string PROVIDER_RECOMMEND_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-provider-recommend-setting.json";
        public const string ZERO_CONFIGURATION_SETUP_JSON = "/usr/ug/ug-ep-plugplay/config/wizard-zero-configuration.json";
        public const string VIDEO_TROUBLE_SHOOTING_SETUP_JSON = "/usr/apps/com.quavilor.tv.hdmi-troubleshooting/config/HDMITroubleshooting.json";
        public const string AUDIO_TROUBLE_SHOOTING_SETUP_JSON = "/usr/apps/com.quavilor.tv.hdmi-troubleshooting/config/HDMITroubleshooting_audio.json";
        public const string EASY_CONNECT_JSON = "/usr/apps/org.tizen.easysetup-UI/config/Easysetup_connect.json";
        public const string AI_SPEAKER_SETUP_JSON = "/usr/apps/com.quavilor.tv.aispeaker-oobe-app/config/aispeaker-oobe-app-config_TV.json";
        public const string ENTERPRISE_ENROLLMENT_SETUP_JSON = "/usr/apps/com.quavilor.ep-plateau-agent/config/wizard-enterprise-enrollment.json";
        public const string VOICE_ONBOARDING_SETUP_JSON = "/org.tizen.voice-onboarding/config/org.tizen.voice-onboarding.json";
        public const string SAMPLE_SETUP_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-sample_page.json";
        public const string SAMPLE_HYBRID1_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-sample_hybrid1.json";
        public const string SAMPLE_HYBRID2_JSON = "/usr/apps/com.quavilor.tv.wizard/shared/config/wizard-sample_hybrid2.json";


        /// <summary>
        /// Fills the type table before the URI table, and both must be complete before
        /// WizardTypeStr is set. The URI step calls WizardAppUtil and checks the file system, so
        /// first access to the singleton does file I/O.
        /// </summary>
        public WizardContext()
        {
            FSLogger.Info("init WizardContext");
            StoreSetupType();
            StoreSetupURI();
        }

        /// <summary>
        /// Uses Add, which throws on a duplicate key, so every constant added here needs a distinct
        /// value. ETC_SETUP is not added, which is why unknown names end up as SetupTypes.None.
        /// </summary>
        private void StoreSetupType()
        {
            SetupTypeList.Clear();
            SetupTypeList.Add(OOBE, SetupTypes.OOBE);
            SetupTypeList.Add(INITIAL_SETUP, SetupTypes.Initial);
            SetupTypeList.Add(MOBILE_INITIAL_SETUP, SetupTypes.MobileInitial);
            SetupTypeList.Add(SMARTHUB_SETUP, SetupTypes.SmartHub);
            SetupTypeList.Add(NETWORK_TERMS_SETUP, SetupTypes.NetworkTerms);
            SetupTypeList.Add(TV_SETUP, SetupTypes.TV);
            SetupTypeList.Add(HOTPLUG_SETUP, SetupTypes.Hotplug);
            SetupTypeList.Add(AUDIO_TROUBLESHOOTING_SETUP, SetupTypes.AudioTroubleShooting);
            SetupTypeList.Add(VIDEO_TROUBLESHOOTING_SETUP, SetupTypes.VideoTroubleShooting);
            SetupTypeList.Add(TERMS_SETUP, SetupTypes.Terms);
            SetupTypeList.Add(SSO_SETUP, SetupTypes.Sso);
            SetupTypeList.Add(SSO_ALONE_SETUP, SetupTypes.SsoAlone);
            SetupTypeList.Add(FULL_SSO_SETUP, SetupTypes.FullSso);
            SetupTypeList.Add(UNIVERSAL_REMOTE_SETUP, SetupTypes.UniversalRemote);
            SetupTypeList.Add(NETWORK_SETUP, SetupTypes.Network);
            SetupTypeList.Add(CHANNEL_SETUP, SetupTypes.Channel);
            SetupTypeList.Add(PROVIDER_SETUP, SetupTypes.Provider);
            SetupTypeList.Add(ARTPROMOTION_SETUP, SetupTypes.ArtPromotion);
            SetupTypeList.Add(MENU_LITE_MVPD, SetupTypes.LiteMvpd);
            SetupTypeList.Add(DIRECTACCESS_SETUP, SetupTypes.DirectAccess);
            SetupTypeList.Add(EASY_CONNECT, SetupTypes.EasyConnect);
            SetupTypeList.Add(AI_SPEAKER_SETUP, SetupTypes.AiSpeaker);
            SetupTypeList.Add(AI_SPEAKER_MENU_SETUP, SetupTypes.AiSpeakerMenu);
            SetupTypeList.Add(AI_SPEAKER_ERROR_SETUP, SetupTypes.AiSpeakerError);
            SetupTypeList.Add(ENTERPRISE_ENROLLMENT_SETUP, SetupTypes.EnterpriseEnrollment);
            SetupTypeList.Add(VOICE_ONBOARDING_SETUP, SetupTypes.VoiceOnboarding);
            SetupTypeList.Add(VOICE_ONBOARDING_VOICEID_SETUP, SetupTypes.VoiceOnboardingVoiceId);
            SetupTypeList.Add(OSU_TERMS_SETUP, SetupTypes.OsuTerms);
            SetupTypeList.Add(PRIVACYCHOICE_TERM_SETUP, SetupTypes.PrivacychoiceTerms);
            SetupTypeList.Add(PROVIDER_RECOMMEND_SETUP, SetupTypes.ProviderRecommend);
            SetupTypeList.Add(ZERO_CONFIGURATION_SETUP, SetupTypes.ZeroConfiguration);
            SetupTypeList.Add(SAMPLE_SETUP, SetupTypes.Sample);
            SetupTypeList.Add(SAMPLE_HYBRID1, SetupTypes.Sample_Hybrid1);
            SetupTypeList.Add(SAMPLE_HYBRID2, SetupTypes.Sample_Hybrid2);
        }

        /// <summary>
        /// Prefers an override under /opt: "/usr/apps/a/b.json" becomes "/opt/usr/apps/a/b.json"
        /// when that file exists, and otherwise the path comes back unchanged. The check runs only
        /// while the table is built, so a file added later is not seen by this instance.
        /// </summary>
        private string CheckValidAndChange(string uri)
        {
            string overridePath = "/opt" + uri;
            return File.Exists(overridePath) ? overridePath : uri;
        }

        /// <summary>
        /// Registers paths for 29 of the 34 type-table names. SSO_SETUP, SSO_ALONE_SETUP,
        /// UNIVERSAL_REMOTE_SETUP, NETWORK_SETUP and CHANNEL_SETUP have a type but no path. The
        /// three AI speaker names share one file, and so do the two voice onboarding names.
        /// </summary>
        private void StoreSetupURI()
        {
            SetupURIList.Clear();
            // The three OOBE-family paths come from GetOOBEURI, which asks WizardAppUtil, and only
            // then get the /opt check.
            SetupURIList.Add(OOBE, CheckValidAndChange(GetOOBEURI(OOBE)));
            SetupURIList.Add(INITIAL_SETUP, CheckValidAndChange(GetOOBEURI(INITIAL_SETUP)));
            SetupURIList.Add(MOBILE_INITIAL_SETUP, CheckValidAndChange(GetOOBEURI(MOBILE_INITIAL_SETUP)));
            SetupURIList.Add(SMARTHUB_SETUP, CheckValidAndChange(SMARTHUB_SETUP_JSON));
            SetupURIList.Add(NETWORK_TERMS_SETUP, CheckValidAndChange(NETWORK_TERMS_SETUP_JSON));
            SetupURIList.Add(TV_SETUP, CheckValidAndChange(TV_SETUP_JSON));
            SetupURIList.Add(HOTPLUG_SETUP, CheckValidAndChange(HOTPLUG_SETUP_JSON));
            SetupURIList.Add(AUDIO_TROUBLESHOOTING_SETUP, CheckValidAndChange(AUDIO_TROUBLE_SHOOTING_SETUP_JSON));
            SetupURIList.Add(VIDEO_TROUBLESHOOTING_SETUP, CheckValidAndChange(VIDEO_TROUBLE_SHOOTING_SETUP_JSON));
            SetupURIList.Add(TERMS_SETUP, CheckValidAndChange(TERMS_SETUP_JSON));
            SetupURIList.Add(PROVIDER_SETUP, CheckValidAndChange(PROVIDER_SETUP_JSON));
            SetupURIList.Add(ARTPROMOTION_SETUP, CheckValidAndChange(ARTPROMOTION_SETUP_JSON));
            SetupURIList.Add(MENU_LITE_MVPD, CheckValidAndChange(CONFIG_TV_JSON_LITE_MVPD));
            // DIRECTACCESS_SETUP takes its path from the BD config set rather than from the
            // wizard's own config folder.
            SetupURIList.Add(DIRECTACCESS_SETUP, CheckValidAndChange(BD_DIRECTACCESS_SETUP_JSON));
            SetupURIList.Add(EASY_CONNECT, CheckValidAndChange(EASY_CONNECT_JSON));
            SetupURIList.Add(AI_SPEAKER_SETUP, CheckValidAndChange(AI_SPEAKER_SETUP_JSON));
            SetupURIList.Add(AI_SPEAKER_MENU_SETUP, CheckValidAndChange(AI_SPEAKER_SETUP_JSON));
            SetupURIList.Add(AI_SPEAKER_ERROR_SETUP, CheckValidAndChange(AI_SPEAKER_SETUP_JSON));
            SetupURIList.Add(ENTERPRISE_ENROLLMENT_SETUP, CheckValidAndChange(ENTERPRISE_ENROLLMENT_SETUP_JSON));
            SetupURIList.Add(FULL_SSO_SETUP, CheckValidAndChange(FULL_SSO_SETUP_JSON));
            SetupURIList.Add(VOICE_ONBOARDING_SETUP, CheckValidAndChange(VOICE_ONBOARDING_SETUP_JSON));
            SetupURIList.Add(VOICE_ONBOARDING_VOICEID_SETUP, CheckValidAndChange(VOICE_ONBOARDING_SETUP_JSON));
            SetupURIList.Add(OSU_TERMS_SETUP, CheckValidAndChange(OSU_TERMS_SETUP_JSON));
            SetupURIList.Add(PRIVACYCHOICE_TERM_SETUP, CheckValidAndChange(PRIVACYCHOICE_TERM_SETUP_JSON));
            SetupURIList.Add(PROVIDER_RECOMMEND_SETUP, CheckValidAndChange(PROVIDER_RECOMMEND_SETUP_JSON));
            SetupURIList.Add(ZERO_CONFIGURATION_SETUP, CheckValidAndChange(ZERO_CONFIGURATION_SETUP_JSON));
            SetupURIList.Add(SAMPLE_SETUP, CheckValidAndChange(SAMPLE_SETUP_JSON));
            SetupURIList.Add(SAMPLE_HYBRID1, CheckValidAndChange(SAMPLE_HYBRID1_JSON));
            SetupURIList.Add(SAMPLE_HYBRID2, CheckValidAndChange(SAMPLE_HYBRID2_JSON));
        }

        /// <summary>
        /// OOBE always gets WizardAppUtil.GetOOBEPath(). INITIAL_SETUP and MOBILE_INITIAL_SETUP get
        /// INITIAL_SETUP_JSON only when HasMultiOOBEPath() is true, and otherwise share the OOBE
        /// path. Example: when multiple paths are reported, INITIAL_SETUP resolves to
        /// INITIAL_SETUP_JSON while OOBE still uses GetOOBEPath().
        /// </summary>
        private string GetOOBEURI(string type)
        {
            FSLogger.Info("type :" + type);
            bool isInitialType = type == INITIAL_SETUP || type == MOBILE_INITIAL_SETUP;
            if (WizardAppUtil.HasMultiOOBEPath() && isInitialType)
            {
                return INITIAL_SETUP_JSON;
            }
            return WizardAppUtil.GetOOBEPath();
        }

        public Statuses WizardStatus { get; set; }
        public string CurrentPageName { get; set; }
        /// <summary>
        /// Step numbers here start at 1, while PageData.step_number defaults to 0.
        /// </summary>
        public int CurrentStepNum { get; set; } = 1;
        public int TotalStepCount { get; set; }
        public string BeforePageName { get; set; }
        public int BeforeStepNum { get; set; } = 1;
        /// <summary>
        /// Both move flags start true, so moving between pages is allowed until some code clears
        /// them.
        /// </summary>
        public bool EnableToMove { get; set; } = true;
        public bool EnableToMoveForDifferStylePage { get; set; } = true;
        public int CurrentPageIndex
        { get; set; }
        public bool StepVisible { get; set; }
        public bool ArrowVisible { get; set; }

        public bool OOBERestarted { get; set; }
        public string FirstPageName { get; set; }
        public string LastPageName { get; set; }
        public string StartPageName { get; set; }

        public string BGMPath { get; set; }

        /// <summary>
        /// These start as empty lists, so readers can iterate before any page data is set. The
        /// public setters can still replace them, with null as well.
        /// </summary>
        public List<string> FirstPageNameInStep { get; set; } = new List<string>();
        public List<string> LastPageNameInStep { get; set; } = new List<string>();

        public bool LaunchedBySetup { get; set; }
        public string StartPageParam { get; set; }
        public string Launcher { get; set; }
        public string ActualLauncher { get; set; }

        /// <summary>
        /// Filled by the constructor. Only this class can replace these dictionaries, but any
        /// caller can change their contents.
        /// </summary>
        public Dictionary<string, SetupTypes> SetupTypeList { get; private set; } = new Dictionary<string, SetupTypes>();
        public Dictionary<string, string> SetupURIList { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// Set by WizardTypeStr from SetupURIList and read by WizardDataParser. A direct assignment
        /// changes the path without touching WizardType or WizardTypeStr.
        /// </summary>
        public string JsonUri { get; set; }
        public string WinPriority { get; set; }
        /// <summary>
        /// Assigned only by the WizardTypeStr setter, and None for names outside SetupTypeList.
        /// </summary>
        public SetupTypes WizardType { get; private set; }

        public FluxView BaseLayout { get; set; } = null;

        /// <summary>
        /// Defaults to "dotnet", whereas LibData and PageData give their style fields "native" by
        /// default.
        /// </summary>
        public string CurrentPageStyle { get; set; } = "dotnet";
        public string BeforePageStyle { get; set; } = "dotnet";

        /// <summary>
        /// Only this class or a subclass can replace the list, but callers can still change its
        /// contents.
        /// </summary>
        public List<string> AllPageListFromJson { get; protected set; } = new List<string>();

        public string BGName { get; set; } = null;
        public PageMovingDirections LastDirection { get; set; } = PageMovingDirections.Next;

        public bool NativeSupported { get; set; } = false;

        /// <summary>
        /// Starts at Default, so the first assignment never releases the home key.
        /// </summary>
        private PauseTerminationTypes pauseExitStatus = PauseTerminationTypes.Default;

        public PauseTerminationTypes PauseExitStatus
        {
            get
            {
                return pauseExitStatus;
            }
            // The old value is checked before it is overwritten: the home-key grab is released
            // when leaving NotTerminated and taken when entering it. Setting NotTerminated twice
            // in a row gives grab, release, grab, so two grabs are never issued back to back.
            // Going from NotTerminated to Default only releases.
            set
            {
                FSLogger.Info($"pause exit type :{value}");
                if (pauseExitStatus == PauseTerminationTypes.NotTerminated)
                {
                    WizardKeyUtil.UngrabHomeKey();
                }

                pauseExitStatus = value;
                if (pauseExitStatus == PauseTerminationTypes.NotTerminated)
                {
                    WizardKeyUtil.GrabHomeKey();
                }
            }
        }

        private Dictionary<string, string> memoryRegistered = new Dictionary<string, string>();

        public Dictionary<string, string> MemoryRegistered
        {
            // Returns the live dictionary, so changes made through it are seen by every reader.
            get
            {
                return memoryRegistered;
            }
            // Merges instead of replacing. With {a:"1", c:"4"} stored, assigning {a:"2", b:"3"}
            // leaves {a:"2", b:"3", c:"4"}. Assigning null throws on value.Keys, and every key and
            // value is logged.
            set
            {
                foreach (var key in value.Keys)
                {
                    FSLogger.Info("key :" + key + ", value:" + value[key]);
                    memoryRegistered[key] = value[key];
                }
            }
        }

        public const string PARAM_URI = "uri";
        public const string PARAM_LAUNCHER = "launcher";
        public const string PARAM_USERDATA = "userdata";
        public const string PARAM_STARTPAGE = "start_page";
        public const string PARAM_TYPE = "type";
        public const string PARAM_MODE = "mode";
        public const string PARAM_WIN_LEVEL = "win_level";
        public const string TYPE_LEVEL_TOP = "top";

    }
}
