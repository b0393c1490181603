/*
 * Turns source names and component kinds into localized, path-resolved UI descriptions for the
 * home source list, mostly returned as JSON strings. resourceTable maps a (component kind, source
 * name) pair to a title string ID plus up to four raw icon names. The public builders look up an
 * entry, pass the title through ResourceHelper.Text and the icons through ResourcePath, let
 * non-null values from SourceCommonData override the table, and serialize a UIJsonData or a
 * dictionary. Several table values depend on device configuration that is evaluated once while the
 * static tables are initialized, so they stay fixed for the life of the process. Most builders
 * catch lookup failures, log them and still return the partly filled JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static partial class ResourceSource
    {
        /// <summary>
        /// Keys for GetText, which maps each member to exactly one localized string ID; the members
        /// spelled like string IDs resolve to that same ID.
        /// </summary>
        public enum TextType
        {
            Information,
            Ok,
            UpdateingTryAgain,
            Cancel,
            InformationAENNAE,
            TVplusDisabledStatus,
            TV_SID_MVIEW_MIX_CANOV_CURRENT_FUNCTION_UNAVAIL_APP_INSTEAD,
            TV_SID_CHI_HOME_MIX_CCJJUL_CURRENT_FUNCTION_UNAVAIL_INSTEAD,
            TV_SID_MULTIVIEW_CAOCT_LAUNCH,
            TV_SID_MULTI_VIEW_NAME_KR_REMOTE,
            TV_SID_ACC_MIX_CAOCT_FUNCTION_NOT_AVAIL_USING_KR_MULTIVIEW,
            TV_SID_SETTINGS_CCJUL_MAGNIFICATION
        };

        /// <summary>
        /// Context-menu entries whose string IDs live in menuItemList. MenuTitle indexes that
        /// dictionary directly, so a new member needs a matching entry there or MenuTitle throws
        /// KeyNotFoundException.
        /// </summary>
        public enum MenuItem
        {
            AddToHome,
            AnynetPlus,
            Edit,
            UniversalRemote,
            ViewInformation,
            SetUpTV,
            SetUpUsbInputPort,
        };

        /// <summary>
        /// Kinds of UI component. Each value is a key into componentTypeList, which supplies the
        /// widget name written to the JSON "type" field, and together with a source name it forms
        /// the key into resourceTable. Several kinds share one widget name: SourcePreviewLayer,
        /// SourceLauncherPreviewLayer and FeaturedPreviewLayer all serialize as "Layer", and
        /// SourceLauncher and SourceLauncherText both serialize as "IconTitleLauncher".
        /// </summary>
        public enum ComponentType
        {
            System,
            SourcePreviewLayer,
            SourcePreview,
            SourceLauncher,
            SourceLauncherMovable,
            SourceLauncherText,
            SourceLauncherIcon,
            SourceLauncherPreviewLayer,
            SourceLauncherPreview,
            BrandLogo,
            FeaturedPreviewLayer,
            SourcePreviewWithAnimation,
        };

        /// <summary>
        /// Constants for the shared-service icon lookup in CheckServiceCommonResourcePath.
        /// SERVICETAG_TVPLUS serves both as the service tag passed to CommonServiceResourcePath and
        /// as the substring matched against source names, so "TVPlus" and "TVPlusOnly" both match
        /// it.
        /// </summary>
        public static class CommonResourceService
        {
            public const string SERVICETAG_TVPLUS = "TVPlus";
            public const string TVPLUS_SOURCE_ICON = "/icons/Source/source_icon_device_quavilortvplus.png";
        }

        /// <summary>
        /// Device kinds offered in the edit popup. The member names, produced by ToString, are the
        /// keys of editMenuResource and editMenuResourceTable, so renaming a member changes the
        /// keys on both sides together. None has no entry in either table; GetEditMenuResource
        /// handles it through the launcher entries instead.
        /// </summary>
        public enum EditMenuItem
        {
            None = -1,
            CABLE_BOX = 0,
            GAME_CONSOLE,
            PC,
            DISC_PLAYER,
            HOME_THEATER,
        }

        /// <summary>
        /// Labels of the USB detail popup, mapped to string IDs by usbDetailInfoResourceTable and
        /// read by UsbDetailInfoResource.
        /// </summary>
        public enum DetailInfoItem
        {
            Title,
            DeviceType,
            Name,
            PictureMode,
            Space,
            OK,
        }

        /// <summary>
        /// Activity modes whose names, produced by ToString, key activityModeResourceTable; STB is
        /// pinned to 0 and the rest follow in declaration order.
        /// </summary>
        public enum MbrActivityMode
        {
            STB=0,
            BD,
            HTSOut,
            HTSIn,
            STBHTS,
            BDHTS,
            OTT,
            OTTHTS,
            GAME,
            GAMEHTS
        }

        /// <summary>
        /// Relative folders prepended to raw icon names in the tables; only names under
        /// PRINCIPLE_PATH are treated differently by ResourcePath.
        /// </summary>
        static readonly string HOME_PATH = "HOME/";
        static readonly string EDEN_HOME_PATH = "EDEN_HOME/";
        /// <summary>
        /// Prefix with a special meaning to ResourcePath: a name starting with it is resolved
        /// through the common resource store by its bare icon name, while every other name is
        /// resolved inside this package's own resources.
        /// </summary>
        static readonly string PRINCIPLE_PATH = "PRINCIPLE/FLUX/";
        static readonly string SOURCE_PATH = "SOURCE/";
        static readonly string SOURCE_BD_PATH = "SOURCE/bd/";
        static readonly string SOURCE_MLED_PATH = "MLED/Source/";
        /// <summary>
        /// Cache behind BASE_PATH; null until the first read fills it.
        /// </summary>
        static string basePath = null;
        static string BASE_PATH
        {
            get
            {
                // The null check makes the package path lookup run only until one read has stored
                // a value; later reads return the cached string.
                if (basePath == null)
                {
                    // Built from the installed package path with "/shared/res/" appended, then
                    // logged once together with the package ID.
                    basePath = PackageManagerAgent.GetInstance().Path(ResourceHelper.PACKAGE_ID) + "/shared/res/";
                    FSLogger.DebugC("[" + ResourceHelper.PACKAGE_ID + "] Resource Base Path : [" + basePath + "]");
                }
                return basePath;
            }
        }
        /// <summary>
        /// Evaluated as part of type initialization, so the first use of ResourceSource already
        /// triggers the package path lookup and its log line.
        /// </summary>
        static readonly string SHARED_BASE_PATH = BASE_PATH;

        /// <summary>
        /// One string ID per MenuItem member; MenuTitle passes the chosen ID through
        /// ResourceHelper.Text.
        /// </summary>
        static readonly Dictionary<MenuItem, string> menuItemList = new Dictionary<MenuItem, string>()
        {
            { MenuItem.AddToHome, "TV_SID_ADD_TO_HOME" },
            { MenuItem.AnynetPlus, "SID_ANYNETPLUS_HDMI_CEC" },
            { MenuItem.Edit, "COM_SID_EDIT" },
            { MenuItem.UniversalRemote, "TV_SID_UNIVERSAL_REMOTE" },
            { MenuItem.ViewInformation, "SID_INFORMATION" },
            { MenuItem.SetUpTV, "TV_SID_SET_UP_TV" },
            { MenuItem.SetUpUsbInputPort, "COM_SID_SMNT_CCDEC_USB_INPUT_PORT_SETUP"},
        };

        /// <summary>
        /// Widget type names written into the JSON "type" field. Both UIJsonData constructors index
        /// this table, and every ComponentType member has an entry, so construction cannot fail for
        /// a declared kind; a newly added kind needs an entry here as well.
        /// </summary>
        static readonly Dictionary<ComponentType, String> componentTypeList = new Dictionary<ComponentType, string>()
        {
            { ComponentType.System,                      "SystemTileView"},
            { ComponentType.SourcePreviewLayer,          "Layer"},
            { ComponentType.SourcePreview,               "SourcePreview"},
            { ComponentType.SourcePreviewWithAnimation,  "RoundRectIconView"},
            { ComponentType.SourceLauncher,              "IconTitleLauncher"},
            { ComponentType.SourceLauncherMovable,       "SourceLauncherMovable"},
            { ComponentType.SourceLauncherText,          "IconTitleLauncher"},
            { ComponentType.SourceLauncherIcon,          "SourceLauncherIcon"},
            { ComponentType.SourceLauncherPreviewLayer,  "Layer"},
            { ComponentType.SourceLauncherPreview,       "SourceLauncherPreview"},
            { ComponentType.BrandLogo,                   "Content"},
            { ComponentType.FeaturedPreviewLayer,        "Layer" },
        };

        /// <summary>
        /// Fallback icon set for launchers, with only the focused icon set. SourceLauncher uses
        /// Item1 when a launcher entry has no focused icon, and GetEditMenuResource uses Item1 and
        /// Item2 for EditMenuItem.None, where Item2 resolves to null.
        /// </summary>
        static readonly Tuple<string, string, string, string> commonSourceLauncherIcons = new Tuple<string, string, string, string>
        (
            PRINCIPLE_PATH + "i_icon_device_m_hdmi.svg",               //focused_icon
            null,                                                      //unfocused_icon
            null,                                                      //focused_bg_icon
            null                                                       //unfocused_bg_icon
        );

        /// <summary>
        /// Main lookup table. The key is the component kind plus a source name, null for the system
        /// and layer entries; Tuple compares by value, so a freshly built key finds the stored
        /// entry. The value holds a title string ID and four raw icon names in the order focused,
        /// unfocused, focused background, unfocused background; builders resolve them through
        /// ResourcePath, where a null name stays null. Conditional values are computed once here.
        /// Example: with IsOneHdmiPort true and HDMI2 not replaced by micro HDMI, both HDMI2
        /// entries hold "COM_SID_HDMI" and PRINCIPLE/FLUX/i_icon_device_m_hdmi.svg instead of the
        /// numbered title and icon.
        /// </summary>
        static readonly Dictionary<Tuple<ComponentType, string>, Tuple<string, string, string, string, string>> resourceTable = new Dictionary<Tuple <ComponentType, string>, Tuple<string, string, string, string, string>>()
        {
            // component type                     ,source name, title, focus_icon, unfocus_icon, focus_bg_icon, unfocus_bg_icon
            {new Tuple<ComponentType, string>( ComponentType.System, null),
                 new Tuple<string, string, string, string, string>(
                    FSSystemProperty.IsSignage ? "COM_TV_SID_EDEN_SOURCES_KR_SHORCUT" : "TV_SID_HOME_CBSEP_CONNECTED_DEVICES",                       //title
                    FSSystemProperty.IsSignage ? HOME_PATH + "ic_tab_source_sel.svg" : HOME_PATH + "home_i_icon_system_connected.svg",               //focused_icon
                    FSSystemProperty.IsSignage ? HOME_PATH + "ic_tab_source.svg" : null,               //unfocused_icon
                    null,                                                      //focused_bg_icon
                    null                                                       //unfocused_bg_icon
            )},
            
            {new Tuple<ComponentType, string>( ComponentType.SourcePreviewLayer, null),
                 new Tuple<string, string, string, string, string>(
                    "TV_SID_EDEN_SOURCES",                                     //title
                    null,                                                      //focused_icon
                    null,                                                      //unfocused_icon
                    null,                                                      //focused_bg_icon
                    null                                                       //unfocused_bg_icon
            )},

            {new Tuple<ComponentType, string>( ComponentType.FeaturedPreviewLayer, null),
                 new Tuple<string, string, string, string, string>(
                    "COM_FEATURED_KR_RECO",                                     //title
                    null,                                                      //focused_icon
                    null,                                                      //unfocused_icon
                    null,                                                      //focused_bg_icon
                    null                                                       //unfocused_bg_icon
            )},

            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "TV"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_TV",                                               //title
                    PRINCIPLE_PATH + "i_icon_device_m_tv.svg",               //focused_icon
                    PRINCIPLE_PATH + "i_icon_device_m_tv.svg",               //unfocused_icon
                    null,                                                      //focused_bg_icon
                    null                                                       //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "TVPlus"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_TV",                                               //title
                    SOURCE_PATH + "source_icon_device_quavilortvplus.svg",       //focused_icon
                    SOURCE_PATH + "source_icon_device_quavilortvplus.svg",       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "TVPlusOnly"),
                 new Tuple<string, string, string, string, string>(
                    "TV_SID_QUAVILOR_TV_PLUS",                                   //title
                    SOURCE_PATH + "source_icon_device_quavilortvplus.svg",       //focused_icon
                    SOURCE_PATH + "source_icon_device_quavilortvplus.svg",       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "AV1"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_AV",                                            //title
                    PRINCIPLE_PATH + "i_icon_device_m_av.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "AV2"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_AV",                                            //title
                    PRINCIPLE_PATH + "i_icon_device_m_av.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "AV3"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_AV",                                            //title
                    PRINCIPLE_PATH + "i_icon_device_m_av.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "COMP1"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_COMPONENT",                                     //title
                    PRINCIPLE_PATH + "i_icon_device_m_component.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "COMP2"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_COMPONENT",                                     //title
                    PRINCIPLE_PATH + "i_icon_device_m_component.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "COMP3"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_COMPONENT",                                     //title
                    PRINCIPLE_PATH + "i_icon_device_m_component.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI1"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI1",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI1) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi1.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI2"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI2",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI2) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi2.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI3"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI3",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI3) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi3.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI4"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI4",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI4) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi4.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI5"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI5",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI5) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi5.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI6"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI6",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI6) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi6.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI7"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI7",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI7) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi7.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDMI8"),
                new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI8",  //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI8) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi8.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "USB"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_USB",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_usb.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "PTP"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_PTP",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_camera.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "DLNA"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_NETWORK",                                       //title
                    PRINCIPLE_PATH + "i_icon_convergence_l_accessory.svg",    //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "RVU"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_RVU",                                           //title
                    null,                                                       //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "WIDI"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_SCREEN_MIRRORING",                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_screenmirroring.svg",   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreviewWithAnimation, "CONNECTION_GUIDE"),
                 new Tuple<string, string, string, string, string>(
                    "COM_CONNECTION_GUIDE_ABBR_EDEN",                           //title
                    SOURCE_PATH + "source_icon_home_connectionguide.json",  //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreviewWithAnimation, "UNIVERSAL_REMOTE"),
                 new Tuple<string, string, string, string, string>(
                    "COM_UNIVERSAL_REMOTE_SETUP",                         //title
                    SOURCE_PATH + "source_icon_home_universalremote.json",  //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "HDBT"),
                 new Tuple<string, string, string, string, string>(
                    "COM_LFD_SID_NON_HDBT",                                    //title
                    PRINCIPLE_PATH + "i_icon_device_m_hdbt.svg",              //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "USBCAM"),
                 new Tuple<string, string, string, string, string>(
                    "TV_SID_CE_CCOCT_CAMERA_EXPERIENCE",                        //title
                    PRINCIPLE_PATH + "i_icon_device_m_Logicam.svg",           //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "DISPLAYPORT"),
                 new Tuple<string, string, string, string, string>(
                    "COM_IDS_TXT_DISPLAY_PORT_ABBR_EN",                         //title
                    PRINCIPLE_PATH + "i_icon_device_m_dpport.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "USB_C"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SMNT_CASEP_USB_C",                                 //title
                    PRINCIPLE_PATH + "i_icon_device_m_usbc.svg",              //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "SDI1"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "SDI2"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "SDI3"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "SDI4"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "DVI1"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_DVI",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_dvi.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "DVI2"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_DVI",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_dvi.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "DVI3"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_DVI",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_dvi.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourcePreview, "OPS"),
                 new Tuple<string, string, string, string, string>(
                    "COM_TV_OPS",                                               //title
                    PRINCIPLE_PATH + "i_icon_device_m_ops.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "TV"),
                 new Tuple<string, string, string, string, string>(
                    null,                                                       //title
                    null,                                                       //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "TVPlus"),
                 new Tuple<string, string, string, string, string>(
                    null,                                                       //title
                    null,                                                       //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "TVPlusOnly"),
                 new Tuple<string, string, string, string, string>(
                    null,                                                       //title
                    null,                                                       //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "AV1"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_AV",                                            //title
                    PRINCIPLE_PATH + "i_icon_device_m_av.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "AV2"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_AV",                                            //title
                    PRINCIPLE_PATH + "i_icon_device_m_av.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "AV3"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_AV",                                            //title
                    PRINCIPLE_PATH + "i_icon_device_m_av.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "COMP1"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_COMPONENT",                                     //title
                    PRINCIPLE_PATH + "i_icon_device_m_component.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "COMP2"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_COMPONENT",                                     //title
                    PRINCIPLE_PATH + "i_icon_device_m_component.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "COMP3"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_COMPONENT",                                     //title
                    PRINCIPLE_PATH + "i_icon_device_m_component.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI1"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI1",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI1) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi1.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI2"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI2",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI2) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi2.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI3"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI3",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI3) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi3.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI4"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI4",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI4) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi4.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI5"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI5",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI5) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi5.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI6"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI6",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI6) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi6.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI7"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI7",   //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI7) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi7.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDMI8"),
                 new Tuple<string, string, string, string, string>(
                    IsOneHdmiPort ? "COM_SID_HDMI" : "COM_SID_HDMI8",  //title
                    PRINCIPLE_PATH + (SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI8) ? "i_icon_device_m_microhdmi.svg" : (IsOneHdmiPort ? "i_icon_device_m_hdmi.svg" : "i_icon_device_m_hdmi8.svg")),   //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            ) },
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "USB"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_USB",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_usb.svg",               //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "PTP"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_PTP",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_camera.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "DLNA"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_NETWORK",                                       //title
                    PRINCIPLE_PATH + "i_icon_convergence_l_accessory.svg",    //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "RVU"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_RVU",                                           //title
                    null,                                                       //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "WIDI"),
                 new Tuple<string, string, string, string, string>(
                    "UID_SOURCE_SCREEN_MIRRORING",                              //title
                    null,                                                       //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "HDBT"),
                 new Tuple<string, string, string, string, string>(
                    "COM_LFD_SID_NON_HDBT",                                    //title
                    PRINCIPLE_PATH + "i_icon_device_m_hdbt.svg",              //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "USBCAM"),
                 new Tuple<string, string, string, string, string>(
                    "TV_SID_CE_CCOCT_CAMERA_EXPERIENCE",                        //title
                    PRINCIPLE_PATH + "i_icon_device_m_Logicam.svg",           //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "DISPLAYPORT"),
                 new Tuple<string, string, string, string, string>(
                    "COM_IDS_TXT_DISPLAY_PORT_ABBR_EN",                         //title
                    PRINCIPLE_PATH + "i_icon_device_m_dpport.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "USB_C"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SMNT_CASEP_USB_C",                                 //title
                    PRINCIPLE_PATH + "i_icon_device_m_usbc.svg",              //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "SDI1"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "SDI2"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "SDI3"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "SDI4"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_SIGNAGE_HOME_SDI",                                           //title
                    PRINCIPLE_PATH + "i_icon_device_m_sdi.svg",             //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "DVI1"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_DVI",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_dvi.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "DVI2"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_DVI",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_dvi.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "DVI3"),
                 new Tuple<string, string, string, string, string>(
                    "COM_SID_DVI",                                              //title
                    PRINCIPLE_PATH + "i_icon_device_m_dvi.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )},
            {new Tuple<ComponentType, string>( ComponentType.SourceLauncher, "OPS"),
                 new Tuple<string, string, string, string, string>(
                    "COM_TV_OPS",                                               //title
                    PRINCIPLE_PATH + "i_icon_device_m_ops.svg",            //focused_icon
                    null,                                                       //unfocused_icon
                    null,                                                       //focused_bg_icon
                    null                                                        //unfocused_bg_icon
            )}
        };

        /// <summary>
        /// Localizes the string ID for one menu entry. A value cast to MenuItem from an undeclared
        /// number has no entry and throws KeyNotFoundException, which is not caught here.
        /// </summary>
        public static string MenuTitle(MenuItem type)
        {
            return ResourceHelper.Text(menuItemList[type]);
        }

        /// <summary>
        /// Builds the JSON for the system tile from the (System, null) entry as a plain dictionary.
        /// Unlike the other builders it returns null, not partial JSON, when a lookup or
        /// serialization throws.
        /// </summary>
        public static string SystemLayer(int highContrast)
        {
            try
            {
                // A null source name is a valid key component; it matches the (System, null)
                // entry.
                Tuple<ComponentType, string> key   = new Tuple<ComponentType, string>(ComponentType.System, null);

                Dictionary<string, object> result  = new Dictionary<string, object>();
                // The type name comes from componentTypeList, the same source UIJsonData uses,
                // although this builder serializes a dictionary instead.
                result.Add("type",                componentTypeList[ComponentType.System]);
                result.Add("title",               ResourceHelper.Text(resourceTable[key].Item1));
                // On signage the focused icon is HOME/ic_tab_source_sel.svg, otherwise
                // HOME/home_i_icon_system_connected.svg; neither starts with PRINCIPLE_PATH, so
                // both resolve through the package resources.
                result.Add("focused_icon",        ResourcePath(resourceTable[key].Item2));

                // Only the signage variant of the entry carries an unfocused icon, so the key is
                // added to the JSON only there; on other devices the field is left out entirely
                // instead of being sent as null.
                string performanceInfo = resourceTable[key].Item3;
                if (string.IsNullOrEmpty(performanceInfo) == false)
                {
                    result.Add("unfocused_icon",  ResourcePath(performanceInfo));
                }

                // Extension
                Dictionary<string, object> extension = new Dictionary<string, object>();
                // Fixed layout hints for the system list layer, nested under "extension" in the
                // output.
                extension.Add("layer_type",        "systemlist");
                extension.Add("layer_style",       "systemlist01");
                extension.Add("composition_item",  true);
                result.Add("extension", extension);

                return JsonMap.Serialize(result);
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        /// <summary>
        /// Builds the header JSON for the sources preview layer. The extension object is created
        /// with its defaults, and item_separator ends up false whichever title branch runs.
        /// </summary>
        public static string SourcePreviewLayer()
        {
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.SourcePreviewLayer, withExtension: true);
            try
            {
                // The double negation reduces to IsTheWall or IsMLED or IsSmartMonitor or
                // IsProjector. Any of those uses the fixed shortcut title; only other devices read
                // the title from the (SourcePreviewLayer, null) entry.
                if (!(!FSSystemProperty.IsTheWall && !FSSystemProperty.IsMLED && !FSSystemProperty.IsSmartMonitor) || FSSystemProperty.IsProjector)
                {
                    uiJsonObj.title = ResourceHelper.Text("TV_SID_EDEN_SOURCES_KR_SHORCUT");
                }
                else
                {
                    Tuple<ComponentType, string> key = new Tuple<ComponentType, string>(ComponentType.SourcePreviewLayer, null);
                    uiJsonObj.title = ResourceHelper.Text(resourceTable[key].Item1);
                }
                // Set after the title; if the title lookup throws, item_separator keeps its
                // default, which is false as well.
                uiJsonObj.item_separator = false;
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.Exception(e);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Same shape as SourcePreviewLayer, with the title always taken from the
        /// (FeaturedPreviewLayer, null) entry and no device-specific branch.
        /// </summary>
        public static string FeaturedPreviewLayer()
        {
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.FeaturedPreviewLayer, withExtension: true);
            try
            {
                Tuple<ComponentType, string> key = new Tuple<ComponentType, string>(ComponentType.FeaturedPreviewLayer, null);
                uiJsonObj.title = ResourceHelper.Text(resourceTable[key].Item1);
                uiJsonObj.item_separator = false;
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.Exception(e);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Input for the source builders, filled by the caller. Non-null title and icon fields
        /// override the table values; source selects the table entry and must be non-null for
        /// SourcePreview and SourceLauncherMovable, whose shared helper calls Contains on it. Flags
        /// such as current_source, connection_state and from_hotplug steer what goes into the
        /// extension object.
        /// </summary>
        public class SourceCommonData
        {
            public SourceCommonData() { }
            public string source { get; set; } = null;
            public string title { get; set; } = null;
            public string subtitle { get; set; } = null;
            public string focused_icon { get; set; } = null;
            public string unfocused_icon { get; set; } = null;
            public string focused_bg_icon { get; set; } = null;
            public string unfocused_bg_icon { get; set; } = null;
            /// <summary>
            /// Drives both the ordering fields and the extension's current_source in SourcePreview.
            /// </summary>
            public bool current_source { get; set; } = false;
            /// <summary>
            /// Stored as an int so it can be copied straight into the int power_state of the
            /// extension; defaults to SourcePowerState.Off.
            /// </summary>
            public int power_state { get; set; } = (int)SourcePowerState.Off;
            /// <summary>
            /// When true, SourceLauncherMovable creates an extension and adds the move hint text.
            /// </summary>
            public bool from_hotplug { get; set; } = false;
            public bool icon_downscale { get; set; } = false;
            public bool icon_fit { get; set; } = false;
            public bool bottom_badge_icon { get; set; } = false;
            /// <summary>
            /// Consulted only when FSSystemProperty.IsUnpluggedSourceDisplayed is true; otherwise
            /// disconnection is not shown.
            /// </summary>
            public bool connection_state { get; set; } = false;
            public string bg_colorchip { get; set; } = null;
            public bool isTVKeyOperatorEnable { get; set; } = false;
            public bool is_multi_view { get; set; } = false;
            public string mount_path { get; set; } = null;
        }

        /// <summary>
        /// Extra per-item settings carried under "extension" by UIJsonData. Its initializers run on
        /// each construction, so every new instance resolves check_icon and power_off_icon through
        /// ResourcePath; builders set the icons they do not want shown back to null.
        /// </summary>
        private class SourceCommonExtension
        {
            public SourceCommonExtension() { }
            public bool icon_downscale { get; set; } = false;
            public bool current_source { get; set; } = false;
            public int power_state { get; set; } = (int)SourcePowerState.Off;
            /// <summary>
            /// Resolved through the common store because the name starts with PRINCIPLE_PATH.
            /// </summary>
            public string check_icon { get; set; } = ResourcePath(PRINCIPLE_PATH + "i_icon_info_check.svg");
            /// <summary>
            /// Resolved through the package resources; SourcePreview and SourceLauncher clear it
            /// for dimmed tiles.
            /// </summary>
            public string power_off_icon { get; set; } = ResourcePath(SOURCE_PATH + "icon_power_off.svg");
            public string bottom_badge_icon { get; set; } = null;
            public string text { get; set; } = null;
            public bool dim { get; set; } = false;
            public bool icon_fit { get; set; } = false;
            public string dummy_background_colorpreset { get; set; } = "CP_Plane200";
            public int item_height { get; set; } = 28;
            public int item_width { get; set; } = 28;
            public string bg_colorchip { get; set; } = null;
        }

        /// <summary>
        /// Extension variant for animated tiles: the same fields as SourceCommonExtension plus
        /// animation frame settings. SourcePreviewWithAnimation sets only top-level fields, so
        /// these defaults, including the frame range from index 1 to index 60, are sent unchanged.
        /// </summary>
        private class SourceAnimationExtension
        {
            public SourceAnimationExtension() { }
            public bool animation_support { get; set; } = true;
            public int focused_icon_animation_count { get; set; } = 60;
            public int focused_icon_animation_start_index { get; set; } = 1;
            public int focused_icon_animation_end_index { get; set; } = 60;
            public int unfocused_icon_index { get; set; } = 0;
            public bool icon_downscale { get; set; } = false;
            public bool current_source { get; set; } = false;
            public int power_state { get; set; } = (int)SourcePowerState.Off;
            public string check_icon { get; set; } = ResourcePath(PRINCIPLE_PATH + "i_icon_info_check.svg");
            public string power_off_icon { get; set; } = ResourcePath(SOURCE_PATH + "icon_power_off.svg");
            public string bottom_badge_icon { get; set; } = null;
            public string text { get; set; } = null;
            public bool dim { get; set; } = false;
            public bool icon_fit { get; set; } = false;
            public string dummy_background_colorpreset { get; set; } = "CP_Plane200";
            public int item_height { get; set; } = 28;
            public int item_width { get; set; } = 28;
            public string bg_colorchip { get; set; } = null;
        }

        /// <summary>
        /// Tile description shared by most builders. The constructor fixes type from
        /// componentTypeList and only creates extension when asked, so a builder constructed
        /// without one must not touch extension until it assigns a new object.
        /// </summary>
        private class UIJsonData
        {
            public string title { get; set; } = null;
            public string subtitle { get; set; } = null;
            public string focused_icon { get; set; } = null;
            public string unfocused_icon { get; set; } = null;
            public string focused_bg_icon { get; set; } = null;
            public string unfocused_bg_icon { get; set; } = null;
            public string type { get; set; } = null;
            public bool item_separator { get; set; } = false;
            public bool default_focus { get; set; } = false;
            public int priority { get; set; } = 0;
            public int select_loading_time { get; set; } = 0;

            /// <summary>
            /// Null unless withExtension was true or a builder assigned one later, as
            /// SourceLauncher does for disconnected sources.
            /// </summary>
            public SourceCommonExtension extension { get; set; } = null;

            /// <summary>
            /// componentType decides the initial type name; SourceLauncher overwrites type
            /// afterwards depending on which fields were filled.
            /// </summary>
            public UIJsonData(ComponentType componentType, bool withExtension = false)
            {
                type = componentTypeList[componentType];
                if (withExtension)
                {
                    extension = new SourceCommonExtension();
                }
            }

            public string ToJson()
            {
                return JsonMap.Serialize(this);
            }
        }

        /// <summary>
        /// Mirror of UIJsonData whose extension property is typed SourceAnimationExtension; only
        /// SourcePreviewWithAnimation builds it.
        /// </summary>
        private class UIJsonDataWithAnimation
        {
            public string title { get; set; } = null;
            public string subtitle { get; set; } = null;
            public string focused_icon { get; set; } = null;
            public string unfocused_icon { get; set; } = null;
            public string focused_bg_icon { get; set; } = null;
            public string unfocused_bg_icon { get; set; } = null;
            public string type { get; set; } = null;
            public bool item_separator { get; set; } = false;
            public bool default_focus { get; set; } = false;
            public int priority { get; set; } = 0;
            public int select_loading_time { get; set; } = 0;

            public SourceAnimationExtension extension { get; set; } = null;

            public UIJsonDataWithAnimation(ComponentType componentType, bool withExtension = false)
            {
                type = componentTypeList[componentType];
                if (withExtension)
                {
                    extension = new SourceAnimationExtension();
                }
            }

            public string ToJson()
            {
                return JsonMap.Serialize(this);
            }
        }

        /// <summary>
        /// Values for the USB detail popup; UsbDetailInfoResource copies them as-is next to
        /// localized labels, with DeviceType defaulting to "USB" when the caller leaves it unset.
        /// </summary>
        public class UsbDetailInfo
        {
            public string DeviceType { get; set; } = "USB";
            public string Name { get; set; }
            public string PictureMode { get; set; }
            public string TotalSize { get; set; }
            public string UsedSize { get; set; }

        }

        /// <summary>
        /// Builds a preview tile for one source. BuildCommonSourcePreview fills title and icons
        /// from the (SourcePreview, source) entry; this method then adds ordering, loading time and
        /// power or dim state to the extension created by the constructor.
        /// </summary>
        public static string SourcePreview(SourceCommonData previewData)
        {
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.SourcePreview, withExtension: true);

            try
            {
                // Throws for a null source or a missing table entry; the catch blocks below then
                // return JSON with only the constructor defaults.
                BuildCommonSourcePreview(previewData, ref uiJsonObj);

                // The current source gets no loading delay and priority 10; every other source
                // gets 20 and priority 0.
                uiJsonObj.select_loading_time = previewData.current_source ? 0 : 20;
                uiJsonObj.priority = previewData.current_source ? 10 : 0;

                // The extension always exists here because the constructor was asked for it, so
                // these assignments need no null check.
                uiJsonObj.extension.current_source = previewData.current_source;
                uiJsonObj.extension.icon_downscale = previewData.icon_downscale;
                uiJsonObj.extension.icon_fit = previewData.icon_fit;
                uiJsonObj.extension.bg_colorchip = previewData.bg_colorchip;

                // The badge is a fixed MLED icon from the package resources; when the flag is
                // false bottom_badge_icon stays null.
                if (previewData.bottom_badge_icon == true)
                {
                    uiJsonObj.extension.bottom_badge_icon = ResourcePath(SOURCE_MLED_PATH + "i_mled_thewall+_badge.svg");
                }

                // Dim & Power_off_icon & Power_state
                if (FSSystemProperty.IsUnpluggedSourceDisplayed)
                {
                    // When unplugged sources are listed, connection_state decides: a connected
                    // source shows its reported power state, while a disconnected one is dimmed,
                    // loses the power-off icon and is forced to Off regardless of power_state.
                    if (previewData.connection_state)
                    {
                        uiJsonObj.extension.power_state = previewData.power_state;
                    }
                    else
                    {
                        uiJsonObj.extension.dim = true;
                        uiJsonObj.extension.power_off_icon = null;
                        uiJsonObj.extension.power_state = (int)SourcePowerState.Off;
                    }
                }
                else
                {
                    // Otherwise only devices where IsNoHdmiIdent is true treat StandBy like an
                    // unplugged source. Example: power_state StandBy with IsNoHdmiIdent true
                    // yields dim true, no power-off icon and Off; with IsNoHdmiIdent false, or any
                    // state other than StandBy, the reported value passes through unchanged.
                    if (IsNoHdmiIdent && previewData.power_state == Convert.ToInt32(SourcePowerState.StandBy))
                    {
                        uiJsonObj.extension.dim = true;
                        uiJsonObj.extension.power_off_icon = null;
                        uiJsonObj.extension.power_state = (int)SourcePowerState.Off;
                    }
                    else
                    {
                        uiJsonObj.extension.power_state = previewData.power_state;
                    }
                }
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                // A missing table entry ends up here; the JSON still carries the defaults and
                // whatever was set before the failing lookup.
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Builds an animated tile for a (SourcePreviewWithAnimation, key) entry. The table holds
        /// "CONNECTION_GUIDE" and "UNIVERSAL_REMOTE" under this kind; their focused icons are .json
        /// files under SOURCE/ and so resolve through the package resources.
        /// </summary>
        public static string SourcePreviewWithAnimation(string key)
        {
            UIJsonDataWithAnimation uiJsonObj = new UIJsonDataWithAnimation(ComponentType.SourcePreviewWithAnimation, withExtension: true);

            try
            {
                Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>( ComponentType.SourcePreviewWithAnimation, key );

                // Set before the lookup, so an unknown key still produces JSON with this loading
                // time and the default animation extension, but with no title or icon.
                uiJsonObj.select_loading_time = 20;
                uiJsonObj.title = ResourceHelper.Text(resourceTable[resourceKey].Item1);
                uiJsonObj.focused_icon = ResourcePath(resourceTable[resourceKey].Item2);
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Builds a launcher tile. The switch decides, per source group, how caller values and
        /// table values combine; the type name is then picked from what was filled in, and a
        /// disconnected source gets a dimmed extension. The table key always uses
        /// ComponentType.SourceLauncher, and componentType only affects the type name chosen at the
        /// end.
        /// </summary>
        public static string SourceLauncher(SourceCommonData launcherData, ComponentType componentType = ComponentType.SourceLauncher)
        {
            // Created without an extension, so extension stays null in the output unless the
            // unplugged branch below creates one.
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.SourceLauncher);

            try
            {
                // launcherData.source may be null here; the switch below then takes the default
                // branch without any lookup.
                Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(ComponentType.SourceLauncher, launcherData.source);

                // A source not listed here, such as "TVPlusOnly", takes the default branch and
                // leaves title and focused_icon null; with launcherData.title also null the tile
                // then becomes icon-only.
                switch (launcherData.source)
                {
                    case "TV":
                    case "TVPlus":
                        // The TV and TVPlus launcher entries hold only nulls and caller data is
                        // ignored here; focused_icon becomes null because ResourcePath returns
                        // null for a null name.
                        uiJsonObj.title          = ResourceHelper.Text(resourceTable[resourceKey].Item1);
                        uiJsonObj.focused_icon   = ResourcePath(resourceTable[resourceKey].Item2);
                        break;
                    case "AV1":
                    case "AV2":
                    case "AV3":
                    case "COMP1":
                    case "COMP2":
                    case "COMP3":
                    case "DISPLAYPORT":
                    case "OPS":
                        // Caller values win over table values, but both arguments are evaluated
                        // before the call, so the table entry must exist even when the caller
                        // supplies a title or icon, or the lookup throws.
                        uiJsonObj.title          = NullCoalescingOperator(launcherData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1));
                        uiJsonObj.focused_icon   = NullCoalescingOperator(launcherData.focused_icon, ResourcePath(resourceTable[resourceKey].Item2));
                        break;
                    case "SDI1":
                    case "SDI2":
                    case "SDI3":
                    case "SDI4":
                    case "DVI1":
                    case "DVI2":
                    case "DVI3":
                        // Caller title wins; otherwise the shared SDI or DVI title gets the port
                        // digit appended, taken from index 3 of the name: "SDI2" yields the
                        // localized SDI text followed by "2", and "DVI3" the DVI text followed by
                        // "3".
                        uiJsonObj.title          = NullCoalescingOperator(launcherData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1) + launcherData.source.Substring(3));
                        uiJsonObj.focused_icon   = NullCoalescingOperator(launcherData.focused_icon, ResourcePath(resourceTable[resourceKey].Item2));
                        break;
                    case "HDMI1":
                    case "HDMI2":
                    case "HDMI3":
                    case "HDMI4":
                    case "HDMI5":
                    case "HDMI6":
                    case "HDMI7":
                    case "HDMI8":
                    case "HDBT":
                    case "USB_C":
                        uiJsonObj.title          = NullCoalescingOperator(launcherData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1));
                        // A caller-supplied title suppresses the table icon: with
                        // launcherData.title set and focused_icon null, the result is null, which
                        // later selects the text-only type. With no caller title the table icon is
                        // used, possibly the micro-HDMI one.
                        uiJsonObj.focused_icon   = NullCoalescingOperator(launcherData.focused_icon, launcherData.title == null ? ResourcePath(resourceTable[resourceKey].Item2) : null);
                        break;
                    case "USB":
                        uiJsonObj.title          = NullCoalescingOperator(launcherData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1));
                        // USB always uses the table icon and ignores launcherData.focused_icon.
                        uiJsonObj.focused_icon   = ResourcePath(resourceTable[resourceKey].Item2);
                        break;
                    case "PTP":
                    case "DLNA":
                    case "RVU":
                    case "WIDI":
                    case "USBCAM":
                        uiJsonObj.title          = NullCoalescingOperator(launcherData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1));
                        // The caller's focused_icon is ignored here. Entries whose launcher icon
                        // is null, RVU and WIDI, fall back to the generic HDMI icon from
                        // commonSourceLauncherIcons; a failed resolution returns an empty string,
                        // which is not null and is therefore kept.
                        uiJsonObj.focused_icon   = NullCoalescingOperator(ResourcePath(resourceTable[resourceKey].Item2), ResourcePath(commonSourceLauncherIcons.Item1));
                        break;
                    default:
                        break;
                }

                // Copied unconditionally, so a null caller value leaves the tile without an
                // unfocused icon; no table fallback applies here.
                uiJsonObj.unfocused_icon        = launcherData.unfocused_icon;
                // Fixed for all launcher sources, including ones that took the default branch.
                uiJsonObj.select_loading_time   = 20;
                
                // Type selection runs in order: a BrandLogo request gives "Content"; a caller
                // title without a resolved icon gives the text type "IconTitleLauncher"; no caller
                // title gives "SourceLauncherIcon", since focused_bg_icon is never set in this
                // method and stays null. Only a caller title together with a resolved icon reaches
                // the last branch and uses the requested componentType's name.
                if (componentType == ComponentType.BrandLogo)
                {
                    FSLogger.DebugC("BrandLogo Source!!!");
                    uiJsonObj.type = componentTypeList[ComponentType.BrandLogo];
                }
                else if(launcherData.title != null && uiJsonObj.focused_icon == null)
                {
                    FSLogger.DebugC("Text Only Launcher Source!!!");
                    uiJsonObj.type  = componentTypeList[ComponentType.SourceLauncherText];
                }
                else if(launcherData.title == null && uiJsonObj.focused_bg_icon == null)
                {
                    FSLogger.DebugC("Icon Only Launcher Source!!!");
                    uiJsonObj.type  = componentTypeList[ComponentType.SourceLauncherIcon];
                }
                else
                {
                    uiJsonObj.type = componentTypeList[componentType];
                }

                // A disconnected source, when unplugged sources are listed, gets a fresh default
                // extension that is dimmed with no power-off icon and state Off; connected sources
                // keep a null extension.
                if (FSSystemProperty.IsUnpluggedSourceDisplayed)
                {
                    if (!launcherData.connection_state)
                    {
                        // Replaces the null extension from the constructor, so its check_icon and
                        // other defaults are sent along with the dim flag.
                        uiJsonObj.extension = new SourceCommonExtension();
                        uiJsonObj.extension.dim = true;
                        uiJsonObj.extension.power_off_icon = null;
                        uiJsonObj.extension.power_state = (int)SourcePowerState.Off;
                    }
                }
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Returns left unless it is null; an empty string counts as a value, so empty results from
        /// ResourcePath are not replaced. Both arguments are computed before the call, so a lookup
        /// in the right argument runs and can throw even when left is non-null.
        /// </summary>
        private static string NullCoalescingOperator(string left, string right)
        {
            return left ?? right;
        }

        /// <summary>
        /// Returns the untranslated title string ID, or the caller's title, without calling
        /// ResourceHelper.Text. Unlike SourceLauncher, the key uses the componentType argument:
        /// with the default SourceLauncher the TV entries give null, while
        /// ComponentType.SourcePreview gives "COM_SID_TV" for "TV". Unlisted sources and failed
        /// lookups also give null.
        /// </summary>
        public static string SourceRawTitle(SourceCommonData commonData, ComponentType componentType = ComponentType.SourceLauncher)
        {
            string retRawTitle = null;
            try
            {
                Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(componentType, commonData.source);

                switch (commonData.source)
                {
                    case "TV":
                    case "TVPlus":
                    case "TVPlusOnly":
                        // For the TV sources the caller's title is ignored and the table ID is
                        // returned as stored.
                        retRawTitle = resourceTable[resourceKey].Item1;
                        break;
                    case "AV1":
                    case "AV2":
                    case "AV3":
                    case "COMP1":
                    case "COMP2":
                    case "COMP3":
                    case "HDMI1":
                    case "HDMI2":
                    case "HDMI3":
                    case "HDMI4":
                    case "HDMI5":
                    case "HDMI6":
                    case "HDMI7":
                    case "HDMI8":
                    case "HDBT":
                    case "USBCAM":
                    case "USB":
                    case "USB_C":
                    case "SDI1":
                    case "SDI2":
                    case "SDI3":
                    case "SDI4":
                    case "DVI1":
                    case "DVI2":
                    case "DVI3":
                    case "OPS":
                    case "PTP":
                    case "DLNA":
                    case "RVU":
                    case "WIDI":
                    case "DISPLAYPORT":
                        // Caller title wins, but the table lookup runs first and throws for a
                        // source missing under this componentType, which leaves the result null.
                        retRawTitle = NullCoalescingOperator(commonData.title, resourceTable[resourceKey].Item1);
                        break;
                    default:
                        break;
                }
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return retRawTitle;
        }

        /// <summary>
        /// Builds a movable launcher tile. An extension is created only when hotplug, downscale or
        /// fit is requested; otherwise only title, subtitle and icons are set, all coming from
        /// BuildCommonSourcePreview and therefore from the (SourcePreview, source) entry.
        /// </summary>
        public static string SourceLauncherMovable(SourceCommonData previewData)
        {
            // Example: a tile with only icon_fit true still gets an extension, but no hint text,
            // because from_hotplug is false.
            bool withExtension = (previewData.from_hotplug.Equals(true) || previewData.icon_downscale.Equals(true) || previewData.icon_fit.Equals(true));
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.SourceLauncherMovable, withExtension);

            try
            {
                // Throws for a null source or a missing SourcePreview entry, leaving only the
                // constructor defaults in the JSON.
                BuildCommonSourcePreview(previewData, ref uiJsonObj);

                // Clears the check and power-off icons that SourceCommonExtension fills by
                // default, then copies the two scaling flags.
                if (withExtension.Equals(true))
                {
                    uiJsonObj.extension.check_icon = null;
                    uiJsonObj.extension.power_off_icon = null;
                    uiJsonObj.extension.icon_downscale = previewData.icon_downscale;
                    uiJsonObj.extension.icon_fit = previewData.icon_fit;
                }
                // from_hotplug true always implies withExtension, so extension is non-null here;
                // the move hint text is added only for hotplugged tiles.
                if (previewData.from_hotplug.Equals(true))
                {
                    uiJsonObj.extension.text = ResourceHelper.Text("TV_SID_MOVE_TILE_LOCATION_PRESS_SELECT_BUTTON");
                }
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Fills title, subtitle and both icons from caller data with fallbacks from the
        /// (SourcePreview, source) entry; shared by SourcePreview and SourceLauncherMovable. source
        /// must be non-null, and a missing entry throws KeyNotFoundException to the caller.
        /// </summary>
        private static void BuildCommonSourcePreview(SourceCommonData previewData, ref UIJsonData uiJsonObj)
        {
            Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(ComponentType.SourcePreview, previewData.source);

            uiJsonObj.title = NullCoalescingOperator(previewData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1));

            // Contains rather than equality: any name holding "SDI" or "DVI" gets the characters
            // from index 3 on appended when the table title is used, so "DVI1" gives the DVI text
            // plus "1".
            if (previewData.source.Contains("SDI") || previewData.source.Contains("DVI"))
            {
                uiJsonObj.title = NullCoalescingOperator(previewData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1) + previewData.source.Substring(3));
            }
            else
            {
                uiJsonObj.title = NullCoalescingOperator(previewData.title, ResourceHelper.Text(resourceTable[resourceKey].Item1));
            }

            // Copied as given; the table has no subtitle column, so there is no fallback.
            uiJsonObj.subtitle = previewData.subtitle;
            // Focused icon precedence: the caller's icon, then the shared-service icon for names
            // containing "TVPlus", then the table's focused icon.
            uiJsonObj.focused_icon = NullCoalescingOperator(previewData.focused_icon, NullCoalescingOperator(CheckServiceCommonResourcePath(resourceKey), ResourcePath(resourceTable[resourceKey].Item2)));
            // Unfocused icon precedence: the caller's icon, the shared-service icon, the table's
            // unfocused icon, and finally the focused icon just computed. For "HDMI1", whose entry
            // has no unfocused icon, both fields therefore hold the same HDMI1 icon path.
            uiJsonObj.unfocused_icon = NullCoalescingOperator(NullCoalescingOperator(previewData.unfocused_icon, NullCoalescingOperator(CheckServiceCommonResourcePath(resourceKey), ResourcePath(resourceTable[resourceKey].Item3))), uiJsonObj.focused_icon);
        }

        /// <summary>
        /// Gives the shared-service icon path only for SourcePreview keys whose source contains
        /// "TVPlus"; every other key, and an empty lookup result, gives null so callers fall
        /// through to the table icons.
        /// </summary>
        private static string CheckServiceCommonResourcePath(Tuple<ComponentType, string> resourceKey)
        {
            string retCommonIconPath = null;

            if (resourceKey.Item2 != null && resourceKey.Item1 == ComponentType.SourcePreview)
            {
                if (resourceKey.Item2.Contains(CommonResourceService.SERVICETAG_TVPLUS))
                {
                    retCommonIconPath = CommonServiceResourcePath(CommonResourceService.SERVICETAG_TVPLUS, CommonResourceService.TVPLUS_SOURCE_ICON);
                }
            }

            // Turns the empty string that CommonServiceResourcePath returns on failure back into
            // null, so the null-coalescing fallbacks in BuildCommonSourcePreview still apply.
            return string.IsNullOrEmpty(retCommonIconPath) ? null : retCommonIconPath;
        }

        /// <summary>
        /// Builds layer header JSON for the (SourceLauncherPreviewLayer, key) entry. item_separator
        /// is set only after a successful title lookup; when the key is absent the exception is
        /// logged and the JSON carries only the type and defaults.
        /// </summary>
        public static string SourceLauncherPreviewLayer(string key)
        {
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.SourceLauncherPreviewLayer);

            try
            {
                Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreviewLayer, key);

                uiJsonObj.title = ResourceHelper.Text(resourceTable[resourceKey].Item1);
                uiJsonObj.item_separator = true;
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Same pattern for (SourceLauncherPreview, key): title and focused icon come from the
        /// entry and nothing else is set; no extension is created.
        /// </summary>
        public static string SourceLauncherPreview(string key)
        {
            UIJsonData uiJsonObj = new UIJsonData(ComponentType.SourceLauncherPreview);

            try
            {
                Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, key);

                uiJsonObj.title = ResourceHelper.Text(resourceTable[resourceKey].Item1);
                uiJsonObj.focused_icon = ResourcePath(resourceTable[resourceKey].Item2);
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// Gives the entry with the title localized and all four icons resolved. The indexer throws
        /// KeyNotFoundException for an absent key and this method does not catch it; the null
        /// branch applies only to a key stored with a null value.
        /// </summary>
        public static void GetResourceInfoWithFullPath(ComponentType type, string key, out Tuple<string, string, string, string, string> info)
        {
            Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(type, key);

            Tuple<string, string, string, string, string> resourceInfo = resourceTable[resourceKey];

            if (resourceInfo != null)
            {
                info = new Tuple<string, string, string, string, string>(
                    ResourceHelper.Text(resourceInfo.Item1),
                    ResourcePath(resourceInfo.Item2),
                    ResourcePath(resourceInfo.Item3),
                    ResourcePath(resourceInfo.Item4),
                    ResourcePath(resourceInfo.Item5)
                );
            }
            else
            {
                info = null;
            }
        }

        public static String SharedBasePath()
        {
            return "";
        }

        /// <summary>
        /// Logs and returns the cached package resource base path, computing it on the first
        /// access.
        /// </summary>
        public static String BasePath()
        {
            FSLogger.DebugC(BASE_PATH);
            return BASE_PATH;
        }

        public static string GetMSSourceLayerTitle()
        {
            return ResourceHelper.Text("TV_SID_MVIEW_CADEC_ADD_VIEW");
        }

        /// <summary>
        /// The launcher icon of a source name (the source list's TV tile: "TV", "TVPlus", ...), null for a name the
        /// table does not hold.
        /// </summary>
        public static void GetSourceIconPathAndResourceUpdate(string source, out string path)
        {
            // TryGetValue keeps an unknown name from throwing. For "TV", "TVPlus" and "TVPlusOnly"
            // the launcher entries hold a null focused icon, so the result is null for them too;
            // for "USB" it resolves PRINCIPLE/FLUX/i_icon_device_m_usb.svg through the common
            // resource lookup.
            path = resourceTable.TryGetValue(new Tuple<ComponentType, string>(ComponentType.SourceLauncher, source), out var info) && info != null
                ? ResourcePath(info.Item2) : null;
        }

        /// <summary>
        /// Maps each TextType to its string ID and localizes it. Every declared member has a case,
        /// so default is reached only by casting an undeclared number: (TextType)99 returns "Wrong
        /// Type:99" without localization.
        /// </summary>
        public static string GetText(TextType type)
        {
            switch (type)
            {
                case TextType.Information:
                    return ResourceHelper.Text("TV_SID_EDEN_INFORMATION_SINGULAR");
                case TextType.Ok:
                    return ResourceHelper.Text("COM_SID_OK");
                case TextType.UpdateingTryAgain:
                    return ResourceHelper.Text("COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB");
                case TextType.Cancel:
                    return ResourceHelper.Text("COM_SID_CANCEL");
                case TextType.InformationAENNAE:
                    return ResourceHelper.Text("COM_SID_INFORMATION_KR_AENNAE");
                case TextType.TVplusDisabledStatus:
                    return ResourceHelper.Text("TV_SID_SOURCE_CDNOV_YOU_HAVE_DISABLED_QUAVILOR_TV_PLUS_THE_FREE_STREAMING_TV_SERVICE_YOU_CAN_RESTORE_IT_BY_GOING_TO_T");
                case TextType.TV_SID_MULTI_VIEW_NAME_KR_REMOTE:
                    return ResourceHelper.Text("TV_SID_MULTI_VIEW_NAME_KR_REMOTE");
                case TextType.TV_SID_MULTIVIEW_CAOCT_LAUNCH:
                    return ResourceHelper.Text("TV_SID_MULTIVIEW_CAOCT_LAUNCH");
                case TextType.TV_SID_MVIEW_MIX_CANOV_CURRENT_FUNCTION_UNAVAIL_APP_INSTEAD:
                    return ResourceHelper.Text("TV_SID_MVIEW_MIX_CANOV_CURRENT_FUNCTION_UNAVAIL_APP_INSTEAD");
                case TextType.TV_SID_CHI_HOME_MIX_CCJJUL_CURRENT_FUNCTION_UNAVAIL_INSTEAD:
                    return ResourceHelper.Text("TV_SID_CHI_HOME_MIX_CCJJUL_CURRENT_FUNCTION_UNAVAIL_INSTEAD");
                case TextType.TV_SID_ACC_MIX_CAOCT_FUNCTION_NOT_AVAIL_USING_KR_MULTIVIEW:
                    return ResourceHelper.Text("TV_SID_ACC_MIX_CAOCT_FUNCTION_NOT_AVAIL_USING_KR_MULTIVIEW");
                case TextType.TV_SID_SETTINGS_CCJUL_MAGNIFICATION:
                    return ResourceHelper.Text("TV_SID_SETTINGS_CCJUL_MAGNIFICATION");
                default:
                    return "Wrong Type:" + type.ToString();
            }
        }


    }
}
