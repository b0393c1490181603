/*
 * Turns a received Tizen app control request into a ControlUICommand that says whether to show or
 * hide the virtual remote pad, which category and layout to use, why it is shown and who asked for
 * it. Parse refreshes CEC and AOV state and stores the current source on the KPI logger. It then
 * reads the extra data keys. "type" selects the layout, either directly or, for "NUM_DEFAULT",
 * through an option and number layout pair chosen by source, and the remaining keys adjust the
 * reason, the kind or system flags. ParseCategoryAndLayout tries a fixed chain of string matchers,
 * and the first one that accepts the text wins. Number and option pads are registered with the
 * switch view manager. Many matchers read region, B2B or retail, Valsalin, run-mode and
 * UI-direction state, and some read the source that Parse stored, so Parse must run first.
 */
using System.Runtime.CompilerServices;
using VirtualRemoteControl.Core.Infrastructures;
using Tizen.Applications;
using VirtualRemoteControl.Core.Shared;
using Tizen.TV.FLUX;


[assembly: InternalsVisibleTo("CSharpClientTests")]
namespace VirtualRemoteControl.TizenTV.Utils
{
    /// <summary>
    /// Apart from cached service references this class keeps no fields of its own. The source that
    /// several matchers depend on is kept on the KPI logger and rewritten at the start of each
    /// Parse call.
    /// </summary>
    public class ReceivedAppControlParser
    {
        /// <summary>
        /// Kept so that LaunchRequestLayoutManager and SwitchViewManger are read from the service
        /// manager each time they are used, not once at construction.
        /// </summary>
        private IServiceManager _svcMgr;
        private ILogger _logger;
        /// <summary>
        /// Its Source property is shared state inside this class. Parse writes it, ParseBySource
        /// receives it, and the playback and CTX_WEB matchers read it directly.
        /// </summary>
        private IKPILogger _kpi;
        /// <summary>
        /// Answers the region, feature and run-mode questions the matchers ask. It is queried at
        /// each decision, so one request can see state that another request did not.
        /// </summary>
        private ISystemInfoManager _sysMgr;

        /// <summary>
        /// Copies the logger, KPI logger and system info manager references once. If svcMgr later
        /// hands out different objects for these properties, this parser keeps the ones captured
        /// here.
        /// </summary>
        public ReceivedAppControlParser(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _kpi = _svcMgr.KPILogger;
            _sysMgr = _svcMgr.SystemInfoManager;
        }

        /// <summary>
        /// Handles the source-based "NUM_DEFAULT" path. It asks the layout manager for an option
        /// string and a number string that fit the source, then feeds both to
        /// ParseCategoryAndLayout. Example: suppose the getters return "TV_NO_PVR_Watching" and
        /// "NUM_DEFAULT" on a non-EU, non-Brazil set with no B2B, retail off, no teletext and
        /// left-to-right UI. The option pass sets TV_NO_PVR_Watching with an option category and
        /// registers "option". The number pass then sets NumPad_LIVE, NumericPad and caller
        /// TVVIEWER and registers "number".
        /// </summary>
        private void ParseBySource(SourceKind source, ref ControlUICommand cmd)
        {
            string numberLayout = "";
            string optionLayout = "";

            // Runs before the layout getters and the parsers below, so that later IsValsalin() checks
            // see a value set up for this request.
            _sysMgr.InitializeIsValsalin();
            // Every case, default included, assigns both strings, so both passes below always get
            // a layout name from the layout manager.
            switch (source)
            {
                // HDMI4 shares the default layouts with the audio return channel inputs. HDMI1 to
                // HDMI3 take the external-device layouts below.
                case SourceKind.HDMI4:
                case SourceKind.HDMIARC:
                case SourceKind.HDMIeARC:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetDefaultNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetDefaultOptionLayout();
                    break;
                // Plain HDMI1 to HDMI3, every PC-mode HDMI input including HDMI4_PC, and USB all
                // use the MBR layout pair.
                case SourceKind.HDMI1:
                case SourceKind.HDMI2:
                case SourceKind.HDMI3:
                case SourceKind.HDMI1_PC:
                case SourceKind.HDMI2_PC:
                case SourceKind.HDMI3_PC:
                case SourceKind.HDMI4_PC:
                case SourceKind.USB:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetMbrNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetMbrOptionLayout();
                    break;
                // Only the HDMI_CEC source reaches the CEC pair. ParseLayoutForCategoryPlaybackPad
                // uses the same single-value test through IsCecSource.
                case SourceKind.HDMI_CEC:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetCecNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetCecOptionLayout();
                    break;
                // Channel manager, EPG and PVR player sources each have their own getters. The
                // strings they return are matched later by the CTX and EPG/PVR matchers.
                case SourceKind.ChannelManager:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetChannelMgrNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetChannelMgrOptionLayout();
                    break;
                case SourceKind.Epg:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetEpgNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetEpgOptionLayout();
                    break;
                case SourceKind.PvrPlayer:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetPVRPlayerNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetPVRPlayerOptionLayout();
                    break;
                // The three DTV sources share one number layout. The option getter receives the
                // source itself, so their option layouts may differ.
                case SourceKind.DTVTA:
                case SourceKind.DTVTV:
                case SourceKind.DTVPIP:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetTvViewerNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetTvViewerOptionLayout(source);
                    break;
                // The installed-app number getter is called with true; what that flag selects is
                // decided by the getter.
                case SourceKind.Webapp:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetInstalledAppNumberLayout(true);
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetInstalledAppOptionLayout();
                    break;
                // Both getters take the id of the app focused in multi-view. The id is queried
                // once for each getter call.
                case SourceKind.MultiView:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetMultiViewNumberLayout(_sysMgr.GetMutiViewFocusAppId());
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetMultiViewOptionLayout(_sysMgr.GetMutiViewFocusAppId());
                    break;
                // Any source not named above falls back to the same default pair used by HDMI4 and
                // the ARC inputs.
                default:
                    numberLayout = _svcMgr.LaunchRequestLayoutManager.GetDefaultNumberLayout();
                    optionLayout = _svcMgr.LaunchRequestLayoutManager.GetDefaultOptionLayout();
                    break;
            }

            // Show must be set before parsing. ParseCategoryAndLayout never sets Show itself and
            // only lowers kind to Hide when it meets an unrecognised string.
            cmd.kind = CommandKind.Show;
            // The option layout is parsed first and the number layout second. Both passes write
            // cmd.layout, cmd.category and cmd.caller, so a successful number pass decides the
            // final values, while each pass registers its own pad. If either string is
            // unrecognised, kind ends as Hide even when the other pass matched.
            ParseCategoryAndLayout(optionLayout, ref cmd);
            ParseCategoryAndLayout(numberLayout, ref cmd);

            _logger.Error($"Current Source {source}, Number: {numberLayout}, Option: {optionLayout}");
        }

