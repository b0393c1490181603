/*
 * The launcher tile plugin. It builds a 28 by 14 launcher card with a background, an icon and a
 * title, and fills the icon from focused_icon on top of the base fields. On selection it launches
 * the EPG app control with only the calling app id. VPEPGLauncherOnlyTile inherits all of this and
 * changes only the preset and the size.
 */
using Tizen.NUI.BaseComponents;
using System.Text.Json.Nodes;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin
{
    class VPEPGLauncherTile : VPEPGBaseTile
    {
        public static readonly string CLASS_ID = nameof(VPEPGLauncherTile);
        public static readonly string DOXYGEN = CLASS_ID + " Doxygen";

        public VPEPGLauncherTile(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug($"VPEPGLauncherTile constructor");
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC($"Alloc: {CLASS_ID} - {instanceId}");
            return new VPEPGLauncherTile(parent, CLASS_ID, instanceId);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            FSLogger.InfoC($"OnSelected {ClassID} - {InstanceID}");
            var param = new Dictionary<string, string>();
            param.Add("called_app", "com.quavilor.tv.coba.epg");
            // Unlike the genre tile, this launch sends no genre_id.
            AppLauncher.LaunchApp("http://quavilor.com/tv/appcontrol/operation/epg", param);
        }

        public override string Doxygen() { return DOXYGEN; }
        public override UnitSize UnfocusedUnitSize() { return new UnitSize(Const.EPG_LAUNCHER_CARD_WIDTH, Const.EPG_LAUNCHER_CARD_HEIGHT);  }

        protected override void CreateCard()
        {
            PresetManager.RegisterPreset("C_EPGLauncherCard_01", typeof(EPGLauncherCardPreset));

            card = new EPGTileCard("C_EPGLauncherCard_01", true);
            FSLogger.Debug($"C_EPGLauncherCard_01 created {card}");
        }

        /// <summary>
        /// The card check comes first because the icon is written before the base method runs its
        /// own check. base.UpdateCard then sets the title, background and genre id, resizes the
        /// card and lays it out again.
        /// </summary>
        protected override void UpdateCard(JsonObject uiJson)
        {
            if (card)
            {
                // If focused_icon is missing, null is written into the icon image.
                card.ImageUrlIcon = uiJson["focused_icon"]?.ToString();
                base.UpdateCard(uiJson);
            }
        }
    }
}
