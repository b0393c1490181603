/*
 * The genre tile plugin. It registers and builds the genre card preset, sizes itself 38 by 14 when
 * unfocused, and on selection launches the EPG app control with the card's genre id. Alloc is the
 * function the factory registers, and it passes the class name as the class id.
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
    class VPEPGGenreTile : VPEPGBaseTile
    {
        /// <summary>
        /// nameof gives the literal class name, so CLASS_ID is VPEPGGenreTile and DOXYGEN is that
        /// name followed by a space and Doxygen.
        /// </summary>
        public static readonly string CLASS_ID = nameof(VPEPGGenreTile);
        public static readonly string DOXYGEN = CLASS_ID + " Doxygen";

        public VPEPGGenreTile(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug($"VPEPGGenreTile constructor");
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC($"Alloc: {CLASS_ID} - {instanceId}");
            return new VPEPGGenreTile(parent, CLASS_ID, instanceId);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            FSLogger.InfoC($"OnSelected {ClassID} - {InstanceID} GenreId:{card.GenreId}");
            var param = new Dictionary<string, string>();
            param.Add("called_app", "com.quavilor.tv.coba.epg");
            // GenreId comes from the genre_id key of the latest UI JSON. It stays empty if no JSON
            // arrived and is null if the key was absent.
            param.Add("genre_id", card.GenreId);
            AppLauncher.LaunchApp("http://quavilor.com/tv/appcontrol/operation/epg", param);
        }

        public override string Doxygen() { return DOXYGEN; }
        public override UnitSize UnfocusedUnitSize() { return new UnitSize(Const.EPG_GENRE_CARD_WIDTH, Const.EPG_GENRE_CARD_HEIGHT); }

        protected override void CreateCard()
        {
            PresetManager.RegisterPreset("C_EPGGenreCard_01", typeof(EPGGenreCardPresent));

            card = new EPGTileCard("C_EPGGenreCard_01", true);
            FSLogger.Debug($"C_EPGGenreCard_01 created {card}");
        }
    }
}