        /// <summary>
        /// Builds the command for one received app control. If appControl or its extra data is
        /// null, or no known key is present, it returns the starting values below: kind None,
        /// reason CallByApp, caller App and no category, layout or menu item. Keys are applied in
        /// the order type, launch_mode, cmd, skipdone, tts, so "cmd" can override the kind that
        /// "type" produced.
        /// </summary>
        public ControlUICommand Parse(ReceivedAppControl appControl)
        {
            // These system refreshes run on every call, including a null appControl. CEC
            // active-source state is refreshed before the current source is read.
            _sysMgr.CheckCecHasActiveSource();
            // The source is stored on the KPI logger rather than in a local variable, because the
            // playback and CTX_WEB matchers read _kpi.Source directly. It must therefore be set
            // before any parsing below.
            _kpi.Source = _sysMgr.GetCurrentSourceKind();
            _sysMgr.CheckAovMode();
            // The caller gets back every field that no key overwrites. ParseLaunchMode's fallback
            // also gives CallByApp, so an unknown launch_mode leaves the reason unchanged.
            ControlUICommand cmd = new ControlUICommand()
            {
                kind = CommandKind.None,
                showReason = ShowReason.CallByApp,
                caller = CallerKind.App,
                category = CategoryKind.None,
                layout = LayoutKind.None,
                menuItemId = MenuItemId.None
            };


            if (appControl != null)
            {
                _logger.Info("CallerAppId=" + appControl.CallerApplicationId);
                // A present app control can still carry no extra data. In that case nothing beyond
                // the caller id is logged and the starting command is returned.
                AppControl.ExtraDataCollection extraData = appControl.ExtraData;
                if (extraData != null)
                {
                    // Every key and its value are logged before any of them is interpreted, and
                    // each value is read as a string for that purpose.
                    foreach (string key in extraData.GetKeys())
                    {
                        string value = extraData.Get<string>(key);
                        _logger.Info(key + "=" + value);
                    }
                    // Without a "type" key, kind stays None unless "cmd" sets it, and category and
                    // layout stay None.
                    if (extraData.TryGet("type", out string typeText))
                    {
                        // Only the exact text "NUM_DEFAULT" takes the source-based path. Like
                        // every string test in this class, the comparison is case-sensitive.
                        if (typeText == "NUM_DEFAULT")
                        {
                            // Running apps are paused before the layouts are parsed. Within this
                            // class, only this path pauses apps.
                            _sysMgr.PauseAppsBeforeLaunch();
                            ParseBySource(_kpi.Source, ref cmd);
                        }
                        else
                        {
                            // Any other text is parsed as a single layout name. If no matcher
                            // accepts it, ParseCategoryAndLayout turns kind back to Hide.
                            cmd.kind = CommandKind.Show;
                            ParseCategoryAndLayout(typeText, ref cmd);
                        }
                    }
                    if (extraData.TryGet("launch_mode", out string launchModeText))
                    {
                        // Changes only showReason; kind, category and layout keep what the "type"
                        // step produced.
                        cmd.showReason = ParseLaunchMode(launchModeText);
                        
                    }
                    if (extraData.TryGet("cmd", out string cmdText))
                    {
                        // This runs after "type", so "hide" hides a pad that type selected. "show"
                        // sets Show even when type was unknown, leaving category and layout at
                        // None. Any value other than "show" gives Hide.
                        cmd.kind = ParseCommandKind(cmdText);
                        
                    }
                    if (extraData.TryGet("skipdone", out string skipDoneText))
                    {
                        // Acts only when the key is present. The flag is true only for the exact
                        // text "skip", and any other value passes false.
                        _sysMgr.InitializeSkipDone(ParseSkip(skipDoneText));
                    }
                    if (extraData.TryGet("tts", out string ttsText))
                    {
                        // Uses the same rule as "skipdone": only "skip" yields true.
                        _sysMgr.InitializeSkipTts(ParseSkip(ttsText));
                    }
                    _logger.Info($"{cmd}");
                }
            }
            return cmd;
        }

