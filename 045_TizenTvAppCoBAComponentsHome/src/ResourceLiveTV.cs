/*
 * Maps a fixed set of Live TV text keys to localized strings through ResourceHelper.Text, caches
 * the package base path after the first lookup, and builds JSON for source launcher tiles.
 * GenerateLauncherIcon copies launcher data into a UIJsonNoExtension and picks its JSON type from
 * the movable flag. It then passes that object by reference to SetLauncherIconMovable or
 * SetLauncherIconNormal, which overwrite the type, icons or extension according to the upper-cased
 * source name. TV Plus icons come from the common resource service first and fall back to bundled
 * Live TV files. Everything is static, and the cached base path is the only state shared between
 * calls.
 */
using System;
using System.IO;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Resources for UIDATA_ID_LIVETV
    /// </summary>
    public static class ResourceLiveTV
    {
        /// <summary>
        /// Package base path
        /// </summary>
        public static string BASE_PATH
        {
            // The package path is looked up through PackageManagerAgent only while basePath is
            // null, and the result is kept for later reads. If the lookup itself returns null, the
            // next read repeats it.
            get
            {
                if (null == basePath)
                {
                    basePath = PackageManagerAgent.GetInstance().Path(ResourceHelper.PACKAGE_ID);
                    // The package id and resolved path are logged once per lookup, not on every
                    // read of the property.
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", ResourceHelper.PACKAGE_ID, basePath);
                }

                // The cached value is returned as is. RESOURCE_BASE_PATH concatenates it directly,
                // and C# treats null as empty in concatenation, so a null path would produce just
                // "/shared/res/".
                return basePath;
            }
        }

        /// <summary>
        /// Static field initializers run in text order, so this line calls the BASE_PATH getter
        /// before the basePath initializer below runs. That initializer then sets basePath back to
        /// null, and the next BASE_PATH read performs the package lookup again. Reordering these
        /// two fields changes how many lookups happen. The value here is fixed for the life of the
        /// process.
        /// </summary>
        public static readonly string RESOURCE_BASE_PATH = BASE_PATH + @"/shared/res/";
        /// <summary>
        /// Backing cache for BASE_PATH; null means no path has been stored yet.
        /// </summary>
        private static string basePath = null;

        /// <summary>
        /// Prepare the resource.
        /// </summary>
        public static void Prepare()
        {
            // Reading BASE_PATH here triggers the package lookup if the cache is still empty.
            // Calling Prepare early therefore moves that query to a known point. The method has no
            // effect beyond that and the log line.
            FSLogger.DebugC("ResourceLiveTV : %s1", BASE_PATH);
        }

        /// <summary>
        /// These are the keys accepted by Text(). Most members are passed to ResourceHelper.Text as
        /// an identical string id. Air, Cable, Satellite, Terrestrial, Ok and Radio map to ids with
        /// different names; for example, Ok becomes "COM_SID_OK". A new member needs a case in
        /// Text(); otherwise it reaches the default branch and yields an empty string.
        /// </summary>
        public enum TextType
        {
            /// <summary>
            /// Live TV on UD
            /// </summary>
            Air,
            /// <summary>
            ///Source Cable Text for OSD
            /// </summary>
            Cable,
            /// <summary>
            ///Source Satellite Text for OSD
            /// </summary>
            Satellite,
            /// <summary>
            ///Terrestrial
            /// </summary>
            Terrestrial,
            /// <summary>
            /// EDEN Multi UI. Live TV
            /// </summary>
            TV_SID_EDEN_LIVE_TV,
            /// <summary>
            /// SID_TV
            /// </summary>
            COM_SID_TV,
            /// <summary>
            /// Tizen TV Launcher , Quavilor TV Plus
            /// </summary>
            TV_SID_QUAVILOR_TV_PLUS,
            /// <summary>
            /// It seems that you are using an incorrect remote control
            /// </summary>
            TV_SID_INCORRECT_REMOTE_CONTROL,
            /// <summary>
            /// Not available for use on the current screen
            /// </summary>
            TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE,
            /// <summary>
            /// Quavilor Smart Remote
            /// </summary>
            TV_SID_QUAVILOR_SMART_REMOTE,

            /*string for specific Regions: (dated: 12.07.16)*/
            /// <summary>
            /// UK. Freesat
            /// </summary>
            SID_FREESAT,
            /// <summary>
            /// France
            /// </summary>
            SID_CANAL_DIGITAL_SAT,
            /// <summary>
            /// France
            /// </summary>
            SID_TIVU,
            /// <summary>
            /// France
            /// </summary>
            TV_SID_NON_CANALDIGITAAL,
            /// <summary>
            /// France
            /// </summary>
            TV_SID_NON_TV_VLAANDEREN,
            /// <summary>
            /// France
            /// </summary>
            TV_SID_NON_TELESAT,
            /// <summary>
            /// France
            /// </summary>
            SID_ASTRA_HD_PLUS,
            /// <summary>
            /// France
            /// </summary>
            TV_SID_DIGITAL_PLUS,
            /// <summary>
            /// France
            /// </summary>
            TV_SID_DSMART,
            /// <summary>
            /// France
            /// </summary>
            TV_SID_DIGITURK,
            /// <summary>
            /// France: FRANSAT
            /// </summary>
            TV_SID_FRANSAT,
            /// <summary>
            /// UK Freesat Replacement. New Text for Live TV Menu to replace Freesat/Freeview string
            /// </summary>
            COM_TV_SID_FREEVIEW_SAT,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NC_PLUS_AND_MIX,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NNK,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_DNT_SKYLINK,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_AIRTEL,
            /// <summary>
            /// Austria
            /// </summary>
            TV_SID_DNT_HD_AUSTRIA,
            /// <summary>
            /// Austria
            /// </summary>
            TV_SID_DNT_OTAU_TV,
            /// <summary>
            /// Austria
            /// </summary>
            TV_SID_DNT_AUSTRIASAT,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_CYFROWY_POLSAT,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NTV_PLUS,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_TELEKARTA,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_TRICOLOR_TV,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NON_SUN_DIRECT,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NON_RCS_RDS,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NON_SATELLITE_MTS_TV,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NON_DISHTV,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NON_KERALAVISION_DIGITALTV,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_NON_GTPL,
            /// <summary>
            /// Poland Model
            /// </summary>
            TV_SID_AUTO_TUNING_NON_SIMPLITV,
            /// <summary>
            /// Almaden, Namibia. TV Live text for OSD
            /// </summary>
            TV_SID_ALMA_SAT,
            /// <summary>
            /// To support TKGS service for OSD
            /// </summary>
            TV_SID_TKGS,
            /// <summary>
            /// Text of ALL_DEFAULT_GROUP for OSD
            /// </summary>
            TV_SID_COUNTRY_CAJUL_FOCUS_SAT,
            /// <summary>
            /// Text of ALL_DEFAULT_GROUP for OSD
            /// </summary>
            TV_SID_COUNTRY_CAJUL_UPC_DIRECT,
            /// <summary>
            /// Slovakia
            /// </summary>
            TV_SID_CAAPR_DIGI_SLOVAKIA,
            /// <summary>
            /// Slovakia
            /// </summary>
            TV_SID_CAAPR_SLOVAK_TELEKOM,
            /// <summary>
            /// Czech Republic
            /// </summary>
            TV_SID_CAAPR_T_MOBILE_CZECH_REP,
            /// <summary>
            /// Czech Republic
            /// </summary>
            TV_SID_CAAPR_TELLY_CZ,
            /// <summary>
            /// Bulgaria A1. Live TV OSD text
            /// </summary>
            TV_SID_A1_BULGARIA,
            /// <summary>
            /// OSTERREICHLISTE. Live TV OSD text
            /// </summary>
            TV_SID_OSTERREICHLISTE,
            /// <summary>
            /// Ok
            /// </summary>
            Ok,
            /// <summary>
            /// Live TV Set up
            /// </summary>
            TV_SID_HOME_CBAUG_SETUP_LIVE_TV,
            /// <summary>
            /// Set up at the first time you watch broadcast from Home page
            /// </summary>
            TV_SID_HOME_CBAUG_SETUP_BREADCAST_LIVE_CH_HOME_SCREEN,
            /// <summary>
            /// Setup
            /// </summary>
            COM_STR_SETUP,
            /// <summary>
            /// Text_type TV_SID_HOME_CBOCT_ON_NOW_CONTENT_PREVIES_NOT_SUPPORTED. This content is not supported in preview.
            /// </summary>
            TV_SID_HOME_CBOCT_ON_NOW_CONTENT_PREVIES_NOT_SUPPORTED,
            /// <summary>
            /// Text_type TV_SID_RECORDING_STARTED. Recording has started
            /// </summary>
            TV_SID_RECORDING_STARTED,
            /// <summary>
            /// Text_type TV_SID_17_PVR_MSG_AUDIO_CHANNEL. Audio Channel.
            /// </summary>
            TV_SID_17_PVR_MSG_AUDIO_CHANNEL,
            /// <summary>
            /// No Signal.
            /// </summary>
            SID_NO_SIGNAL,
            /// <summary>
            /// Text_type TV_SID_UNIVERSAL_RECENT. Recent.
            /// </summary>
            TV_SID_UNIVERSAL_RECENT,
            /// <summary>
            /// Text_type TV_SID_HOME_CDNOV_QUAVILOR_TV_PLUS_HAS_BEEN_DISABLED_RESTORE_IT_TO_CONTINUE_ENJOYING_THE_FREE_STREAMING_TV_SERVICE.
            /// </summary>
            TV_SID_HOME_CDNOV_QUAVILOR_TV_PLUS_HAS_BEEN_DISABLED_RESTORE_IT_TO_CONTINUE_ENJOYING_THE_FREE_STREAMING_TV_SERVICE,
            /// <summary>
            /// Text_type TV_SID_BCW_CCNOV_RESTORE.
            /// </summary>
            TV_SID_BCW_CCNOV_RESTORE,
            /// <summary>
            /// Text_type TVPLUS_CDFEB_LIVE.
            /// </summary>
            TV_SID_TVPLUS_CDFEB_LIVE,
            /// <summary>
            /// Text_type TV_SID_HOME_MIX_CDNOV_MIN_LEFT.
            /// </summary>
            TV_SID_HOME_MIX_CDNOV_MIN_LEFT,
            /// <summary>
            /// Text_type TV_SID_HOME_MIX_CDNOV_HR_MIN_LEFT.
            /// </summary>
            TV_SID_HOME_MIX_CDNOV_HR_MIN_LEFT,
            /// <summary>
            /// Text_type COM_SID_RADIO.
            /// </summary>
            Radio,
            /// <summary>
            /// Live TV's satellite service names, the combo mode and the recording toast (008); each reads its own name as the string id.
            /// </summary>
            ASTRO_108,
            /// <summary>
            /// Renaming any member from ASTRO_108 through SATELLITE_REGION_7 changes the resource
            /// id that Text() requests for it.
            /// </summary>
            BS_CS_CONSOLLIDATED,
            COMBO_MODE,
            CS,
            CS_345,
            CS_RESTRICTED,
            CS_SAME_POSITION,
            CS_SAME_POSITION_BR,
            CS_SAME_POSITION_EU,
            FREETOAIR_1065,
            FREETOAIR_95,
            FREETOVIEW_101,
            FREETOVIEW_131,
            FREE_TO_AIR_OTHERS,
            IDS_CHANGE_CHANNEL_POPUP_UNAVAILABLE_WHILE_RECORDING,
            MEASAT_919_5,
            SATELLITE_BS,
            SATELLITE_CS_110,
            SATELLITE_CS_110_RESTRICTED,
            SATELLITE_CS_345,
            SATELLITE_CS_SAME_POSITION,
            SATELLITE_DISH_TV_37W,
            SATELLITE_DISH_TV_83W,
            SATELLITE_DVBS,
            SATELLITE_JCSAT,
            SATELLITE_OPERATOR_1,
            SATELLITE_OPERATOR_2,
            SATELLITE_OPERATOR_3,
            SATELLITE_OPERATOR_4,
            SATELLITE_OPERATOR_5,
            SATELLITE_OPERATOR_6,
            SATELLITE_OPERATOR_7,
            SATELLITE_OPERATOR_8,
            SATELLITE_PERFECT_SKYHD,
            SATELLITE_REGION_1,
            SATELLITE_REGION_2,
            SATELLITE_REGION_3,
            SATELLITE_REGION_4,
            SATELLITE_REGION_5,
            SATELLITE_REGION_6,
            SATELLITE_REGION_7
        }

        /// <summary>
        /// Return resource string
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string Text(TextType type)
        {
            // Every branch assigns this variable, including default, so the definite-assignment
            // check holds without an initializer.
            string text_return;

            // Each declared member has its own case or belongs to the shared group near the end.
            // Every case body ends in break, so no id lookup falls into another.
            switch (type)
            {

                case TextType.Air:
                    {
                        // Example: Text(TextType.Air) calls ResourceHelper.Text("SID_AIR") and
                        // returns that result unchanged. This method adds no caching or formatting
                        // of its own.
                        text_return = ResourceHelper.Text("SID_AIR");
                        break;
                    }
                case TextType.Cable:
                    {
                        text_return = ResourceHelper.Text("SID_CABLE");
                        break;
                    }
                case TextType.Satellite:
                    {
                        text_return = ResourceHelper.Text("SID_SATELLITE");
                        break;
                    }
                case TextType.Terrestrial:
                    {
                        // Terrestrial uses the TV_SID_ prefix, while Air, Cable and Satellite use
                        // SID_, so these four ids cannot be derived from the member names.
                        text_return = ResourceHelper.Text("TV_SID_TERRESTRIAL");
                        break;
                    }
                case TextType.TV_SID_EDEN_LIVE_TV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_EDEN_LIVE_TV");
                        break;
                    }
                case TextType.COM_SID_TV:
                    {
                        text_return = ResourceHelper.Text("COM_SID_TV");
                        break;
                    }
                case TextType.TV_SID_QUAVILOR_TV_PLUS:
                    {
                        text_return = ResourceHelper.Text("TV_SID_QUAVILOR_TV_PLUS");
                        break;
                    }
                case TextType.TV_SID_INCORRECT_REMOTE_CONTROL:
                    {
                        text_return = ResourceHelper.Text("TV_SID_INCORRECT_REMOTE_CONTROL");
                        break;
                    }
                case TextType.TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE:
                    {
                        text_return = ResourceHelper.Text("TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE");
                        break;
                    }
                case TextType.TV_SID_QUAVILOR_SMART_REMOTE:
                    {
                        text_return = ResourceHelper.Text("TV_SID_QUAVILOR_SMART_REMOTE");
                        break;
                    }

                //<- Start - Specific Regions: (dated: 12.07.16)
                case TextType.SID_FREESAT:
                    {
                        // From SID_FREESAT down to TV_SID_OSTERREICHLISTE, each case passes its
                        // own member name unchanged as the id.
                        text_return = ResourceHelper.Text("SID_FREESAT");
                        break;
                    }
                case TextType.SID_CANAL_DIGITAL_SAT:
                    {
                        text_return = ResourceHelper.Text("SID_CANAL_DIGITAL_SAT");
                        break;
                    }
                case TextType.SID_TIVU:
                    {
                        text_return = ResourceHelper.Text("SID_TIVU");
                        break;
                    }
                case TextType.TV_SID_NON_CANALDIGITAAL:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_CANALDIGITAAL");
                        break;
                    }
                case TextType.TV_SID_NON_TV_VLAANDEREN:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_TV_VLAANDEREN");
                        break;
                    }
                case TextType.TV_SID_NON_TELESAT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_TELESAT");
                        break;
                    }
                case TextType.SID_ASTRA_HD_PLUS:
                    {
                        text_return = ResourceHelper.Text("SID_ASTRA_HD_PLUS");
                        break;
                    }
                case TextType.TV_SID_DIGITAL_PLUS:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DIGITAL_PLUS");
                        break;
                    }
                case TextType.TV_SID_DSMART:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DSMART");
                        break;
                    }
                case TextType.TV_SID_DIGITURK:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DIGITURK");
                        break;
                    }
                case TextType.TV_SID_FRANSAT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_FRANSAT");
                        break;
                    }
                case TextType.COM_TV_SID_FREEVIEW_SAT:
                    {
                        text_return = ResourceHelper.Text("COM_TV_SID_FREEVIEW_SAT");
                        break;
                    }

                case TextType.TV_SID_NC_PLUS_AND_MIX:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NC_PLUS_AND_MIX");
                        break;
                    }

                case TextType.TV_SID_NNK:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NNK");
                        break;
                    }

                case TextType.TV_SID_DNT_SKYLINK:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DNT_SKYLINK");
                        break;
                    }

                case TextType.TV_SID_AIRTEL:
                    {
                        text_return = ResourceHelper.Text("TV_SID_AIRTEL");
                        break;
                    }

                case TextType.TV_SID_DNT_HD_AUSTRIA:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DNT_HD_AUSTRIA");
                        break;
                    }

                case TextType.TV_SID_DNT_OTAU_TV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DNT_OTAU_TV");
                        break;
                    }

                case TextType.TV_SID_DNT_AUSTRIASAT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_DNT_AUSTRIASAT");
                        break;
                    }

                case TextType.TV_SID_CYFROWY_POLSAT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_CYFROWY_POLSAT");
                        break;
                    }

                case TextType.TV_SID_NTV_PLUS:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NTV_PLUS");
                        break;
                    }

                case TextType.TV_SID_TELEKARTA:
                    {
                        text_return = ResourceHelper.Text("TV_SID_TELEKARTA");
                        break;
                    }

                case TextType.TV_SID_TRICOLOR_TV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_TRICOLOR_TV");
                        break;
                    }

                case TextType.TV_SID_NON_SUN_DIRECT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_SUN_DIRECT");
                        break;
                    }

                case TextType.TV_SID_NON_RCS_RDS:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_RCS_RDS");
                        break;
                    }

                case TextType.TV_SID_NON_SATELLITE_MTS_TV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_SATELLITE_MTS_TV");
                        break;
                    }

                case TextType.TV_SID_NON_DISHTV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_DISHTV");
                        break;
                    }

                case TextType.TV_SID_NON_KERALAVISION_DIGITALTV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_KERALAVISION_DIGITALTV");
                        break;
                    }

                case TextType.TV_SID_NON_GTPL:
                    {
                        text_return = ResourceHelper.Text("TV_SID_NON_GTPL");
                        break;
                    }

                case TextType.TV_SID_AUTO_TUNING_NON_SIMPLITV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_AUTO_TUNING_NON_SIMPLITV");
                        break;
                    }

                case TextType.TV_SID_ALMA_SAT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_ALMA_SAT");
                        break;
                    }

                case TextType.TV_SID_TKGS:
                    {
                        text_return = ResourceHelper.Text("TV_SID_TKGS");
                        break;
                    }
                case TextType.TV_SID_COUNTRY_CAJUL_FOCUS_SAT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_COUNTRY_CAJUL_FOCUS_SAT");
                        break;
                    }

                case TextType.TV_SID_COUNTRY_CAJUL_UPC_DIRECT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_COUNTRY_CAJUL_UPC_DIRECT");
                        break;
                    }

                //<- CAAPR
                case TextType.TV_SID_CAAPR_DIGI_SLOVAKIA:
                    {
                        text_return = ResourceHelper.Text("TV_SID_CAAPR_DIGI_SLOVAKIA");
                        break;
                    }
                case TextType.TV_SID_CAAPR_SLOVAK_TELEKOM:
                    {
                        text_return = ResourceHelper.Text("TV_SID_CAAPR_SLOVAK_TELEKOM");
                        break;
                    }
                case TextType.TV_SID_CAAPR_T_MOBILE_CZECH_REP:
                    {
                        text_return = ResourceHelper.Text("TV_SID_CAAPR_T_MOBILE_CZECH_REP");
                        break;
                    }
                case TextType.TV_SID_CAAPR_TELLY_CZ:
                    {
                        text_return = ResourceHelper.Text("TV_SID_CAAPR_TELLY_CZ");
                        break;
                    }
                case TextType.TV_SID_A1_BULGARIA:
                    {
                        text_return = ResourceHelper.Text("TV_SID_A1_BULGARIA");
                        break;
                    }
                //<-OSTERREICHLISTE
                case TextType.TV_SID_OSTERREICHLISTE:
                    {
                        text_return = ResourceHelper.Text("TV_SID_OSTERREICHLISTE");
                        break;
                    }
                case TextType.Ok:
                    {
                        // Ok is one of the members whose id differs from its name.
                        text_return = ResourceHelper.Text("COM_SID_OK");
                        break;
                    }
                case TextType.TV_SID_HOME_CBAUG_SETUP_LIVE_TV:
                    {
                        text_return = ResourceHelper.Text("TV_SID_HOME_CBAUG_SETUP_LIVE_TV");
                        break;
                    }
                case TextType.TV_SID_HOME_CBAUG_SETUP_BREADCAST_LIVE_CH_HOME_SCREEN:
                    {
                        text_return = ResourceHelper.Text("TV_SID_HOME_CBAUG_SETUP_BREADCAST_LIVE_CH_HOME_SCREEN");
                        break;
                    }
                case TextType.COM_STR_SETUP:
                    {
                        text_return = ResourceHelper.Text("COM_STR_SETUP");
                        break;
                    }

                case TextType.TV_SID_HOME_CBOCT_ON_NOW_CONTENT_PREVIES_NOT_SUPPORTED:
                    {
                        text_return = ResourceHelper.Text("TV_SID_HOME_CBOCT_ON_NOW_CONTENT_PREVIES_NOT_SUPPORTED");
                        break;
                    }

                case TextType.TV_SID_RECORDING_STARTED:
                    {
                        text_return = ResourceHelper.Text("TV_SID_RECORDING_STARTED");
                        break;
                    }

                case TextType.TV_SID_17_PVR_MSG_AUDIO_CHANNEL:
                    {
                        text_return = ResourceHelper.Text("TV_SID_17_PVR_MSG_AUDIO_CHANNEL");
                        break;
                    }

                case TextType.SID_NO_SIGNAL:
                    {
                        text_return = ResourceHelper.Text("SID_NO_SIGNAL");
                        break;
                    }

                case TextType.TV_SID_UNIVERSAL_RECENT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_UNIVERSAL_RECENT");
                        break;
                    }

                case TextType.TV_SID_HOME_CDNOV_QUAVILOR_TV_PLUS_HAS_BEEN_DISABLED_RESTORE_IT_TO_CONTINUE_ENJOYING_THE_FREE_STREAMING_TV_SERVICE:
                    {
                        // The literal must match the resource id character for character. This
                        // method does not check what ResourceHelper.Text returns for an id it does
                        // not know.
                        text_return = ResourceHelper.Text("TV_SID_HOME_CDNOV_QUAVILOR_TV_PLUS_HAS_BEEN_DISABLED_RESTORE_IT_TO_CONTINUE_ENJOYING_THE_FREE_STREAMING_TV_SERVICE");
                        break;
                    }

                case TextType.TV_SID_BCW_CCNOV_RESTORE:
                    {
                        text_return = ResourceHelper.Text("TV_SID_BCW_CCNOV_RESTORE");
                        break;
                    }

                case TextType.TV_SID_TVPLUS_CDFEB_LIVE:
                    {
                        text_return = ResourceHelper.Text("TV_SID_TVPLUS_CDFEB_LIVE");
                        break;
                    }

                case TextType.TV_SID_HOME_MIX_CDNOV_MIN_LEFT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_HOME_MIX_CDNOV_MIN_LEFT");
                        break;
                    }

                case TextType.TV_SID_HOME_MIX_CDNOV_HR_MIN_LEFT:
                    {
                        text_return = ResourceHelper.Text("TV_SID_HOME_MIX_CDNOV_HR_MIN_LEFT");
                        break;
                    }
                case TextType.Radio:
                    {
                        // Radio is also mapped to a differently named id, with the COM_ prefix.
                        text_return = ResourceHelper.Text("COM_SID_RADIO");
                        break;
                    }
                // All members from here to SATELLITE_REGION_7 share one body instead of listing
                // each id as a literal.
                case TextType.ASTRO_108:
                case TextType.BS_CS_CONSOLLIDATED:
                case TextType.COMBO_MODE:
                case TextType.CS:
                case TextType.CS_345:
                case TextType.CS_RESTRICTED:
                case TextType.CS_SAME_POSITION:
                case TextType.CS_SAME_POSITION_BR:
                case TextType.CS_SAME_POSITION_EU:
                case TextType.FREETOAIR_1065:
                case TextType.FREETOAIR_95:
                case TextType.FREETOVIEW_101:
                case TextType.FREETOVIEW_131:
                case TextType.FREE_TO_AIR_OTHERS:
                case TextType.IDS_CHANGE_CHANNEL_POPUP_UNAVAILABLE_WHILE_RECORDING:
                case TextType.MEASAT_919_5:
                case TextType.SATELLITE_BS:
                case TextType.SATELLITE_CS_110:
                case TextType.SATELLITE_CS_110_RESTRICTED:
                case TextType.SATELLITE_CS_345:
                case TextType.SATELLITE_CS_SAME_POSITION:
                case TextType.SATELLITE_DISH_TV_37W:
                case TextType.SATELLITE_DISH_TV_83W:
                case TextType.SATELLITE_DVBS:
                case TextType.SATELLITE_JCSAT:
                case TextType.SATELLITE_OPERATOR_1:
                case TextType.SATELLITE_OPERATOR_2:
                case TextType.SATELLITE_OPERATOR_3:
                case TextType.SATELLITE_OPERATOR_4:
                case TextType.SATELLITE_OPERATOR_5:
                case TextType.SATELLITE_OPERATOR_6:
                case TextType.SATELLITE_OPERATOR_7:
                case TextType.SATELLITE_OPERATOR_8:
                case TextType.SATELLITE_PERFECT_SKYHD:
                case TextType.SATELLITE_REGION_1:
                case TextType.SATELLITE_REGION_2:
                case TextType.SATELLITE_REGION_3:
                case TextType.SATELLITE_REGION_4:
                case TextType.SATELLITE_REGION_5:
                case TextType.SATELLITE_REGION_6:
                case TextType.SATELLITE_REGION_7:
                    {
                        // Enum ToString returns the member name, so TextType.SATELLITE_REGION_3 is
                        // looked up as "SATELLITE_REGION_3". The resource table must contain ids
                        // spelled exactly like these members.
                        text_return = ResourceHelper.Text(type.ToString());
                        break;
                    }
                default:
                    // This branch is reached only for a value outside the declared members, such
                    // as one produced by casting an integer to TextType. The caller then gets an
                    // empty string rather than an exception.
                    text_return = "";
                    break;
            }
            // The result is returned as ResourceHelper.Text produced it; no null check is applied
            // here.
            return text_return;
        }

        /// <summary>
        /// Returns null for null launcher data; otherwise returns a JSON string. Example: a
        /// non-movable entry with source "RF" starts as type "Content". SetLauncherIconNormal
        /// changes the type to "IconTitleLauncher" and sets both icons to the bundled TV device
        /// icon, and the tile ends with default_focus true.
        /// </summary>
        public static string GenerateLauncherIcon(UIDataLauncher launcherData)
        {
            if (null == launcherData)
                return null;

            // The type is chosen before the helpers run so that they can overwrite it.
            // SetLauncherIconNormal replaces it for RF and for HDMI-like sources without an icon,
            // while SetLauncherIconMovable never changes the type.
            UIJsonNoExtension uiJsonObj = new UIJsonNoExtension(GetUIJsonType(launcherData.is_moveable));
            uiJsonObj.title = launcherData.title;
            uiJsonObj.subtitle = launcherData.subtitle;
            // The launcher's own focused icon is copied first and kept unless the source case
            // replaces it. The HDMI-like branch treats a null or empty value here as its signal to
            // choose a category icon.
            uiJsonObj.focused_icon = launcherData.focused_icon;
            uiJsonObj.unfocused_icon = launcherData.focused_icon;

            if (launcherData.is_moveable)
            {
                // The helpers write into uiJsonObj directly and return nothing; the only result is
                // the changed object.
                SetLauncherIconMovable(launcherData.source, ref uiJsonObj);
            }
            else
            {
                // source_category is read only on this non-movable path; the movable helper does
                // not take it.
                SetLauncherIconNormal(launcherData.source, launcherData.source_category, ref uiJsonObj);
            }

            // This is set after the helpers run, so every tile produced here serializes with
            // default_focus true whichever branch ran.
            uiJsonObj.default_focus = true;

            // ToJson also writes the serialized string to the debug log before returning it.
            return uiJsonObj.ToJson();
        }

        /// <summary>
        /// There are only two outcomes: true gives "SourceLauncherMovable" and false gives
        /// "Content". The method is public, so other callers may compare against these exact
        /// strings.
        /// </summary>
        public static string GetUIJsonType(bool movable)
        {
            if (movable)
                return "SourceLauncherMovable";
            else
                return "Content";
        }

        public static void SetLauncherIconNormal(string source, string source_category, ref UIJsonNoExtension uiJsonObj)
        {
            // source must not be null, because ToUpperInvariant is called on it directly and would
            // throw NullReferenceException. Matching ignores case, so "hdmi" and "HDMI" take the
            // same branch.
            switch (source.ToUpperInvariant())
            {
                case "RF":
                    // RF replaces the type and sets both icons to the bundled TV device icon,
                    // discarding any icon the launcher data carried.
                    uiJsonObj.type = "IconTitleLauncher";
                    uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_tv", "PRINCIPLE");
                    uiJsonObj.unfocused_icon = uiJsonObj.focused_icon;
                    break;
                case "TVPLUS":
                    // TV Plus keeps the type from GetUIJsonType and takes different focused and
                    // unfocused icons. Each icon comes from the common service, with a bundled
                    // fallback.
                    uiJsonObj.focused_icon = GetTVPlusLauncherFocusedIcon();
                    uiJsonObj.unfocused_icon = GetTVPlusLauncherUnfocusedIcon();
                    break;
                case "AV": case "COMP": case "HDMI": case "RVU":
                    // AV, COMP, HDMI and RVU keep a non-empty focused icon supplied by the
                    // launcher data. Only a null or empty icon switches the type to
                    // IconTitleLauncher and picks an icon by device category; unfocused_icon is
                    // not touched in this branch.
                    if (null == uiJsonObj.focused_icon || uiJsonObj.focused_icon.Length == 0){
                        uiJsonObj.type = "IconTitleLauncher";
                        // A null or unrecognized category reaches default and gets the cable box
                        // icon. Example: source "hdmi", category "PC" and an empty icon give type
                        // "IconTitleLauncher" with the i_icon_device_m_pc icon.
                        switch (source_category)
                        {
                            case "GAME_CONSOLE":
                                uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_gamepad", "PRINCIPLE");
                                break;
                            case "PC":
                                uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_pc", "PRINCIPLE");
                                break;
                            case "DISC_PLAYER":
                                uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_blueray", "PRINCIPLE");
                                break;
                            case "HOME_THEATER":
                                uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_tvhometheater", "PRINCIPLE");
                                break;
                            case "CABLE_BOX":
                            default:
                                // "CABLE_BOX" shares its body with default, so removing that label
                                // would not change any result.
                                uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_cablebox", "PRINCIPLE");
                                break;
                        }
                    }
                    break;
                case "TVKEY":
                default:
                    // TVKEY and unknown sources leave the object as GenerateLauncherIcon built it:
                    // the launcher's own title and icons, and the type from GetUIJsonType.
                    break;
            }
        }

        public static void SetLauncherIconMovable(string source, ref UIJsonNoExtension uiJsonObj)
        {
            // This has the same non-null requirement and case-insensitive matching as
            // SetLauncherIconNormal, but the type is never changed. It therefore stays
            // "SourceLauncherMovable" when called from GenerateLauncherIcon.
            switch (source.ToUpperInvariant())
            {
                case "RF":
                    // RF uses one bundled TV device icon for both focus states, as the non-movable
                    // RF branch does.
                    uiJsonObj.focused_icon = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_tv", "PRINCIPLE");
                    uiJsonObj.unfocused_icon = uiJsonObj.focused_icon;
                    break;
                case "TVPLUS":
                    // The movable TV Plus tile uses the single source icon for both states rather
                    // than the separate launcher focused and unfocused icons.
                    uiJsonObj.focused_icon = GetTVPlusSourceIcon();
                    uiJsonObj.unfocused_icon = uiJsonObj.focused_icon;
                    break;
                case "TVKEY":
                    // On UIJsonNoExtension, extension is typed object, so a new SourceExtension is
                    // stored and then cast back to set icon_downscale. In this file, only this
                    // branch gives launcher JSON a non-null extension.
                    uiJsonObj.extension = new SourceExtension();
                    ((SourceExtension)uiJsonObj.extension).icon_downscale = true;
                    break;
                case "AV":
                case "COMP":
                case "HDMI":
                case "RVU":
                default:
                    // HDMI-like and unknown sources keep the launcher data's icons unchanged in
                    // movable mode.
                    break;
            }
        }

        public static Tuple<string, string> GetLiveTVSourceResource()
        {
            // Item1 is the localized "COM_SID_TV" text and Item2 is the bundled TV device icon
            // path, the same icon both RF launcher branches use.
            return new Tuple<string, string>(ResourceHelper.Text("COM_SID_TV"), ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_tv", "PRINCIPLE"));
        }

        public static Tuple<string, string> GetTVPlusSourceResource()
        {
            // Item1 is the TV Plus title text. Item2 comes from GetTVPlusSourceIcon, so it follows
            // the same service-first fallback.
            return new Tuple<string, string>(ResourceHelper.Text("TV_SID_QUAVILOR_TV_PLUS"), GetTVPlusSourceIcon());
        }

        public static string GetTVPlusLauncherFocusedIcon()
        {
            string resourcePath = ResourceHelper.GetCommonServiceRsourcePath("TVPlus", CommonResourceService.TVPLUS_LAUNCHER_FOCUSED_ICON);
            // The common resource service's path is used whenever it is non-empty. The bundled
            // webp is used only when the service returns null or an empty string.
            if (string.IsNullOrEmpty(resourcePath))
            {
                // When FSSystemProperty.Resolution equals Image2K, the file is taken from the
                // "LIVE_TV/TVplus/4k/" folder. Every other resolution reads the same file name
                // from "LIVE_TV/TVplus/".
                if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image2K)
                {
                    resourcePath = ResourceHelper.GetResourcePathLiveTV("eden_i_icon_tvplus_f.webp", "LIVE_TV/TVplus/4k/");
                }
                else
                {
                    resourcePath = ResourceHelper.GetResourcePathLiveTV("eden_i_icon_tvplus_f.webp", "LIVE_TV/TVplus/");
                }
            }
            return resourcePath;
        }

        public static string GetTVPlusLauncherUnfocusedIcon()
        {
            // This mirrors GetTVPlusLauncherFocusedIcon with the unfocused service key and the
            // "_n" file name. A change to the folder rule in one method needs the same change in
            // the other.
            string resourcePath = ResourceHelper.GetCommonServiceRsourcePath("TVPlus", CommonResourceService.TVPLUS_LAUNCHER_UNFOCUSED_ICON);
            if (string.IsNullOrEmpty(resourcePath))
            {
                // Folder selection here follows the same Image2K comparison as the focused icon,
                // so both icons of one tile always come from the same folder.
                if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image2K)
                {
                    resourcePath = ResourceHelper.GetResourcePathLiveTV("eden_i_icon_tvplus_n.webp", "LIVE_TV/TVplus/4k/");
                }
                else
                {
                    resourcePath = ResourceHelper.GetResourcePathLiveTV("eden_i_icon_tvplus_n.webp", "LIVE_TV/TVplus/");
                }
            }
            return resourcePath;
        }

        public static string GetTVPlusSourceIcon()
        {
            // The service is asked for a png path, while the fallback is an svg bundled under
            // "SOURCE/", so callers may receive either format.
            string sourceIcon = ResourceHelper.GetCommonServiceRsourcePath("TVPlus", "/icons/Source/source_icon_device_quavilortvplus.png");
            // An empty string is treated the same as null, so a service that answers "" still
            // produces the bundled icon.
            if (string.IsNullOrEmpty(sourceIcon))
            {
                sourceIcon = ResourceHelper.GetResourcePathLiveTV("source_icon_device_quavilortvplus.svg", "SOURCE/");
            }

            return sourceIcon;
        }

    }
}
