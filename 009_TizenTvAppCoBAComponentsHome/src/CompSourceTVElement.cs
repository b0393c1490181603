/*
 * Produces the UI JSON for the TV source tile and decides whether the tile is the current source.
 * Update picks one of two paths. The original component or a movable copy gets the preview or
 * movable layout, with the TV key operator's name and logo written over the title and icons when a
 * key operator is enabled. Any other copy gets the launcher icon layout. UpdateTVKeyStatus fills
 * the three public TV key fields that Update reads, and the owning component also calls it when
 * the TV type changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceTVElement : CompSourceElementBase
    {
        /// <summary>
        /// Set true only when the key manager reports an operator with a non-empty name and a logo
        /// file that exists; Update then replaces the tile's title and both icons with those
        /// values.
        /// </summary>
        public bool tvKeyEnabled = false;
        public string? tvKeyOperatorName = null;
        public string? tvKeyIconPath = null;

        /// <summary>
        /// Starts as the combined TV|TVPlus flag and is replaced from the parent component in the
        /// constructor and on each Update.
        /// </summary>
        private Globals.TVType tvType = Globals.TVType.TV | Globals.TVType.TVPlus;
        public string? sourceType = null;
        public CompSourceTVElement(Entity entity) : base(entity, true)
        {
            // The type is read before UpdateTVKeyStatus because that method does nothing unless
            // the type carries the TV flag.
            tvType = CompSourceCommon.GetTVTypeFromComponent(parent);
            UpdateTVKeyStatus();
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor(null);
        }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            // Re-read on every update so a type change applied by the owning component is picked
            // up here.
            tvType = CompSourceCommon.GetTVTypeFromComponent(parent);
            bool IsMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            ResourceSource.SourceCommonData common = new ResourceSource.SourceCommonData();
            common.connection_state = true;
            if(parent.IsOriginalComponent() || IsMovableState)
            {
                UpdateSourceType();
                common.source = sourceType;
                common.current_source = IsCurrentSource(currentSourceState);
                common.power_state = Convert.ToInt32(SourcePowerState.NO_CAP);
                common.isTVKeyOperatorEnable = tvKeyEnabled;
                common.bg_colorchip = "CC_Home_Device";

                UIJson = IsMovableState?
                    ResourceSource.SourceLauncherMovable(common): // For movable
                    ResourceSource.SourcePreview(common);

                // The parsed JSON is edited in place; if parsing or editing throws, the error is
                // logged and UIJson keeps the unmodified layout.
                if(tvKeyEnabled)
                {
                    try{
                        var jsonObj = JsonNode.Parse(UIJson);
                        jsonObj["title"] = tvKeyOperatorName;
                        jsonObj["focused_icon"] = tvKeyIconPath;
                        jsonObj["unfocused_icon"] = tvKeyIconPath;
                        UIJson = jsonObj.ToJsonString();
                    }
                    catch(Exception e)
                    {
                        FSLogger.ErrorC($"parse error - {e.Message}");
                    }
                }
            }
            else // TV_Launcher
            {
                // The launcher layout receives only the real type name as its source; the
                // current-source and TV key fields stay at their defaults.
                common.source = CompSourceCommon.RealTVType(tvType).ToString();
                UIJson = ResourceSource.SourceLauncher(common, ResourceSource.ComponentType.SourceLauncherIcon);
            }
            UpdateDefaultFocus();
            UpdateMSLayer();

            FSLogger.InfoC(UIJson);
            // rawTitle is built with the launcher icon type in both branches above.
            rawTitle = ResourceSource.SourceRawTitle(common, ResourceSource.ComponentType.SourceLauncherIcon);
            FSLogger.InfoC($"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");

            return true;
        }

        public override bool IsCurrentSource(CurrentSourceState currentSourceState)
        {
            // With the multi-source layer on, this tile never reports itself as the current
            // source.
            if(IsSupportMSLayer)
            {
                FSLogger.ErrorC($"[MVP] DO NOT support CurrentSource");
                return false;
            }

            // The combined TV|TVPlus type uses the base check. A single type is decided by the
            // current source status: TVPlus status matches only TVPlus, and any other status
            // matches only TV.
            if(tvType.Equals(Globals.TVType.TV | Globals.TVType.TVPlus))
                return base.IsCurrentSource(currentSourceState);

            CurrentSourceInfo.GetCurrentSource(out string sourceType, out CurrentSourceInfo.Status status);

            if(status == CurrentSourceInfo.Status.Selected_TVPlus)
                return tvType.Equals(Globals.TVType.TVPlus);
            else
                return tvType.Equals(Globals.TVType.TV);
        }

        public void UpdateTVKeyStatus()
        {
            // Returns without touching the key fields, so a type lacking the TV flag (TVPlus
            // alone) keeps whatever values were set earlier.
            if(!tvType.HasFlag(Globals.TVType.TV))
            {
                FSLogger.InfoC($"Only TV type supports TVKey");
                return;
            }

            try{
                 if(Singleton<Tizen.TV.Service.CoBA.Core.Manager.TVKeyManager>.GetInstance().GetTVKeyOperatorInfo(out string tvKeyProviderName, out string tvKeyProviderLongName, out string tvKeyProviderLogoPath))
                 {
                    // A missing logo file disables the key even when the name is valid; both the
                    // name and the file must pass before the fields are set.
                    var fileInfo = new FileInfo(tvKeyProviderLogoPath);
                    if(string.IsNullOrEmpty(tvKeyProviderName) || !fileInfo.Exists)
                    {
                        this.tvKeyEnabled = false;
                        this.tvKeyOperatorName = null;
                        this.tvKeyIconPath = null;
                        FSLogger.InfoC($"Invalid! - Operator:[{tvKeyProviderName}] Logo:[{tvKeyProviderLogoPath}] (Exists: {(fileInfo.Exists?"T":"F")})");
                    }
                    else
                    {
                        this.tvKeyEnabled = true;
                        this.tvKeyOperatorName = tvKeyProviderName;
                        this.tvKeyIconPath = tvKeyProviderLogoPath;
                    }
                }
                else
                {
                    this.tvKeyEnabled = false;
                    this.tvKeyOperatorName = null;
                    this.tvKeyIconPath = null;
                }

                FSLogger.InfoC($"OnTVKeyStatusChanged - Enable[{(this.tvKeyEnabled?"T":"F")}] Operator:[{this.tvKeyOperatorName}] Logo:[{this.tvKeyIconPath}]");
            }
            catch(Exception e)
            {
                // An exception here leaves the key fields as they were before the call, since
                // every assignment comes after the calls that can throw.
                FSLogger.Error(e);
            }
        }

        private void UpdateSourceType()
        {
            // Only the exact TVPlus flag maps to "TVPlusOnly"; any other value, including
            // TV|TVPlus, is converted by RealTVType.
            sourceType = tvType.Equals(Globals.TVType.TVPlus) ? "TVPlusOnly" : CompSourceCommon.RealTVType(tvType).ToString();
        }

        public override List<string> GetInterestAPPIDs()
        {
            // A new list is returned on each call, so callers may modify it freely.
            return new List<string>() {
                "org.tizen.tv-viewer",
                "org.tizen.epg",
                "org.tizen.schedule-manager",
                "com.quavilor.tv.hdmi-troubleshooting"
            };
        }
    }
}