        /// <summary>
        /// Turns the "skipdone" and "tts" values into a flag. A null value compares unequal to
        /// "skip" and so yields false without throwing.
        /// </summary>
        private bool ParseSkip(string text)
        {
            if (text == "skip")
            {
                return true;  
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the "cmd" value. Only "show" gives Show; "hide", unknown text and null all give
        /// Hide, so a malformed value hides the pad rather than showing it.
        /// </summary>
        private CommandKind ParseCommandKind(string text)
        {
            switch (text)
            {
                case "show":
                    return CommandKind.Show; 
                case "hide":
                    return CommandKind.Hide;
                default:
                    return CommandKind.Hide;
            }
        }

        /// <summary>
        /// Tries each matcher in turn and stops at the first that returns true. A matcher writes
        /// cmd.layout only when it accepts the text, so a miss leaves the previous layout in place.
        /// Order settles overlaps: with a Webapp source, the CTX_WEB matchers take "CTX_FULL_NUM"
        /// and "CTX_FULL_OPT" before the CTX_FULL ones can. The solo, colour and playback branches
        /// set only the category and leave the caller as it was.
        /// </summary>
        private void ParseCategoryAndLayout(string text, ref ControlUICommand cmd)
        {
            _logger.Error($"ParseCategoryAndLayout: {text}, {cmd}");
            if (ParseLayoutForCategoryNumericPadSolo(text, ref cmd.layout))
            {
                // Solo number pads keep the caller that Parse started with, or the one an earlier
                // pass set.
                cmd.category = CategoryKind.NumericPadSolo;
            }
            else if(ParseLayoutForCategoryColorPadSolo(text, ref cmd.layout))
            {
                cmd.category = CategoryKind.ColorPadSolo;
            }
            else if (ParseLayoutForCategoryPlaybackPad(text, ref cmd.layout))
            {
                cmd.category = CategoryKind.PlaybackPad;
            }
            else if(ParseNumericLayoutForEPG(text, ref cmd.layout))
            {
                // Numeric branches always set category NumericPad. The caller recorded depends
                // only on which matcher accepted the text.
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.CTX_EPG;
            }
            else if(ParseOptionLayoutForEPG(text, ref cmd.layout))
            {
                // Option branches ask GetCategoryForOption, so the same text gives
                // OptionPadWithColor in CombinedColorMode and OptionPadWithoutColor in
                // SperatedColorMode.
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.CTX_EPG;
            }
            else if(ParseNumericLayoutForPVR(text, ref cmd.layout))
            {
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.CTX_PVR;
            }
            else if(ParseOptionLayoutForPVR(text, ref cmd.layout))
            {
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.CTX_PVR;
            }
            else if(ParseOptionLayoutForTVKey(text, ref cmd.layout))
            {
                // TV key option layouts are tagged with the TV viewer caller, the same caller the
                // TV viewer matchers use further down.
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.TVVIEWER;
            }
            else if(ParseNumericLayoutForCTXCH(text, ref cmd.layout))
            {
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.CTX_CH;
            }
            else if(ParseOptionLayoutForCTXCH(text, ref cmd.layout))
            {
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.CTX_CH;
            }
            else if (ParseNumericLayoutForCTXWEB(text, ref cmd.layout))
            {
                // This branch is reached only with a Webapp source, because its matcher requires
                // one. For the same text with any other source, the CTX_FULL branch below applies.
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.CTX_WEB;
            }
            else if (ParseOptionLayoutForCTXWEB(text, ref cmd.layout))
            {
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.CTX_WEB;
            }
            else if(ParseNumericLayoutForCTXFULL(text, ref cmd.layout))
            {
                // "CTX_FULL_NUM" lands here whenever the source is not Webapp.
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.CTX_FULL;
            }
            else if(ParseOptionLayoutForCTXFULL(text, ref cmd.layout))
            {
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.CTX_FULL;
            }
            else if(ParseNumericLayoutForTVViewer(text, ref cmd.layout))
            {
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.TVVIEWER;
            }
            else if(ParseOptionLayoutForTVViewer(text, ref cmd.layout))
            {
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.TVVIEWER;
            }
            else if(ParseNumericLayoutForMBR(text, ref cmd.layout))
            {
                cmd.category = CategoryKind.NumericPad;
                cmd.caller = CallerKind.MBR;
            }
            else if(ParseOptionLayoutForMBR(text, ref cmd.layout))
            {
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.MBR;
            }
            else if (ParseOptionLayoutForCEC(text, ref cmd.layout))
            {
                // This is the last matcher. "HDMI_CEC" and its two fixed EU names reach it only
                // after every other matcher has declined.
                cmd.category = GetCategoryForOption();
                cmd.caller = CallerKind.HDMI_CEC;
            }
            else
            {
                // No matcher accepted the text, so kind becomes Hide. Category, layout and caller
                // keep what they already held: the starting None values from Parse, or the result
                // of the option pass when ParseBySource runs the number pass.
                _logger.Error("unknow " + text);
                cmd.kind = CommandKind.Hide;
            }
            // Only number and option pads are registered with the switch view manager, under the
            // keys "number" and "option". The solo, colour, playback and None categories register
            // nothing.
            switch (cmd.category)
            {
                case CategoryKind.NumericPad:
                    // Registers the category and layout chosen above under "number". In
                    // ParseBySource the option pass uses the "option" key, so one request can
                    // register both pads.
                    _svcMgr.SwitchViewManger.AddLayoutKind("number", new MainPadLayout { category = cmd.category, layoutKind = cmd.layout});
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    _svcMgr.SwitchViewManger.AddLayoutKind("option", new MainPadLayout { category = cmd.category, layoutKind = cmd.layout });
                    break;
                default:
                    break;
            }

            _logger.Info($"convert {text} to category={cmd.category}, layout={cmd.layout}");
        }

        /// <summary>
        /// Handles "playback" and "playback_data_service". For "playback", the pad is given only
        /// for a CEC source, for Webapp, for HDMI1 to HDMI3 and their PC variants, or while MHEG is
        /// running. Any other source returns false. Example: with source HDMI4 and MHEG not
        /// running, the method returns false, no later matcher accepts "playback", and kind becomes
        /// Hide.
        /// </summary>
        private bool ParseLayoutForCategoryPlaybackPad(string text, ref LayoutKind layout)
        {
            _logger.Info($"convert {text}, layout={layout}");
            bool result = true;
            switch (text)
            {
                case "playback":
                    // CEC sources are tested before the list below. Both branches pick the same
                    // layouts: KR and US regions get the set-top-box variant and all others get
                    // the common one.
                    if (IsCecSource(_kpi.Source))
                    {
                        if (_sysMgr.IsRegionKRUS())
                        {
                            layout = LayoutKind.PlaybackPad_ExternalDevice_STBUSKR;
                        }
                        else
                        {
                            layout = LayoutKind.PlaybackPad_ExternalDevice_Common;
                        }
                        // Passes false to the first-launch status. The colour pad does the same,
                        // but the data service variant does not touch it.
                        _sysMgr.InitializeFirstLaunchStatus(false);
                    }
                    else if (_kpi.Source == SourceKind.Webapp || _kpi.Source == SourceKind.HDMI2 || _kpi.Source == SourceKind.HDMI3 || _kpi.Source == SourceKind.HDMI1_PC || _kpi.Source == SourceKind.HDMI2_PC || _kpi.Source == SourceKind.HDMI3_PC || _kpi.Source == SourceKind.HDMI1 || _sysMgr.IsMhegRunning())
                    {
                        if (_sysMgr.IsRegionKRUS())
                        {
                            layout = LayoutKind.PlaybackPad_ExternalDevice_STBUSKR;
                        }
                        else
                        {
                            layout = LayoutKind.PlaybackPad_ExternalDevice_Common;
                        }
                        _sysMgr.InitializeFirstLaunchStatus(false);
                    }
                    else
                    {
                        result = false;
                    }
                    break;
                // Unlike "playback", this name does not depend on the source and always succeeds.
                case "playback_data_service":
                    // IsValsalin() gives the solo data service pad. All others get the number pad
                    // variant.
                    if (_sysMgr.IsValsalin())
                    {
                        layout = LayoutKind.PlaybackPad_DataService_Valsalin;
                    }
                    else
                    {
                        layout = LayoutKind.PlaybackPad_DataService_Common;
                    }
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }


        /// <summary>
        /// Accepts only "color". Region alone picks the layout, EU or not EU, with no source, B2B
        /// or run-mode check, and the first-launch status is set to false.
        /// </summary>
        private bool ParseLayoutForCategoryColorPadSolo(string text, ref LayoutKind layout)
        {
            bool result = true;
            if (text == "color")
            {
                if (_sysMgr.IsRegionEU())
                {
                    layout = LayoutKind.ColorPad_EU_Solo;
                }
                else
                {
                    layout = LayoutKind.ColorPad_NotEU_Solo;
                }
                _sysMgr.InitializeFirstLaunchStatus(false);
            }
            else
            {
                result = false;
            }
            _logger.Info($"{result}");
            return result;
        }

        private bool ParseLayoutForCategorySettingPad(string text, ref LayoutKind layout)
        {
            bool result = true;
            if (text == "SETTING")
            {
                layout = LayoutKind.SettingPad;
            }
            else
            {
                result = false;
            }
            _logger.Info($"{result}");
            return result;
        }

        private bool ParseNumericLayoutForTest(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                case "NUM_LIVE":
                    layout = LayoutKind.NumPad_LIVE;
                    break;
                case "NUM_LIVE_TTX":
                    layout = LayoutKind.NumPad_TTXSupport;
                    break;
                case "NUM_EXT":
                    layout = LayoutKind.NumPad_Ext;
                    break;
                case "NUM_DEFAULT":
                    if (_sysMgr.IsTTXSupport())
                    {
                        layout = LayoutKind.NumPad_TTXSupport;
                    }
                    else
                    {
                        layout = LayoutKind.NumPad_LIVE;
                    }
                    break;
                case "NUM_DEFAULT_EU":
                    layout = LayoutKind.NumPad_Default_EU;
                    break;
                case "NUM_WEBAPP":
                    layout = LayoutKind.NumPad_WebApp;
                    break;
                case "MBR_NUM_DEFAULT":
                    layout = LayoutKind.NumPad_Ext;
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Accepts only "NUM_DEFAULT". UI direction is tested before teletext support, which gives
        /// four outcomes: NumPad_TTXSupport_RTL, NumPad_LIVE_RTL, NumPad_TTXSupport or NumPad_LIVE.
        /// No earlier matcher in the chain accepts "NUM_DEFAULT", so this one always decides it.
        /// </summary>
        private bool ParseNumericLayoutForTVViewer(string text, ref LayoutKind layout)
        {
            bool result = false;

            if (text == "NUM_DEFAULT")
            {
                if (IsRTL()) {
                    _logger.Info("RTL");
                    if( _sysMgr.IsTTXSupport() )
                    {
                        layout = LayoutKind.NumPad_TTXSupport_RTL;
                    }
                    else
                    {
                        layout = LayoutKind.NumPad_LIVE_RTL;
                    }
                }
                else if (_sysMgr.IsTTXSupport())
                {
                    layout = LayoutKind.NumPad_TTXSupport;
                }
                else
                {
                    layout = LayoutKind.NumPad_LIVE;
                }            
                result = true;

            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Accepts only "MBR_NUM_DEFAULT". The layout depends on UI direction alone, with no region
        /// or teletext check, and the caller is then set to MBR.
        /// </summary>
        private bool ParseNumericLayoutForMBR(string text, ref LayoutKind layout)
        {
            bool result = false;

            if (text == "MBR_NUM_DEFAULT")
            {
                if( IsRTL() ) {
                    _logger.Info("RTL");
                    layout = LayoutKind.NumPad_Ext_RTL;
                }
                else {
                    // launch number priority
                    layout = LayoutKind.NumPad_Ext;
                }
                result = true;

            }
            _logger.Info($"{result}");

            return result;
        }

        private bool ParseLayoutForSettingPadSolo(string text, ref LayoutKind layout)
        {
            bool result = false;
            if (_svcMgr.SystemInfoManager.GetRunModeKind() == RunModeKind.SperatedColorMode && _svcMgr.SystemInfoManager.IsTVAccessOn())
            {
                result = true;
            }
            _logger.Info($"{result}");
            return result;
        }

        /// <summary>
        /// First matcher in the chain. Several spellings map to the same solo layout; for example
        /// "NUM_ZIP", "NumPad_ZIP" and "number_zip" all give NumPadSolo_ZIP. No system state is
        /// consulted.
        /// </summary>
        private bool ParseLayoutForCategoryNumericPadSolo(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {   
                case "NUM_IP":
                case "NumPad_IP":
                    layout = LayoutKind.NumPadSolo_IP;
                    break;
                case "NUM_PIN":
                case "NumPad_PIN":
                    layout = LayoutKind.NumPadSolo_PIN;
                    break;
                case "number_zip":
                case "NUM_ZIP":
                case "NumPad_ZIP":
                    layout = LayoutKind.NumPadSolo_ZIP;
                    break;
                case "NUM_SPIN":
                case "NumPad_SpinCtrl":
                    layout = LayoutKind.NumPadSolo_SpinCtrl;
                    break;
                case "NumPad_Date_Time":
                    layout = LayoutKind.NumPadSolo_Date_Time;
                    break;
                case "NumPad_BasicPicker":
                    layout = LayoutKind.NumPadSolo_BasicPicker;
                    break;
                default:
                    result = false;
                    break;
            }
            _logger.Info($"{result}");
            return result;
        }

        private bool ParseSecureLayoutForTest(string text, ref LayoutKind layout)
        {
            bool result = false;
            if (text == "secure")
            {
                layout = LayoutKind.SecureNumPad;
                result = true;
            }
            _logger.Info($"{result}");
            return result;
        }

        /// <summary>
        /// A direct table from name to layout. Each accepted string selects the LayoutKind of the
        /// same name, with no region, mode or source check, so the region choice travels in the
        /// string itself.
        /// </summary>
        private bool ParseOptionLayoutForMBR(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                case "MBR_OPT_DEFAULT_US":
                    layout = LayoutKind.MBR_OPT_DEFAULT_US;
                    break;
                case "MBR_OPT_DEFAULT_KR":
                    layout = LayoutKind.MBR_OPT_DEFAULT_KR;
                    break;
                case "MBR_OPT_DEFAULT_EU":
                    layout = LayoutKind.MBR_OPT_DEFAULT_EU;
                    break;
                case "MBR_OPT_DEFAULT":
                    layout = LayoutKind.MBR_OPT_DEFAULT;
                    break;
                case "DirecTV_Content":
                    layout = LayoutKind.DirecTV_Content;
                    break;
                case "DirecTV_UI":
                    layout = LayoutKind.DirecTV_UI;
                    break;
                case "S3377_EPG":
                    layout = LayoutKind.S3377_EPG;
                    break;
                case "Dish":
                    layout = LayoutKind.Dish;
                    break;
                case "ATT":
                    layout = LayoutKind.ATT;
                    break;
                case "Verizon":
                    layout = LayoutKind.Verizon;
                    break;
                case "OllehTV_C5248":
                    layout = LayoutKind.OllehTV_C5248;
                    break;
                case "C5248_Content":
                    layout = LayoutKind.C5248_Content;
                    break;
                case "C5248_UI_Color":
                    layout = LayoutKind.C5248_UI_Color;
                    break;
                case "C5248_UI_No_Color":
                    layout = LayoutKind.C5248_UI_No_Color;
                    break;
                case "OllehTV_C3478":
                    layout = LayoutKind.OllehTV_C3478;
                    break;
                case "C3478_Content":
                    layout = LayoutKind.C3478_Content;
                    break;
                case "C3478_UI":
                    layout = LayoutKind.C3478_UI;
                    break;
                case "MBR_OPT_BD_DEFAULT":
                    layout = LayoutKind.MBR_OPT_BD_DEFAULT;
                    break;
                case "MBR_OPT_UHD_BD_DEFAULT":
                    layout = LayoutKind.MBR_OPT_UHD_BD_DEFAULT;
                    break;
                case "MBR_OPT_HTS_DEFAULT":
                    layout = LayoutKind.MBR_OPT_HTS_DEFAULT;
                    break;
                case "MBR_OPT_XBOX":
                    layout = LayoutKind.MBR_OPT_XBOX;
                    break;
                case "MBR_OPT_OTHERS":
                    layout = LayoutKind.MBR_OPT_OTHERS;
                    break;
                default:
                    result = false;
                    break;
            }
            _logger.Info($"{result}");
            return result;
        }

        /// <summary>
        /// Combined and None colour modes get the full option pad, the other two the half pad. Any
        /// other run mode is logged and falls back to half.
        /// </summary>
        private CategoryKind GetCategoryForOption()
        {
            // The run mode is read on every call, so the option category follows the current mode
            // rather than a value fixed at construction.
            RunModeKind runMode = _sysMgr.GetRunModeKind();
            switch (runMode)
            {
                case RunModeKind.CombinedColorMode:
                    return CategoryKind.OptionPadWithColor;
                case RunModeKind.SperatedColorMode:
                    return CategoryKind.OptionPadWithoutColor;
                case RunModeKind.NoneColorMode:
                    return CategoryKind.OptionPadWithColor;
                case RunModeKind.CombinedColorModeInEUAUNZNL:
                    return CategoryKind.OptionPadWithoutColor;
            }

            _logger.Error($"{runMode}");
            return CategoryKind.OptionPadWithoutColor;
        }

        /// <summary>
        /// For both names the layout depends on region: EU, split by IsValsalin(), then Brazil, then
        /// US as the fallback. "TV_NO_PVR_Watching" also picks a B2B variant when B2B is supported
        /// or retail mode is on.
        /// </summary>
        private bool ParseOptionLayoutForTVViewer(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                // Example: B2B unsupported, retail off, region EU and IsValsalin() false give
                // TV_NO_PVR_Watching_EU. Turning retail mode on gives
                // TV_NO_PVR_Watching_EU_B2B_Retail.
                case "TV_NO_PVR_Watching":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_NO_PVR_Watching_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_NO_PVR_Watching_EU_B2B_Retail;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_NO_PVR_Watching_Brazil_B2B_Retail;
                        }
                        else { // US
                            layout = LayoutKind.TV_NO_PVR_Watching_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_NO_PVR_Watching_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_NO_PVR_Watching_EU;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_NO_PVR_Watching_Brazil;
                        }
                        else
                        {   // US
                            layout = LayoutKind.TV_NO_PVR_Watching;
                        }
                    }
                    break;
                // Unlike the name above, this name has no B2B or retail branch and no Brazil case.
                // Every region that is not EU gets TV_TV_Plus_Watching.
                case "TV_Plus_Watching":
                    if (_sysMgr.IsRegionEU())
                    {
                        if (_sysMgr.IsValsalin())
                        {   // HHP Valsalin
                            layout = LayoutKind.TV_TV_Plus_Watching_EU_VALSALIN;
                        }
                        else
                        {   // EU
                            layout = LayoutKind.TV_TV_Plus_Watching_EU;
                        }
                    }
                    else { // US
                        layout = LayoutKind.TV_TV_Plus_Watching;
                    }
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Playback button support decides which family of CEC option layouts is used for
        /// "HDMI_CEC". The EU and Valsalin names are fixed and skip that check.
        /// </summary>
        private bool ParseOptionLayoutForCEC(string text, ref LayoutKind layout)
        {
            bool result = true;

            switch (text)
            {
                // Example: a non-EU set that supports playback buttons gives HDMI_CEC_PlayBack;
                // without that support it gives HDMI_CEC.
                case "HDMI_CEC":
                    // Region splits inside each branch: EU by IsValsalin(), anything else as US.
                    if (_sysMgr.IsPlayBackBtnSupport())
                    {
                        if(_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.HDMI_CEC_EU_VALSALIN_PlayBack;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.HDMI_CEC_EU_PlayBack;
                            }
                        }
                        else
                        {   // US
                            layout = LayoutKind.HDMI_CEC_PlayBack;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin  
                                layout = LayoutKind.HDMI_CEC_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.HDMI_CEC_EU;
                            }
                        }
                        else
                        {   // US
                            layout = LayoutKind.HDMI_CEC;
                        }
                    }
                    break;
                // The explicit EU names skip both the playback-support check and the Valsalin
                // check and always give their fixed layout.
                case "HDMI_CEC_EU":
                    layout = LayoutKind.HDMI_CEC_EU;
                    break;
                case "HDMI_CEC_EU_VALSALIN":
                    layout = LayoutKind.HDMI_CEC_EU_VALSALIN;
                    break;

                default:
                    result = false;
                    break;

            }

            _logger.Info($"{result}");
            return result;
        }

        private bool ParseOptionLayoutForTest(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                case "TV_NO_PVR_Watching":
                    layout = LayoutKind.TV_NO_PVR_Watching;
                    break;
                case "TV_PVR_Watching":
                    layout = LayoutKind.TV_PVR_Watching;
                    break;
                case "TV_PVR_Watching_Brazil":
                    layout = LayoutKind.TV_PVR_Watching_Brazil;
                    break;
                case "TV_PVR_Watching_EU":
                    layout = LayoutKind.TV_PVR_Watching_EU;
                    break;
                case "TV_PVR_Recording":
                    layout = LayoutKind.TV_PVR_Recording;
                    break;
                case "TV_PVR_Recording_Brazil":
                    layout = LayoutKind.TV_PVR_Recording_Brazil;
                    break;
                case "TV_PVR_Recording_EU":
                    layout = LayoutKind.TV_PVR_Recording_EU;
                    break;
                case "TV_PVR_Timeshifting":
                    layout = LayoutKind.TV_PVR_Timeshifting;
                    break;
                case "TV_PVR_Timeshifting_Brazil":
                    layout = LayoutKind.TV_PVR_Timeshifting_Brazil;
                    break;
                case "TV_PVR_Timeshifting_EU":
                    layout = LayoutKind.TV_PVR_Timeshifting_EU;
                    break;
                case "TV_Plus_Watching":
                    if (_sysMgr.IsRegionEU())
                    {
                        layout = LayoutKind.TV_TV_Plus_Watching_EU;
                    }
                    else { // US
                        layout = LayoutKind.TV_TV_Plus_Watching; 
                    }
                    break;
                case "TV_TV_Plus_Watching":
                    layout = LayoutKind.TV_TV_Plus_Watching; 
                    break;
                case "TV_TV_Plus_Watching_EU":
                    layout = LayoutKind.TV_TV_Plus_Watching_EU; 
                    break;
                case "EPG_OPT_DEFAULT_1ANTENNA":
                    layout = LayoutKind.EPG_OPT_DEFAULT_1ANTENNA;
                    break;
                case "EPG_OPT_EU_1ANTENNA":
                    layout = LayoutKind.EPG_OPT_EU_1ANTENNA; 
                    break;
                case "EPG_OPT_EU_1ANTENNA_VALSALIN":
                    layout = LayoutKind.EPG_OPT_EU_1ANTENNA_VALSALIN; 
                    break;
                case "EPG_OPT_DEFAULT_2ANTENNA":
                    layout = LayoutKind.EPG_OPT_DEFAULT_2ANTENNA;
                    break;
                case "EPG_OPT_EU_2ANTENNA":
                    layout = LayoutKind.EPG_OPT_EU_2ANTENNA; 
                    break;
                case "EPG_OPT_EU_2ANTENNA_VALSALIN":
                    layout = LayoutKind.EPG_OPT_EU_2ANTENNA_VALSALIN; 
                    break;
                case "HDMI_CEC":
                    if (_sysMgr.IsRegionEU())
                    {
                        if (_sysMgr.IsValsalin())
                        {   // HHP Valsalin
                            layout = LayoutKind.HDMI_CEC_EU_VALSALIN;
                        }
                        else
                        {   // EU
                            layout = LayoutKind.HDMI_CEC_EU;
                        }
                    }
                    else
                    {   // US
                        layout = LayoutKind.HDMI_CEC;
                    }
                    break;
                case "HDMI_CEC_EU":
                    layout = LayoutKind.HDMI_CEC_EU;
                    break;
                case "HDMI_CEC_EU_VALSALIN":
                    layout = LayoutKind.HDMI_CEC_EU_VALSALIN;
                    break;

                case "OPT_DEFAULT":
                    layout = LayoutKind.OPT_DEFAULT;
                    break;
                case "OPT_DEFAULT_EU":
                    layout = LayoutKind.OPT_DEFAULT_EU;
                    break;

                case "OPT_DEFAULT_EU_VALSALIN":
                    layout = LayoutKind.OPT_DEFAULT_EU_VALSALIN;
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Both names follow the tree of B2B or retail, then EU split by IsValsalin(). There is no
        /// Brazil branch, so every region that is not EU gets the DEFAULT layouts.
        /// "EPG_OPT_DEFAULT" selects the 1ANTENNA family and "EPG_OPT_ANTENNA" the 2ANTENNA family.
        /// Example: "EPG_OPT_ANTENNA" on an EU set with retail on and IsValsalin() false gives
        /// EPG_OPT_EU_2ANTENNA_B2B_Retail.
        /// </summary>
        private bool ParseOptionLayoutForEPG(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                case "EPG_OPT_DEFAULT":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.EPG_OPT_EU_1ANTENNA_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.EPG_OPT_EU_1ANTENNA_B2B_Retail;
                            }
                        }
                        else
                        {   // US
                            layout = LayoutKind.EPG_OPT_DEFAULT_1ANTENNA_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.EPG_OPT_EU_1ANTENNA_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.EPG_OPT_EU_1ANTENNA;
                            }
                        }
                        else
                        {   // US
                            layout = LayoutKind.EPG_OPT_DEFAULT_1ANTENNA;
                        }
                    }
                    break;
                case "EPG_OPT_ANTENNA":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.EPG_OPT_EU_2ANTENNA_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.EPG_OPT_EU_2ANTENNA_B2B_Retail;
                            }
                        }
                        else
                        {   // US
                            layout = LayoutKind.EPG_OPT_DEFAULT_2ANTENNA_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.EPG_OPT_EU_2ANTENNA_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.EPG_OPT_EU_2ANTENNA;
                            }
                        }
                        else
                        {   // US
                            layout = LayoutKind.EPG_OPT_DEFAULT_2ANTENNA;
                        }
                    }
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Accepts only "CTX_EPG_NUM" and gives the live number pad, mirrored for right-to-left UI,
        /// with no teletext or region check. ParseCategoryAndLayout then sets caller CTX_EPG.
        /// </summary>
        private bool ParseNumericLayoutForEPG(string text, ref LayoutKind layout)
        {
            bool result = false;
            if (text == "CTX_EPG_NUM")
            {
                if (IsRTL())
                {
                    _logger.Info("RTL");
                    layout = LayoutKind.NumPad_LIVE_RTL;
                }
                else
                {
                    layout = LayoutKind.NumPad_LIVE;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Same shape as the EPG number matcher; only the accepted text "CTX_PVR_NUM" and the
        /// caller set afterwards, CTX_PVR, differ.
        /// </summary>
        private bool ParseNumericLayoutForPVR(string text, ref LayoutKind layout)
        {
            bool result = false;
            if (text == "CTX_PVR_NUM")
            {
                if (IsRTL())
                {
                    _logger.Info("RTL");
                    layout = LayoutKind.NumPad_LIVE_RTL;
                }
                else
                {
                    layout = LayoutKind.NumPad_LIVE;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Each PVR state follows the same tree. B2B or retail picks the B2B family. Then EU splits
        /// by IsValsalin(), Brazil gets its own layout, and everything else gets US.
        /// </summary>
        private bool ParseOptionLayoutForPVR(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                // Example: retail off, no B2B and region Brazil give TV_PVR_Watching_Brazil. The
                // same set with retail on gives TV_PVR_Watching_Brazil_B2B_Retail.
                case "TV_PVR_Watching":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_PVR_Watching_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_PVR_Watching_EU_B2B_Retail;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_PVR_Watching_Brazil_B2B_Retail;
                        }
                        else { // US
                            layout = LayoutKind.TV_PVR_Watching_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_PVR_Watching_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_PVR_Watching_EU;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_PVR_Watching_Brazil;
                        }
                        else { // US
                            layout = LayoutKind.TV_PVR_Watching;
                        }
                    }
                    break;
                case "TV_PVR_Recording":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_PVR_Recording_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_PVR_Recording_EU_B2B_Retail;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_PVR_Recording_Brazil_B2B_Retail;
                        }
                        else { // US
                            layout = LayoutKind.TV_PVR_Recording_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   //HHP Valsalin
                                layout = LayoutKind.TV_PVR_Recording_EU_VALSALIN;
                            }
                            else
                            {   //EU
                                layout = LayoutKind.TV_PVR_Recording_EU;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   //Brazil
                            layout = LayoutKind.TV_PVR_Recording_Brazil;
                        }
                        else { //US
                            layout = LayoutKind.TV_PVR_Recording;
                        }
                    }
                    break;
                case "TV_PVR_Timeshifting":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   //HHP Valsalin
                                layout = LayoutKind.TV_PVR_Timeshifting_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   //EU
                                layout = LayoutKind.TV_PVR_Timeshifting_EU_B2B_Retail;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   //Brazil
                            layout = LayoutKind.TV_PVR_Timeshifting_Brazil_B2B_Retail;
                        }
                        else { //US
                            layout = LayoutKind.TV_PVR_Timeshifting_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   //HHP Valsalin
                                layout = LayoutKind.TV_PVR_Timeshifting_EU_VALSALIN;
                            }
                            else
                            {   //EU
                                layout = LayoutKind.TV_PVR_Timeshifting_EU;
                            }
                        }
                        else if (_sysMgr.IsRegionBrazil())
                        {   //Brazil
                            layout = LayoutKind.TV_PVR_Timeshifting_Brazil;
                        }
                        else { //US
                            layout = LayoutKind.TV_PVR_Timeshifting;
                        }
                    }
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Follows the same tree as ParseOptionLayoutForPVR for four TV key names: B2B or retail
        /// first, then EU split by IsValsalin(), then Brazil, with everything else as US. Results
        /// are tagged with caller TVVIEWER, not CTX_PVR.
        /// </summary>
        private bool ParseOptionLayoutForTVKey(string text, ref LayoutKind layout)
        {
            bool result = true;
            switch (text)
            {
                case "TV_TVKey_NO_PVR_Watching":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_NO_PVR_Watching_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_NO_PVR_Watching_EU_B2B_Retail;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   //Brazil
                            layout = LayoutKind.TV_TVKey_NO_PVR_Watching_Brazil_B2B_Retail;
                        }
                        else { //US
                            layout = LayoutKind.TV_TVKey_NO_PVR_Watching_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_NO_PVR_Watching_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_NO_PVR_Watching_EU;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   //Brazil
                            layout = LayoutKind.TV_TVKey_NO_PVR_Watching_Brazil;
                        }
                        else { //US
                            layout = LayoutKind.TV_TVKey_NO_PVR_Watching;
                        }
                    }
                    break;
                case "TV_TVKey_PVR_Watching":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_PVR_Watching_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_PVR_Watching_EU_B2B_Retail;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_TVKey_PVR_Watching_Brazil_B2B_Retail;
                        }
                        else { // US
                            layout = LayoutKind.TV_TVKey_PVR_Watching_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_PVR_Watching_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_PVR_Watching_EU;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_TVKey_PVR_Watching_Brazil;
                        }
                        else { // US
                            layout = LayoutKind.TV_TVKey_PVR_Watching;
                        }
                    }
                    break;
                case "TV_TVKey_PVR_Recording":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_PVR_Recording_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_PVR_Recording_EU_B2B_Retail;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_TVKey_PVR_Recording_Brazil_B2B_Retail;
                        }
                        else { // US
                            layout = LayoutKind.TV_TVKey_PVR_Recording_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_PVR_Recording_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_PVR_Recording_EU;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_TVKey_PVR_Recording_Brazil;
                        }
                        else { // US
                            layout = LayoutKind.TV_TVKey_PVR_Recording;
                        }
                    }
                    break;
                case "TV_TVKey_PVR_Timeshifting":
                    if (_sysMgr.IsB2BSupport() || _sysMgr.IsRetailMode())
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_PVR_Timeshifting_EU_VALSALIN_B2B_Retail;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_PVR_Timeshifting_EU_B2B_Retail;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_TVKey_PVR_Timeshifting_Brazil_B2B_Retail;
                        }
                        else { // US
                            layout = LayoutKind.TV_TVKey_PVR_Timeshifting_B2B_Retail;
                        }
                    }
                    else
                    {
                        if (_sysMgr.IsRegionEU())
                        {
                            if (_sysMgr.IsValsalin())
                            {   // HHP Valsalin
                                layout = LayoutKind.TV_TVKey_PVR_Timeshifting_EU_VALSALIN;
                            }
                            else
                            {   // EU
                                layout = LayoutKind.TV_TVKey_PVR_Timeshifting_EU;
                            }
                        }
                        else if(_sysMgr.IsRegionBrazil())
                        {   // Brazil
                            layout = LayoutKind.TV_TVKey_PVR_Timeshifting_Brazil;
                        }
                        else { // US
                            layout = LayoutKind.TV_TVKey_PVR_Timeshifting;
                        }
                    }
                    break;
                default:
                    result = false;
                    break;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Receives "CTX_FULL_OPT" only after the CTX_WEB option matcher has declined it, that is
        /// when the source is not Webapp. It picks the generic option layout by EU and Valsalin,
        /// with no B2B or Brazil case.
        /// </summary>
        private bool ParseOptionLayoutForCTXFULL(string text, ref LayoutKind layout)
        {
            bool result = false;
            if( text == "CTX_FULL_OPT" )
            {
                if (_sysMgr.IsRegionEU())
                {
                    if (_sysMgr.IsValsalin())
                    {
                        layout = LayoutKind.OPT_DEFAULT_EU_VALSALIN;
                    }
                    else
                    {
                        layout = LayoutKind.OPT_DEFAULT_EU;
                    }
                }
                else
                {
                    layout = LayoutKind.OPT_DEFAULT;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Receives "CTX_FULL_NUM" only when the source is not Webapp. UI direction is tested first
        /// and each direction is split by EU, giving NumPad_Default_EU_RTL, NumPad_Default_RTL,
        /// NumPad_Default_EU or NumPad_Default.
        /// </summary>
        private bool ParseNumericLayoutForCTXFULL(string text, ref LayoutKind layout)
        {
            bool result = false;
     
            if (text == "CTX_FULL_NUM")
            {            
                if (IsRTL())
                {
                    _logger.Info("RTL");
                    if (_sysMgr.IsRegionEU())
                        layout = LayoutKind.NumPad_Default_EU_RTL;
                    else
                        layout = LayoutKind.NumPad_Default_RTL;
                }
                else if (_sysMgr.IsRegionEU())
                {
                    layout = LayoutKind.NumPad_Default_EU;
                }
                else
                { // US
                    layout = LayoutKind.NumPad_Default;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Accepts only "CTX_CH_NUM" and gives the live number pad, mirrored for right-to-left UI,
        /// the same result as the EPG and PVR number matchers.
        /// </summary>
        private bool ParseNumericLayoutForCTXCH(string text, ref LayoutKind layout)
        {
            bool result = false;             
            if (text == "CTX_CH_NUM")
            {
                if (IsRTL())
                {
                    _logger.Info("RTL");
                    layout = LayoutKind.NumPad_LIVE_RTL;
                }
                else
                {
                    layout = LayoutKind.NumPad_LIVE;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Uses the same EU and Valsalin split and the same three layouts as the CTX_FULL and
        /// CTX_WEB option matchers; only the caller recorded afterwards, CTX_CH, differs.
        /// </summary>
        private bool ParseOptionLayoutForCTXCH(string text, ref LayoutKind layout)
        {
            bool result = false;
            if (text == "CTX_CH_OPT")
            {
                if (_sysMgr.IsRegionEU())
                {
                    if (_sysMgr.IsValsalin())
                    {
                        layout = LayoutKind.OPT_DEFAULT_EU_VALSALIN;
                    }
                    else
                    {
                        layout = LayoutKind.OPT_DEFAULT_EU;
                    }
                }
                else
                {
                    layout = LayoutKind.OPT_DEFAULT;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }


        /// <summary>
        /// Takes "CTX_FULL_NUM" only while the source stored by Parse is Webapp. The same text
        /// therefore gives the web app number pad there and the CTX_FULL default pad everywhere
        /// else.
        /// </summary>
        private bool ParseNumericLayoutForCTXWEB(string text, ref LayoutKind layout)
        {
            bool result = false;

            if (text == "CTX_FULL_NUM" && (_kpi.Source == SourceKind.Webapp))
            {
                if (IsRTL())
                {
                    _logger.Info("RTL");
                    layout = LayoutKind.NumPad_WebApp_RTL;
                }
                else
                {
                    layout = LayoutKind.NumPad_WebApp;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// Uses the same Webapp condition as the number matcher above. Its layouts match the
        /// CTX_FULL option matcher, so for "CTX_FULL_OPT" the source changes only the caller,
        /// CTX_WEB instead of CTX_FULL.
        /// </summary>
        private bool ParseOptionLayoutForCTXWEB(string text, ref LayoutKind layout)
        {
            bool result = false;
            if (text == "CTX_FULL_OPT" && _kpi.Source == SourceKind.Webapp)
            {
                if (_sysMgr.IsRegionEU())
                {
                    if (_sysMgr.IsValsalin())
                    {
                        layout = LayoutKind.OPT_DEFAULT_EU_VALSALIN;
                    }
                    else
                    {
                        layout = LayoutKind.OPT_DEFAULT_EU;
                    }
                }
                else
                {
                    layout = LayoutKind.OPT_DEFAULT;
                }
                result = true;
            }

            _logger.Info($"{result}");

            return result;
        }

        /// <summary>
        /// The more, display-number and colour keys only give a key reason in CombinedColorMode. In any
        /// other mode they give REASON_INVALID. Unknown text gives REASON_NONE.
        /// </summary>
        private ShowReason ParseLaunchMode(string text)
        {
            ShowReason reason;
            switch (text)
            {
                case "display_number-more_key":
                case "more_key":
                case "color_key":
                    // The three key names share one outcome, so later code cannot tell which of
                    // them opened the pad.
                    if (_sysMgr.GetRunModeKind() == RunModeKind.CombinedColorMode)
                    {
                         reason = ShowReason.DigitColorButtonInitial;
                    }
                    else
                    {
                        reason = ShowReason.REASON_INVALID;
                    }
                    break;
                // The colour-only and playback keys map straight to their reasons without any
                // run-mode check.
                case "mycolor_key":
                    reason = ShowReason.ColorButton;
                    break;
                case "playback_key":
                    reason = ShowReason.PlayPauseButton;
                    break;
                default:
                    // Any other text, null included, falls here and gives the same CallByApp
                    // reason that Parse starts with.
                    reason = ShowReason.CallByApp;
                    break;
            }

            _logger.Info($"convert {text} to {reason}");

            return reason;
        }

        /// <summary>
        /// True only for HDMI_CEC; the ARC and eARC sources do not count as CEC here.
        /// </summary>
        private bool IsCecSource(SourceKind source)
        {
            return (source == SourceKind.HDMI_CEC);
        }

        /// <summary>
        /// Reads the platform UI direction on every call, so a direction change takes effect on the
        /// next parse without rebuilding this parser.
        /// </summary>
        private bool IsRTL() {
            return SystemProperty.Instance.UIDirection == UIDirection.RTL;
        }
    }
}
