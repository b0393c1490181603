using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceElementBase : Element, ICurrentSource, IAdditionalConfigIntListener
    {
        public CompSourceBase parent = null;

        public string title = null;
        public string rawTitle = null;
        public string prefixTitle = null;

        public string sourceIconPath = null;
        public string launcherFocusedIconPath = null;
        public string launcherUnfocusedIconPath = null;

        public bool HasMenu { get; private set; } = true;

        public CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        private CurrentSourceMonitor currentSourceMonitor = null;

        protected bool IsSupportMSLayer { get; set; } = false;

        public CompSourceElementBase(Entity entity, bool hasMenu = true) : base(entity)
        {
            this.parent = entity as CompSourceBase;

            if (this.parent == null)
            {
                // Only a CompSourceBase can own this element; every member below dereferences
                // parent without a null check.
                throw new ArgumentException("Invalid Entity : " + entity.ID);
            }

            if (this.parent.Parent != null)
            {
                this.IsSupportMSLayer = CompSourceMultiviewCommon.HasSupportFeature(this.parent.Parent.InstanceID, Globals.SUPPORT_FEATURE_MULTISCREEN_LAYER);
            }


            // Tiles on the multi-screen layer never have a menu, whatever the caller asked for.
            this.HasMenu = IsSupportMSLayer ? false : hasMenu;

            // Runs after HasMenu is final, since UpdateMenu only builds a menu when HasMenu is
            // true.
            this.UpdateMenu();
        }

        ~CompSourceElementBase()
        {
            FSLogger.DebugC("~CompSourceElementBase");
        }

        public virtual void OnExit()
        {
            FSLogger.InfoC("[%s1]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, this.parent.ID);

            if (this.currentSourceMonitor != null)
            {
                this.currentSourceMonitor.Dispose();
                this.currentSourceMonitor = null;
            }

            // Unregister only under the same condition used to register, so the two stay paired.
            if (parent.IsUsbInputPortSetUp())
            {
                UnregisterUSBHubConnectionChanged();
            }
        }

        public virtual void RegisterEvent()
        {
            if (parent.IsUsbInputPortSetUp())
            {
                RegisterUSBHubConnectionChanged();
            }
        }

        /// <summary>
        /// Hub number to config key. The same keys are registered, unregistered, matched in
        /// OnChange and read for the subtitle, so adding a hub here covers all four.
        /// </summary>
        protected Dictionary<int, string> USBHubConnectionVconfDic = new Dictionary<int, string>
                {
                    { 1, "db/smartmonitor/menu/usb_hub1_connection" },
                    { 2, "db/smartmonitor/menu/usb_hub2_connection" },
                    { 3, "db/smartmonitor/menu/usb_hub3_connection" },
                    { 4, "db/smartmonitor/menu/usb_hub4_connection" }
                };
        /// <summary>
        /// Bit mask per source inside each hub connection value: Dp1..Dp4 take bits 0 to 3, DpCon
        /// bit 4, Lan bit 8. Sources not listed never get a hub subtitle.
        /// </summary>
        public Dictionary<SourceType, int> USBHubConnectionSource = new Dictionary<SourceType, int>
                {
                    { SourceType.Dp1, 1 << 0 },
                    { SourceType.Dp2, 1 << 1 },
                    { SourceType.Dp3, 1 << 2 },
                    { SourceType.Dp4, 1 << 3 },
                    { SourceType.DpCon, 0x1 << 4},
                    { SourceType.Lan, 0x1 << 8},
                };

        private void RegisterUSBHubConnectionChanged()
        {
            foreach (var k in USBHubConnectionVconfDic)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(k.Value, this);
            }
        }

        private void UnregisterUSBHubConnectionChanged()
        {
            foreach (var k in USBHubConnectionVconfDic)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(k.Value, this);
            }
        }

        /// <summary>
        /// Fired for any registered int config; only the hub connection keys refresh the tile and
        /// then push it to the parent.
        /// </summary>
        public void OnChange(string key, int changedValue)
        {
            if (USBHubConnectionVconfDic.ContainsValue(key))
            {
                Update();
                this.parent.UpdateItem();
            }
        }

        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
        }

        public bool UpdateMenu()
        {
            bool isChanged = false;

            // Only the original component carries a menu; copies keep whatever Menu they already
            // have.
            if (this.HasMenu && this.parent.IsOriginalComponent())
            {
                List<MenuItem> newSubMenuList = null;
                // With no HDMI identification and a source reporting NO_CAP, the menu is cleared.
                if(CompSourceCommon.IsNoHdmiIdent && this.parent.SourceInfo.PowerState == SourcePowerState.NO_CAP)
                {
                    FSLogger.DebugC("[%s1] No Menu!!!", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, this.parent.ID);
                    newSubMenuList = null;
                }
                else
                {
                    newSubMenuList = SourceMenuCreator.CreateSubMenuList(this.parent, this.Menu);
                }

                bool isOldMenuNullOrEmpty = this.Menu == null || this.Menu.Count == 0;
                bool isNewMenuNullOrEmpty = newSubMenuList == null || newSubMenuList.Count == 0;

                // Null and empty count as the same state, so switching between them is not a
                // change and the menu is not reassigned.
                if (isOldMenuNullOrEmpty && isNewMenuNullOrEmpty)
                {
                    isChanged = false;
                }
                else if (isOldMenuNullOrEmpty != isNewMenuNullOrEmpty)
                {
                    isChanged = true;
                }
                else
                {
                    // Equals on List compares references, so a newly created list is treated as
                    // changed.
                    if (!newSubMenuList.Equals(this.Menu))
                    {
                        isChanged = true;
                    }
                }

                if (isChanged)
                {
                    FSLogger.InfoC("Menu Changed:%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, this.parent.ID);

                    this.Menu = newSubMenuList;
                }
            }

            return isChanged;
        }

        public virtual bool Update(CurrentSourceState currentSourceState)
        {
            return Update(currentSourceState, false, false);
        }

        protected bool Update(CurrentSourceState currentSourceState, bool downscale, bool squareIcon)
        {
            var sourceInfo = this.parent.SourceInfo;

            bool isMovableState = CompSourceCommon.IsMovableState(this.parent.IsOriginalComponent(), this.parent);

            var commonData = new ResourceSource.SourceCommonData();
            // Original components and movable tiles without a square icon get the preview layout;
            // everything else gets the launcher layout.
            if (this.parent.IsOriginalComponent() || (isMovableState && !squareIcon))
            {
                commonData.icon_downscale = downscale;
                BuildSourcePreviewTile(currentSourceState, ref commonData, isMovableState);
            }
            else
            {
                BuildSourceLauncherTile(ref commonData);
            }

            // Order matters: both steps rewrite UIJson, so they must follow the tile build, and
            // the title below is read from the final JSON.
            UpdateDefaultFocus();

            UpdateMSLayer();

            FSLogger.DebugC(base.UIJson);
            this.rawTitle = ResourceSource.SourceRawTitle(commonData, ResourceSource.ComponentType.PREVIEW);
            this.title = CompSourceCommon.ExtractTitle(this.parent.ID, base.UIJson, sourceInfo.SourceType.ToString());
            FSLogger.InfoC("ID: [%s1] title: [%s2] rawTitle: [%s3]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, this.parent.ID, title, rawTitle);

            return true;
        }

        public virtual void UpdateIconPath()
        {
            var sourceInfo = this.parent.SourceInfo;
            bool isMovableState = CompSourceCommon.IsMovableState(this.parent.IsOriginalComponent(), this.parent);

            try
            {

                Tuple<string, string, string> tuple;
                CompSourceCommon.CoordinateIconPath(sourceInfo, out tuple);

                // An explicit IconPath on the source wins over the coordinated one; the focused
                // launcher icon falls back to the source icon.
                this.sourceIconPath = sourceInfo.IconPath ?? tuple?.Item1;
                this.launcherFocusedIconPath = tuple?.Item2 ?? this.sourceIconPath;


                // The unfocused launcher icon is set only for non-original, non-movable tiles, and
                // only when the path is a device icon; otherwise it reuses the focused icon.
                if (!this.parent.IsOriginalComponent() && !isMovableState)
                {
                    this.launcherUnfocusedIconPath = GetPrincipleDeviceIcon(tuple?.Item3) ?? this.launcherFocusedIconPath;
                }

                FSLogger.InfoC("[%s1] %s2 | %s3 | %s4", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this.parent.ID,
                    this.sourceIconPath,
                    this.launcherFocusedIconPath,
                    this.launcherUnfocusedIconPath);
            }
            catch (Exception e)
            {

                FSLogger.ErrorC("[%s1] Exception: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this.parent.ID,
                    e.Message);
                // On any failure all three paths are cleared together so no mix of old and new
                // paths remains.
                this.sourceIconPath = null;
                this.launcherFocusedIconPath = null;
                this.launcherUnfocusedIconPath = null;
            }
        }

        public virtual bool IsCurrentSource(CurrentSourceState currentSourceState)
        {
            // Multi-screen layer tiles never report as current; no monitor is created for them
            // either.
            if (this.IsSupportMSLayer)
            {
                FSLogger.ErrorC("[MVP] DO NOT support CurrentSource");
                return false;
            }

            bool prevent = false;
            // Unknown means ask the monitor; with no monitor the source is treated as not current.
            if (currentSourceState == CurrentSourceState.Unknown)
            {
                prevent = this.currentSourceMonitor?.IsCurrent ?? false;
                this.currentSourceState = prevent ? CurrentSourceState.Current : CurrentSourceState.NotCurrent;
                FSLogger.InfoC("[%s1] currentSourceState : %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this.parent.ID, FSLogger.GetEnumName(this.currentSourceState));
            }
            else
            {
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.InfoC("[%s1] No change on currentSourceState : %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                        this.parent.ID, FSLogger.GetEnumName(this.currentSourceState));
                }
                else
                {
                    this.currentSourceState = currentSourceState;
                    FSLogger.InfoC("[%s1] currentSourceState changed : %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                        this.parent.ID, FSLogger.GetEnumName(this.currentSourceState));
                }

                // A known state is stored even when unchanged, and the return value reflects the
                // stored state.
                prevent = (this.currentSourceState == CurrentSourceState.Current);
            }

            return prevent;
        }

        protected virtual void BuildSourcePreviewTile(CurrentSourceState currentSourceState, ref ResourceSource.SourceCommonData previewData, bool movable)
        {
            var source = this.parent.SourceInfo;

            var sourceCategory = SourceManager.GetInstance().SourceCategory(source);

            bool isConnectable = sourceCategory != SourceCategory.NONE && sourceCategory != SourceCategory.UNKNOWN;
            bool isTuner = sourceCategory == SourceCategory.TUNER;


            previewData.source = source.SourceType.ToString();
            previewData.title = source.UsbDeviceName ?? source.EditName ?? source.DetectedName ?? null;
            previewData.focused_icon = movable ? (this.sourceIconPath ?? source.IconPath) : (this.launcherFocusedIconPath ?? this.sourceIconPath ?? source.IconPath);
            previewData.unfocused_icon = GetPrincipleDeviceIcon(previewData.focused_icon);
            previewData.current_source = IsCurrentSource(currentSourceState);
            // Sources with no usable category and tuners always show NO_CAP instead of their own
            // power state.
            previewData.power_state = !isConnectable ? Convert.ToInt32(SourcePowerState.NO_CAP) : isTuner ? Convert.ToInt32(SourcePowerState.NO_CAP) : Convert.ToInt32(source.PowerState);
            previewData.icon_fit = NeedToFit(previewData.focused_icon);
            previewData.connection_state = source.ConnectionState;
            // The device colour chip is set only behind icons that are fitted.
            previewData.bg_colorchip = previewData.icon_fit ? "CC_Home_Device" : null;

            // For HDMI with the no-computer bit, the title becomes the edit name only when the
            // non-laptop bit is also set and the name is not "PC"; in every other case it is null.
            if (source.SourceCategory == SourceCategory.HDMI
                && (source.Conditions & IdentificationSubmodeStatus.STATUS_NO_COMPUTER_BIT) == IdentificationSubmodeStatus.STATUS_NO_COMPUTER_BIT)
            {
                previewData.title = (source.Conditions & IdentificationSubmodeStatus.WINDOW_MAIN_HDMI_NON_LAPTOP_BIT) == IdentificationSubmodeStatus.WINDOW_MAIN_HDMI_NON_LAPTOP_BIT
                    ? source.EditName == "PC" ? null : source.EditName // Not show PC label on non-PC device.
                    : null; // If there is no edit name, it shows only "HDMI"
                FSLogger.InfoC("Update title. %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, previewData.title);
            }

            // Computed last so every layout gets the hub cable label, or null when none applies.
            previewData.subtitle = GetUSBHubCableSubtitle(source.SourceType);

            base.UIJson = movable ? ResourceSource.SourceLauncherMovable(previewData) : ResourceSource.SourcePreview(previewData);
        }

        protected virtual void BuildSourceLauncherTile(ref ResourceSource.SourceCommonData previewData)
        {
            var source = this.parent.SourceInfo;

            previewData.source = source.SourceType.ToString();
            // connection_state is assigned twice with the same value; either line alone has the
            // same effect.
            previewData.connection_state = source.ConnectionState;
            previewData.title = source.UsbDeviceName ?? source.EditName ?? source.DetectedName ?? null;
            previewData.focused_icon = this.launcherFocusedIconPath;
            previewData.unfocused_icon = this.launcherUnfocusedIconPath;
            previewData.connection_state = source.ConnectionState;

            if (source.SourceCategory == SourceCategory.HDMI
                && (source.Conditions & IdentificationSubmodeStatus.STATUS_NO_COMPUTER_BIT) == IdentificationSubmodeStatus.STATUS_NO_COMPUTER_BIT)
            {
                previewData.title = (source.Conditions & IdentificationSubmodeStatus.WINDOW_MAIN_HDMI_NON_LAPTOP_BIT) == IdentificationSubmodeStatus.WINDOW_MAIN_HDMI_NON_LAPTOP_BIT
                    ? source.EditName == "PC" ? null : source.EditName // Not show PC label on non-PC device.
                    : null; // If there is no edit name, it shows only "HDMI"
                FSLogger.InfoC("Update title. %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, previewData.title);
            }

            base.UIJson = ResourceSource.SourceLauncher(previewData, ResourceSource.ComponentType.PREVIEW);
        }

        protected string GetUSBHubCableSubtitle(SourceType sourceType)
        {
            if (!parent.IsUsbInputPortSetUp())
                return null;

            if (!USBHubConnectionSource.ContainsKey(sourceType))
                return null;

            foreach (var k in USBHubConnectionVconfDic)
            {
                Vconf.GetInt(k.Value, out int v);
                // A source counts as on a hub only when every bit of its mask is set in that hub's
                // value; e.g. Dp2 (0x2) matches a value of 0x3 but not 0x1. Hubs are checked in
                // key order, so the first matching hub wins.
                if ((USBHubConnectionSource[sourceType] & v) == USBHubConnectionSource[sourceType])
                {
                    FSLogger.DebugC("[%s1] %s2 => %d1, ", v, 9999999L, 9999999L, 9999999L, 9999999L, sourceType.ToString(), k.Value);

                    // With a single hub the label carries no number; otherwise hubs 1 and 2 use
                    // one string family and hubs 3 and 4 another. A key outside 1 to 4 falls
                    // through and the loop continues.
                    if (CompSourceCommon.NumberOfUsbHubCount == 1)
                    {
                        return ResourceHelper.Text("COM_SID_SMNT_CCDEC_USB_HUB_CABLE");
                    }
                    else
                    {
                        switch (k.Key)
                        {
                            case 1:
                            case 2:
                                return ResourceHelper.Text($"COM_SID_SMNT_CCDEC_USB_HUB_CABLE_{k.Key}");
                            case 3:
                            case 4:
                                return ResourceHelper.Text($"TV_SID_SMNT_CDMAR_USB_HUB_CABLE_{k.Key}");
                        }
                    }
                }
            }

            return null;

        }

        protected string GetPrincipleDeviceIcon(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                string file_name = global::System.IO.Path.GetFileName(path);

                // Returns the path only for known device icon files or folders; any other path
                // gives null, which callers use to pick a fallback.
                if (file_name.StartsWith("i_icon_device_")
                    || file_name.StartsWith("r_icon_device_")
                    || path.Contains("/com.quavilor.tv.canalysis-service/")
                    || path.Contains("/canalysis/")
                    || path.Contains("/dlna/")
                    || path.Contains("/EPMBRLogo/"))
                {
                    return path;
                }
            }

            return null;
        }

        protected bool NeedToFit(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // canalysis/EPM icon
                bool isK2Only = (path.Contains("/canalysis/") || path.Contains("/com.quavilor.tv.canalysis-service/"));
                bool isEPM = path.Contains("/EPMBRLogo/");

                // Analysis-service and EPM icons are fitted, except the generic analysis source
                // icons in the list below, which are shown as they are.
                return !(isK2Only && canalysisSourceOnlyIcons.Any(icon => path.EndsWith(icon))) && (isK2Only | isEPM);
            }

            return false;
        }

        private static readonly List<string> canalysisSourceOnlyIcons = new List<string> { "source_icon_bd.png",
                                                                                           "source_icon_game.png",
                                                                                           "source_icon_hometheater.png",
                                                                                           "source_icon_pc.png",
                                                                                           "source_icon_receiver.png",
                                                                                           "source_icon_soundbar.png",
                                                                                           "source_icon_stb.png",
                                                                                           "source_icon_streamingmediaplayer.png" };

        protected void CreateCurrentSourceMonitor(string sourceID = null)
        {
            if (this.IsSupportMSLayer)
            {
                FSLogger.ErrorC("[MVP] DO NOT monitor CurrentSource");
                return;
            }

            // Only one monitor per element, and only for tiles that pass CheckOriginal.
            if (this.currentSourceMonitor == null && this.CheckOriginal())
            {
                this.currentSourceMonitor = new CurrentSourceMonitor(sourceID ?? this.parent.InstanceID, this.GetInterestAPPIDs(), this);
                // Refresh right after creation so the initial current state is known before the
                // first change event.
                this.currentSourceMonitor.Refresh();
            }
        }

        public void UpdateCurrentSourceMonitorSourceID(string sourceID)
        {
            // No monitor means either the multi-screen layer or a non-original tile, so the update
            // is ignored.
            if (this.currentSourceMonitor == null)
            {
                FSLogger.DebugC("IsSupportMSLayer: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, IsSupportMSLayer ? "T" : "F");
                return;
            }

            if (this.CheckOriginal() == false)
            {
                return;
            }

            this.currentSourceMonitor.UpdateInterestSourceID(sourceID);
            this.currentSourceMonitor.Refresh();
        }

        private bool CheckOriginal()
        {
            bool ret = false;
            // With no grandparent the element counts as original only in sidebar mode; HDMI
            // elements always count as original.
            if (this.parent.Parent == null)
            {
                ret = CompSourceCommon.IsSidebarMode;
            }
            else if ((this.parent.Parent.Parent != null && this.parent.Parent.Parent.ID == Globals.CLASS_ID_SOURCE)
                || this.parent.Parent.ID == Globals.CLASS_ID_SOURCE_LAYER)
            {
                ret = true;
            }

            if (ret || this is CompSourceHdmiElement)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subclasses that watch particular apps override this; the base passes null to the
        /// monitor.
        /// </summary>
        public virtual List<string> GetInterestAPPIDs()
        {
            return null;
        }

        public void OnCurrentSourceChanged(bool changed)
        {
            bool bAfterChange = (currentSourceState == CurrentSourceState.Current);
            // An Unknown state always triggers an update so the first event resolves the tile.
            bool toUpdate = (currentSourceState == CurrentSourceState.Unknown);
            if (bAfterChange == changed)
            {
                FSLogger.InfoC("[%s1] No Change: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this.parent.ID, changed ? "T" : "F");
            }
            else
            {
                FSLogger.InfoC("[%s1] Change: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this.parent.ID, changed ? "T" : "F");
                toUpdate = true;
            }

            // The new state is passed explicitly so IsCurrentSource does not need to query the
            // monitor again.
            if (toUpdate && Update(changed ? CurrentSourceState.Current : CurrentSourceState.NotCurrent))
            {
                FSLogger.InfoC("[%s1] Update", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this.parent.ID);
                this.parent.UpdateItem();
            }
        }

        protected void UpdateMSLayer()
        {
            if (this.Parent != null && this.IsSupportMSLayer)
            {
                try
                {
                    int colorChipFocusType;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_COLORCHIP_FOCUS_TYPE, out colorChipFocusType);

                    JsonNode jsonNode = JsonNode.Parse(base.UIJson);
                    // Multi-screen tiles are retyped and never take default focus; loading time is
                    // 20 only when the colour chip focus type is 0.
                    jsonNode["type"] = "MVAddPreview";
                    jsonNode["default_focus"] = false;

                    if (colorChipFocusType == 0)
                        jsonNode["select_loading_time"] = 20;
                    else
                        jsonNode["select_loading_time"] = 0;

                    // Extension values set by the tile builder are kept; only missing ones get
                    // defaults. A missing extension object throws and is caught below, leaving
                    // UIJson unchanged.
                    JsonNode ext = jsonNode["extension"];
                    if (ext["width"] == null)
                    {
                        ext["width"] = 18;
                    }
                    if (ext["masking"] == null)
                    {
                        ext["masking"] = true;
                    }
                    if (ext["icon_fit"] == null)
                    {
                        ext["icon_fit"] = true;
                    }

                    base.UIJson = jsonNode.ToJsonString();

                    FSLogger.ErrorC("[MVP] [%s1]:[%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                        base.Parent.ID,
                        base.UIJson);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("parse error - %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, e.Message);
                }
            }
        }

        protected void UpdateDefaultFocus()
        {
            // Non-original tiles take default focus. A parse failure leaves UIJson as built.
            if (this.parent != null && !this.parent.IsOriginalComponent())
            {
                FSLogger.DebugC("%s1 is not original", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, this.parent.ID);
                try
                {
                    JsonNode jsonNode = JsonNode.Parse(base.UIJson);
                    jsonNode["default_focus"] = true;
                    base.UIJson = jsonNode.ToJsonString();
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("parse error - %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, e.Message);
                }
            }
        }
    }
}
