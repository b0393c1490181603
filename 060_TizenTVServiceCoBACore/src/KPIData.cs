using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Define a TC number, reference file path, parameter data of KPI
    /// </summary>
    class KPIData
    {
        /// <summary>
        /// Define a type of TC number, when new TC number is required, KPITAG>>Category>>SubCategory>>eventname>>desc should be defined first
        /// </summary>
        public enum TcNameType
        {
            SELECT_LAUNCHER = 0,
            SELECT_MOVE,
            DEL_LAUNCHER,
            SELECT_ADDTOHOME,
            SELECT_MAXPOP,
            DISABLE_TVPLUS,
            IMPRESSION_MEDIA,
            SELECT_PIG,
            VW_SELECT_PIG,
            LANDING_TAB,
            BOOTING_HOME,
            CONTENT_CLICK_HOME,
            VW_CONTENT_CLICK_HOME,
            CONTENT_IMPRESSION_HOME,
            VW_CONTENT_IMPRESSION_HOME,
            GROUP_IMPRESSION_HOME,
            LANDING_MEDIA,
            LANDING_SIDEBAR,
            SELECT_ICON,
            SELECT_SHORTCUT,
            VW_SELECT_SHORTCUT,
            MENU,
            VW_MENU,
            NONE
        }

        /// <summary>
        /// TC number variable (default = NONE)
        /// </summary>
        public TcNameType TcName = TcNameType.NONE;
        /// <summary>
        /// In-going path name list (default = shkey)
        /// </summary>
        public string InReference = "shkey";
        /// <summary>
        /// Extra-ending path name (default = null)
        /// </summary>
        public string ExtraReference = null;
        /// <summary>
        /// Bar-ending path name (default = null)
        /// </summary>
        public string BarReference = null;
        /// <summary>
        /// Number of C-IN for Media Screen (default = 0)
        /// </summary>
        public int TileCount = 0;
        /// <summary>
        /// Original position index of C-IN on Media Screen (default = 0)
        /// </summary>
        public int OrigianlPositionIndex = 0;
        /// <summary>
        /// Position index of C-IN on Media Screen (default = 0)
        /// </summary>
        public int PositionIndex = 0;
        /// <summary>
        /// Content type in C-IN on Media Screen (default = null)
        /// </summary>
        public string ContentType = null;
        /// <summary>
        /// Content info in C-IN on Media Screen (default = null)
        /// </summary>
        public string ContentInfo = null;
        /// <summary>
        /// Tile ID in C-IN on Media Screen (default = null)
        /// </summary>
        public string TileID = null;
        /// <summary>
        /// Current remote type variable (default = NONE)
        /// </summary>
        public RemoteType CurrentRemoteType = RemoteType.NONE;
        /// <summary>
        /// Hide Reason on Media Screen (default = null)
        /// </summary>
        public string HideReason = null;
        /// <summary>
        /// Hided Reason on Bar (default = null)
        /// </summary>
        public string BarHideReason = null;
        /// <summary>
        /// Duration time of Media Screen (default = 0)
        /// </summary>
        public int Duration = 0;
        /// <summary>
        /// Option (cause) to call Main window
        ///     default = 0 or 1
        ///     0(false) : key or keyrouting calling
        ///     1(true) : autostart calling
        /// </summary>
        public int AutoStart = 0;
        /// <summary>
        /// Booting by Settings App (default = 0)
        ///     0 : not booting by Settings App
        ///     1 : booting by Settings App
        /// </summary>
        public int AppBooting = 0;
        /// <summary>
        /// Content type list of all content types of Bar (default = null)
        /// </summary>
        public string TypeList = null;
        /// <summary>
        /// Content info list of all content infos of Bar (default = null)
        /// </summary>
        public string InfoList = null;
        /// <summary>
        /// Tile id list of all tile ids of Bar (default = null)
        /// </summary>
        public string IDList = null;
        /// <summary>
        /// Row count of Media Screen (default = 0)
        /// </summary>
        public int RowNum = 0;
        /// <summary>
        /// Row titles of Media Screen (default = null)
        /// </summary>
        public string RowTitles = null;
        /// <summary>
        /// Row identifier of Media Screen
        /// </summary>
        public string RowIDs = null;
        /// <summary>
        /// UG Target group(EMEA, NORTH_AMERICA, LATIN_AMERICA, CIS, MIDDLE_EAST, ASIA_PACIFIC, THAI_LAOS, UN_KNOWN)
        /// </summary>
        public string ugTargetGruop = null;
        /// <summary>
        /// Click type on CoBA2 Pig Screen (channel or inputselector)
        /// </summary>
        public string ClickType = "null";
        /// <summary>
        /// Source type of CoBA2 Pig Screen (hdmi3, epg...)
        /// </summary>
        public string SourceType = null;
        /// <summary>
        /// Source info of PIG2 Pig Screen
        /// </summary>
        public string SourceInfo = null;
        /// <summary>
        /// Time focus of CoBA2 Pig2 Screen
        /// </summary>
        public int TimeFocus = 0;
        /// <summary>
        /// Group position in MediaScreen
        /// </summary>
        public string GroupPos = null;
        /// <summary>
        /// Group title in MediaScreen
        /// </summary>
        public string GroupTitle = null;
        /// <summary>
        /// Content position in MediaScreen
        /// </summary>
        public string ContentPos = null;
        /// <summary>
        /// Contents title in MediaScreen
        /// </summary>
        public string ContentTitles = null;
        /// <summary>
        /// User selected type
        /// </summary>
        public string ActionInfo = null;
        /// <summary>
        /// tab name for tabKPI
        /// </summary>
        public string tabName = "";
        /// <summary>
        /// main start time for BootingHome KPI
        /// </summary>
        public int MainStart = 0;
        /// <summary>
        /// main end time for BootingHome KPI
        /// </summary>
        public int MainEnd = 0;
        /// <summary>
        /// create start time for BootingHome KPI
        /// </summary>
        public int CreateStart = 0;
        /// <summary>
        /// create end time for BootingHome KPI
        /// </summary>
        public int CreateEnd = 0;
        /// <summary>
        /// ready time for BootingHome KPI
        /// </summary>
        public int Ready = 0;
        /// <summary>
        /// show time for BootingHome KPI
        /// </summary>
        public int Show = 0;
        /// <summary>
        /// Extra info for BootingHome KPI
        /// </summary>
        public string Extra = "";
        /// <summary>
        /// move tab for LandingTab KPI
        /// </summary>
        public string MoveTab = "";
        /// <summary>
        /// tab duration for LandingTab KPI
        /// </summary>
        public string TabDu = "";
        /// <summary>
        /// Number of Accordion Tile for HideMenu(Launcher Type Accordion Tile)
        /// </summary>
        public int AccCount = 0;
        /// <summary>
        /// Number of Second Type for HideMenu(Launcher Accordion Tile)
        /// </summary>
        public int SecCount = 0;
        /// <summary>
        /// Accordin index of Accordion Tile for HideMenu(Launcher Accordion Tile)
        /// </summary>
        public int AccPos = 0;
        /// <summary>
        /// Type of Accordion for HideMenu(Launcher Accordion Tile)
        /// </summary>
        public string AccType = null;
        /// <summary>
        /// Info of Accordion for HideMenu(Launcher Accordion Tile)
        /// </summary>
        public string AccInfo = null;
        /// <summary>
        /// Secondary Type Info for HideMenu(Launcher Type Accordion Tile)
        /// </summary>
        public string AccSecInfo = null;
        /// <summary>
        /// Accordion Type List for HideMenu(Launcher Type Accordion Tile)
        /// </summary>
        public string AccTypeList = null;
        /// <summary>
        /// Accordion Info List for HideMenu(Launcher Type Accordion Tile)
        /// </summary>
        public string AccInfoList = null;
        /// <summary>
        /// ServiceName 
        /// </summary>
        internal string serviceName = "";


        /// <summary>
        /// Get event info to send Statistics library
        /// </summary>
        /// <param name="tcName">TC number</param>
        /// <param name="eventName">Return event name</param>
        /// <param name="category">Return category</param>
        /// <param name="desc">Return desc</param>
        /// <param name="serviceName">Service name</param>
        public void GetEventInformation(TcNameType tcName, out string eventName, out string category, out string desc, string serviceName)
        {
            // Stored before any builder runs, because DefaultDescription reads it to decide
            // whether to add current_tab.
            this.serviceName = serviceName;
            desc = "";
            switch (tcName)
            {
                case TcNameType.SELECT_LAUNCHER:
                    {
                        eventName = "SELECT_LAUNCHER";
                        category = "EV001";
                        SelectLauncher(out desc);
                        break;
                    }
                case TcNameType.SELECT_MOVE:
                    {
                        // A move whose reference is "apps" or "source" is reported as an
                        // add-to-home event (EV005) instead of a move, so SelectMove never sees
                        // these two references through this path.
                        if (string.Equals(this.ExtraReference, "apps") || string.Equals(this.ExtraReference, "source"))
                        {
                            eventName = "SELECT_ADDTOHOME";
                            category = "EV005";
                            SelectAddToHome(out desc);
                        }
                        else
                        {
                            eventName = "SELECT_MOVE";
                            category = "EV003";
                            SelectMove(out desc);
                        }
                        break;
                    }
                case TcNameType.DEL_LAUNCHER:
                    {
                        eventName = "DEL_LAUNCHER";
                        category = "EV004";
                        DeleteLauncher(out desc);
                        break;
                    }
                case TcNameType.SELECT_ADDTOHOME:
                    {
                        eventName = "SELECT_ADDTOHOME";
                        category = "EV005";
                        SelectAddToHome(out desc);
                        break;
                    }
                case TcNameType.SELECT_MAXPOP:
                    {
                        eventName = "SELECT_MAXPOP";
                        category = "EV008";
                        SelectMaxPop(out desc);
                        break;
                    }
                case TcNameType.DISABLE_TVPLUS:
                    {
                        eventName = "DISABLE_TVPLUS";
                        category = "EV013";
                        // PositionIndex is passed explicitly and is reported under the key posidx.
                        DisableTVPlus(out desc, this.PositionIndex);
                        break;
                    }
                case TcNameType.IMPRESSION_MEDIA:
                    {
                        eventName = "IMPRESSION_MEDIAHOME";
                        category = "EV101";
                        ShowMedia(out desc);
                        break;
                    }
                case TcNameType.SELECT_PIG:
                    {
                        eventName = "SELECT_PIG";
                        category = "EV102";
                        SelectPIG(out desc);
                        break;
                    }
                case TcNameType.VW_SELECT_PIG:
                    {
                        eventName = "VW_SELECT_PIG";
                        category = "EV102_VW";
                        // VW variants reuse the same builder with vw=true, which adds extra keys;
                        // only the category differs with its "_VW" suffix.
                        SelectPIG(out desc, true);
                        break;
                    }
                case TcNameType.LANDING_TAB:
                    {
                        eventName = "LANDING_TAB";
                        category = "EV201";
                        SendLandingTab(out desc);
                        break;
                    }
                case TcNameType.BOOTING_HOME:
                    {
                        eventName = "BOOTING_HOME";
                        category = "EV301";
                        SendBootingHome(out desc);
                        break;
                    }
                case TcNameType.CONTENT_CLICK_HOME:
                    {
                        eventName = "CONTENT_CLICK_HOME";
                        category = "EV911";
                        ContentClick(out desc);
                        break;
                    }
                case TcNameType.VW_CONTENT_CLICK_HOME:
                    {
                        eventName = "VW_CONTENT_CLICK_HOME";
                        category = "EV911_VW";
                        ContentClick(out desc, true);
                        break;
                    }
                case TcNameType.CONTENT_IMPRESSION_HOME:
                    {
                        eventName = "CONTENT_IMPRESSION_HOME";
                        category = "EV912";
                        ContentImpression(out desc);
                        break;
                    }
                case TcNameType.VW_CONTENT_IMPRESSION_HOME:
                    {
                        eventName = "VW_CONTENT_IMPRESSION_HOME";
                        category = "EV912_VW";
                        ContentImpression(out desc, true);
                        break;
                    }
                case TcNameType.GROUP_IMPRESSION_HOME:
                    {
                        eventName = "GROUP_IMPRESSION_HOME";
                        category = "EV913";
                        GroupImpression(out desc);
                        break;
                    }
                case TcNameType.LANDING_MEDIA:
                    {
                        eventName = "LANDING_MEDIAHOME";
                        category = "PG101";
                        HideMedia(out desc);
                        break;
                    }
                case TcNameType.LANDING_SIDEBAR:
                    {
                        eventName = "LANDING_SIDEBAR";
                        category = "PG201";
                        HideSideBar(out desc);
                        break;
                    }
                case TcNameType.SELECT_ICON:
                    {
                        eventName = "SELECT_ICON";
                        category = "EV001";
                        SelectIcon(out desc);
                        break;
                    }
                case TcNameType.SELECT_SHORTCUT:
                    {
                        eventName = "SELECT_SHORTCUT";
                        category = "EV002";
                        SelectShortcut(out desc);
                        break;
                    }
                case TcNameType.VW_SELECT_SHORTCUT:
                    {
                        eventName = "VW_SELECT_SHORTCUT";
                        category = "EV002_VW";
                        SelectShortcut(out desc, true);
                        break;
                    }
                case TcNameType.MENU:
                    {
                        eventName = "MENU";
                        category = "PG001";
                        HideMenu(out desc);
                        break;
                    }
                case TcNameType.VW_MENU:
                    {
                        eventName = "VW_MENU";
                        category = "PG001_VW";
                        HideMenu(out desc, true);
                        break;
                    }
                default:
                    {
                        eventName = "NONE";
                        category = "NONE";
                        desc = "";
                        break;
                    }
            }
        }

        /// <summary>
        /// Record SELECT_LAUNCHER TC info : C-IN is selected from Media Screen to run item
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SelectLauncher(out string desc)
        {
            // Key order is part of the output string; cinfo is appended after the shared default
            // fields, unlike SelectAddToHome, which places it before them.
            desc = Combine("tilecnt", TileCount.ToString())
                + Combine("posidx", PositionIndex.ToString())
                + Combine("ctype", ContentType)
                + Combine("tileid", TileID)
                + Combine("rctype", CurrentRemoteType.ToString());
            string defaultDescription = "";

            DefaultDescription(out defaultDescription);
            desc += defaultDescription;
            desc += Combine("cinfo", ContentInfo);

            // Drops the last ';' and anything after it, then wraps in braces. Example:
            // "tilecnt=5;posidx=2;cinfo=x;" becomes "{tilecnt=5;posidx=2;cinfo=x}". If desc held
            // no ';', LastIndexOf would return -1 and Substring would throw; Combine always adds
            // one, so this cannot happen here.
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record SELECT_MOVE TC info : Original position(1 ~ 8) of selected C-IN is moved to upper position on Media Screen
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SelectMove(out string desc)
        {
            // Automatic moves produce a null desc, which means no description for this event;
            // callers must handle null.
            if (string.Equals("auto", this.ExtraReference))
            {
                desc = null;
            }
            else
            {
                FSLogger.DebugC("");
                desc = Combine("tilecnt", TileCount.ToString())
                + Combine("oposidx", OrigianlPositionIndex.ToString())
                + Combine("posidx", PositionIndex.ToString())
                + Combine("ctype", ContentType)
                + Combine("tileid", TileID)
                + Combine("editref", ExtraReference);
                string defaultDescription = "";

                DefaultDescription(out defaultDescription);
                desc += defaultDescription;
                desc += Combine("cinfo", ContentInfo);

                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
        }

        /// <summary>
        /// Record DEL_LAUNCHER TC info : C-IN is deleted in Edit Mode
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void DeleteLauncher(out string desc)
        {
            desc = Combine("tilecnt", TileCount.ToString())
                + Combine("posidx", PositionIndex.ToString())
                + Combine("ctype", ContentType)
                + Combine("tileid", TileID)
                + Combine("editref", ExtraReference);
            string defaultDescription = "";

            DefaultDescription(out defaultDescription);
            desc += defaultDescription;
            desc += Combine("cinfo", ContentInfo);

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record SELECT_ADDTOHOME TC info : Add C-IN to Home Bar
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SelectAddToHome(out string desc)
        {
            desc = Combine("tilecnt", TileCount.ToString())
                + Combine("posidx", PositionIndex.ToString())
                + Combine("ctype", ContentType)
                + Combine("cinfo", ContentInfo)
                + Combine("tileid", TileID)
                + Combine("addref", ExtraReference);
            string defaultDescription = "";

            DefaultDescription(out defaultDescription);
            desc += defaultDescription;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record SELECT_MAXPOP TC info : 'Hot Key' button is used for IR channel in Media Screen 
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SelectMaxPop(out string desc)
        {
            // Contains only the shared fields: ssoact and possibly current_tab.
            DefaultDescription(out desc);
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record DISABLE_TVPLUS TC info : 'TV+' item removed from TV+ Bar
        /// </summary>
        /// <param name="desc">Return desc</param>
        /// <param name="idx">TV+ item Index</param>
        public void DisableTVPlus(out string desc, int idx)
        {
            desc = Combine("posidx", idx.ToString());

            string defaultDescription = "";
            DefaultDescription(out defaultDescription);

            desc += defaultDescription;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record IMPRESSION_MEDIA TC info : Media Screen displayed
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void ShowMedia(out string desc)
        {
            desc = Combine("inref", InReference);

            string defaultDescription = "";
            DefaultDescription(out defaultDescription);

            desc += defaultDescription;
            desc += Combine("target_group", this.ugTargetGruop);
            desc += Combine("ug_app_version", GetUGVersion());

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record LANDING_MEDIA TC info : C-IN with hide reason
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void HideMedia(out string desc)
        {
            // Reads several external services (Vdb, AppListManager, SourceManager); any exception
            // is logged and desc is set to null instead of propagating to the caller.
            try
            {
                desc = Combine("inref", InReference)
                   + Combine("csctypelist", GetSourceList())
                   + Combine("bannertype", Singleton<Vdb>.GetInstance().DataCustomKey("bannertype")?.ToString())
                   + Combine("recenttype", Singleton<Vdb>.GetInstance().DataCustomKey("recenttype")?.ToString())
                   + Combine("tilecnt", AppListManager.GetInstance().Components().Count.ToString())
                   + Combine("ctypelist", TypeList) + Combine("cinfolist", InfoList) + Combine("tileidlist", IDList)
                   + Combine("row_num", RowNum.ToString()) + Combine("rowlist", RowTitles) + Combine("du", Duration.ToString())
                   + Combine("opt", AutoStart == 1 ? "y" : "n")
                   + Combine("appbooting", AppBooting == 1 ? "y" : "n")
                   + Combine("hidereason", HideReason) + Combine("seltype", ContentType) + Combine("rctype", CurrentRemoteType.ToString());

                string defaultDescription = "";
                DefaultDescription(out defaultDescription);

                desc += defaultDescription;
                desc += Combine("target_group", this.ugTargetGruop);
                desc += Combine("ug_app_version", GetUGVersion());
                // Unlike most fields, an empty row identifier is sent as the word "null" rather
                // than a blank value.
                desc += (string.IsNullOrEmpty(RowIDs)) ? Combine("row_identifier", "null") : Combine("row_identifier", RowIDs);

                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record LANDING_SIDEBAR  TC info : TV+ Bar with hide reason
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void HideSideBar(out string desc)
        {
            try
            {
                desc = Combine("bar_ref", this.BarReference)
                   + Combine("posi_icon", this.PositionIndex.ToString())
                   + Combine("icon_num", this.TileCount.ToString())
                   + Combine("iconlist", this.IDList)
                   + Combine("iconinfo", this.TileID)
                   + Combine("bar_hidereason", this.BarHideReason);

                string defaultDescription = "";
                DefaultDescription(out defaultDescription);

                desc += defaultDescription;
                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record SELECT_PIG TC info : C-IN is selected from Pig Screen to run item
        /// </summary>
        /// <param name="desc">Return desc</param>
        /// <param name="vw">if tc is VW, true : false</param>
        public void SelectPIG(out string desc, bool vw = false)
        {
            try
            {
                // ClickType defaults to the string "null", not a null reference, so it is sent
                // literally unless the caller sets it.
                desc = Combine("clicktype", ClickType);
                if (vw)
                {
                    // In the VW form, ContentType is sent as content_title and ContentInfo as
                    // ch_info.
                    desc += Combine("content_title", ContentType);
                    desc += Combine("ch_info", ContentInfo);
                }

                desc += Combine("sctype", this.SourceType) + Combine("scinfo", this.SourceInfo) + Combine("timefocus", this.TimeFocus.ToString());

                string defaultDescription = "";
                DefaultDescription(out defaultDescription);

                desc += defaultDescription;
                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record LANDING_TAB TC info : moved tab and its duration
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SendLandingTab(out string desc)
        {
            try
            {
                // This event leaves out the shared default fields, so no ssoact or current_tab is
                // sent.
                desc = Combine("move_tab", this.MoveTab) + Combine("tab_du", this.TabDu);
                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record BOOTING_HOME TC info : Send start time of Media Screen
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SendBootingHome(out string desc)
        {
            try 
            {
                // Also sent without the default fields. opt is "y" only when AutoStart is exactly
                // 1; any other value gives "n".
                desc = Combine("opt", AutoStart == 1 ? "y" : "n")
                    + Combine("main_start_time", this.MainStart.ToString()) + Combine("main_end_time", this.MainEnd.ToString())
                    + Combine("create_start_time", this.CreateStart.ToString()) + Combine("create_end_time", this.CreateEnd.ToString())
                    + Combine("ready_time", this.Ready.ToString()) + Combine("show_time", this.Show.ToString()) + Combine("extra", this.Extra);
                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record CONTENT_CLICK_HOME TC info : a content of Media Screen selected
        /// </summary>
        /// <param name="desc">Return desc</param>
        /// <param name="vw">if tc is VW, true : false</param>
        public void ContentClick(out string desc, bool vw = false)
        {
            try
            {
                desc = Combine("group_title", this.GroupTitle) + Combine("group_pos", this.GroupPos) + Combine("entity_pos", this.ContentPos)
                    + Combine("action_info", this.ActionInfo);
                if(vw)
                {
                    desc += Combine("entity_title", this.ContentTitles);
                }
                desc += Combine("clicktype", ClickType);
                string defaultDescription = "";
                DefaultDescription(out defaultDescription);

                // timefocus is appended after the default fields, so it comes after
                // ssoact/current_tab in the string.
                desc += defaultDescription + Combine("timefocus", this.TimeFocus.ToString());
                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record CONTENT_IMPRESSION_HOME TC info : a content of Media Screen shown
        /// </summary>
        /// <param name="desc">Return desc</param>
        /// <param name="vw">if tc is VW, true : false</param>
        public void ContentImpression(out string desc, bool vw = false)
        {
            try
            {
                desc = Combine("group_title", this.GroupTitle) + Combine("group_pos", this.GroupPos) + Combine("entity_pos", this.ContentPos);
                if(vw)
                {
                    desc += Combine("entity_title", this.ContentTitles);
                }
                string defaultDescription = "";
                DefaultDescription(out defaultDescription);
                desc += defaultDescription;

                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record GROUP_IMPRESSION_HOME TC info : a group of Media Screen shown
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void GroupImpression(out string desc)
        {
            try
            {
                desc = Combine("group_title", this.GroupTitle) + Combine("group_pos", this.GroupPos);
                string defaultDescription = "";
                DefaultDescription(out defaultDescription);
                desc += defaultDescription;

                desc = desc.Substring(0, desc.LastIndexOf(';'));
                desc = "{" + desc + "}";
            }
            catch(Exception ex)
            {
                FSLogger.Error(ex);
                desc = null;
            }
        }

        /// <summary>
        /// Record SELECT_ICON TC info : Launch Shortcut Window from Menu
        /// </summary>
        /// <param name="desc">Return desc</param>
        public void SelectIcon(out string desc)
        {
            desc = Combine("inref", InReference) + Combine("cinfo", ContentInfo) + Combine("rctype", CurrentRemoteType.ToString());
            string defaultDescription = "";
            DefaultDescription(out defaultDescription);

            desc += defaultDescription;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record SELECT_SHORTCUT TC info : Select Menu item from Menu(between Setting and Exit)
        /// </summary>
        /// <param name="desc">Return desc</param>
        /// <param name="vw">if tc is VW, true : false</param>
        public void SelectShortcut(out string desc, bool vw = false)
        {
            // The shared fields go last; acinfo appears only in the VW form, between actype and
            // rctype.
            desc = Combine("inref", InReference) + Combine("cinfo", ContentInfo)
                + Combine("atilecnt", AccCount.ToString()) + Combine("aposidx", AccPos.ToString()) + Combine("asecinfo", AccSecInfo)
                + Combine("actype", AccType);
            if(vw)
            {
                desc += Combine("acinfo", AccInfo);
            }
            desc += Combine("rctype", CurrentRemoteType.ToString());

            string defaultDescription = "";
            DefaultDescription(out defaultDescription);

            desc += defaultDescription;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Record MENU/VW_MENU TC info : Hide Menu
        /// </summary>
        /// <param name="desc">Return desc</param>
        /// <param name="vw">if tc is VW, true : false</param>
        public void HideMenu(out string desc, bool vw = false)
        {
            // The key is spelled "hidreason" here, unlike "hidereason" in HideMedia; the receiving
            // side matches keys by exact string.
            desc = Combine("inref", InReference) + Combine("du", this.Duration.ToString()) + Combine("acinfolist", AccInfoList) + Combine("cinfo", this.ContentInfo);
            desc += Combine("actypelist", AccTypeList) + Combine("hidreason", HideReason) + Combine("opt", AutoStart == 1 ? "y" : "n")
                        + Combine("appbooting", AppBooting == 1 ? "y" : "n") + Combine("rctype", CurrentRemoteType.ToString());

            string defaultDescription = "";
            DefaultDescription(out defaultDescription);

            desc += defaultDescription;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";


        }

        /// <summary>
        /// Joins the categories of the current sources with '|', for example "stb|pc". Only the six
        /// listed categories are named and other categories are skipped. The result is "null" (the
        /// word) when nothing matched, so the key never carries an empty value.
        /// </summary>
        private string GetSourceList()
        {
            string sourceList = "";
            Dictionary<string, SourceInfo> sourceInfoList;
            SourceManager.GetInstance().GetCurrentSourceInfoList(out sourceInfoList);
            // Iteration follows dictionary order, so the order of entries in the list is not
            // guaranteed to be stable.
            foreach (KeyValuePair<string, SourceInfo> sourceInfo in sourceInfoList)
            {
                switch (sourceInfo.Value.SourceCategory)
                {
                    case SourceCategory.CABLE_BOX:
                        sourceList += "stb|";
                        break;
                    case SourceCategory.DISC_PLAYER:
                        sourceList += "bd|";
                        break;
                    case SourceCategory.GAME_CONSOLE:
                        sourceList += "game console|";
                        break;
                    case SourceCategory.HOME_THEATER:
                        sourceList += "hts|";
                        break;
                    case SourceCategory.OTT:
                        sourceList += "ott|";
                        break;
                    case SourceCategory.PC:
                        sourceList += "pc|";
                        break;
                }
            }

            if (string.IsNullOrEmpty(sourceList) == false)
            {
                // Removes the trailing '|' left by the loop; "stb|bd|" becomes "stb|bd".
                sourceList = sourceList.Substring(0, sourceList.LastIndexOf('|'));
            }
            else
            {
                sourceList = "null";
            }

            return sourceList;
        }

        /// <summary>
        /// Builds one "key=value;" pair; every pair, even an empty one, ends in ';', which is what
        /// lets each builder cut the trailing separator with LastIndexOf(';'). A null or empty
        /// value becomes "key= ;" (a space, not the word null), so the key is still sent. Example:
        /// Combine("posidx", "3") gives "posidx=3;", Combine("ctype", null) gives "ctype= ;".
        /// </summary>
        private string Combine(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s2) == false)
            {
                return s1 + "=" + s2 + ";";
            }
            // Logged only at debug level; empty values are still sent.
            FSLogger.DebugC("%s1 is null or empty", s1);
            return s1 + "= ;";
        }
        /// <summary>
        /// Appends the fields shared by most events: ssoact is always present, and current_tab only
        /// when serviceName contains KPILogger.SERVICE_NAME. Callers must set this.serviceName
        /// first, which GetEventInformation does before dispatching; a null serviceName would throw
        /// from Contains.
        /// </summary>
        private void DefaultDescription(out string desc)
        {
            try
            {
                // Any failure while checking the login state is reported as ssoact=0 rather than
                // dropping the event.
                int ssoActivation = SsoUtil.IsLogin() ? 1 : 0;
                desc = Combine("ssoact", ssoActivation.ToString());

            }
            catch (Exception)
            {
                desc = Combine("ssoact", "0");
            }
            if (serviceName.Contains(KPILogger.SERVICE_NAME))
            {
                // An explicit tabName wins; when it is blank or whitespace, the tab currently
                // tracked by TabKPIManager is used instead.
                if (string.IsNullOrWhiteSpace(this.tabName))
                {
                    desc += Combine("current_tab", Singleton<TabKPIManager>.GetInstance().GetCurrentTabName());
                }
                else
                {
                    desc += Combine("current_tab", this.tabName);
                }
            }
        }

        /// <summary>
        /// Returns the word "null" when the version key is missing or empty, so the field is never
        /// blank.
        /// </summary>
        private string GetUGVersion()
        {
            string appverison = Singleton<Vdb>.GetInstance().DataCustomKey("ug_app_version")?.ToString();
            return (string.IsNullOrEmpty(appverison)) ? "null" : appverison;
        }
    }
}
