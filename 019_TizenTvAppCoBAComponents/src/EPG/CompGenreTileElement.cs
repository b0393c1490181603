/*
 * Renders one tile's UI JSON from the GenreManager entry that matches its genre id. The launcher
 * key gets a localized title, a tile type that depends on the genre-filter flag, and fixed
 * launcher icons. Any other id is parsed as a number, mapped to a root genre through the TV Plus
 * API, and given that genre's background image, with "ALL" as the fallback. Update stores the
 * serialized result in UIJson and logs it.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

using System.Text.Json;
using Tizen.TV.Broadcast.Hybridcast;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    /// <summary>
    /// BPI Element of Genre List Tile
    /// </summary>
    public class CompGenreTileElement : Element
    {
        /// <summary>
        /// Same value as the owning tile's instance id; the lookup key into GenreManager.
        /// </summary>
        private string genreId = "";

        public CompGenreTileElement(Entity parent, string instanceId = "")
            : base(parent)
        {
            FSLogger.DebugC("CompGenreTileElement Constructor - %s1", instanceId);
            genreId = instanceId;
        }

        public override void Update()
        {
            UIJson = UIData();
            FSLogger.Debug(UIJson);
        }

        private string UIData()
        {
            FSLogger.DebugC("CompGenreTileElement - GenreId:%s1", genreId);

            UIData uiData = GenreManager.Instance.GetGenreData(genreId);

            // Launcher handling is chosen by comparing the id with Const.EPG_LAUNCHER, the same
            // key SetGenreData uses for that entry.
            if (genreId == Const.EPG_LAUNCHER)
            {
                ResourceEPG.SetLanguage();
                uiData.title = Text.EPG.Resources.SID_GUIDE_KR_PYUNSUNGPYO;
                // The flag is read once and then cached by GenreManager, so the launcher type does
                // not change within a run.
                uiData.type = GenreManager.Instance.GenreFilterSupport ? "VPEPGLauncherTile" : "VPEPGLauncherOnlyTile";
                uiData.focused_bg_icon = ResourceEPG.GetResourcePath(ImageResourceConst.EPG_LAUNCHER_BG);
                uiData.focused_icon = ResourceEPG.GetResourcePath(ImageResourceConst.EPG_LAUNCHER_ICON);
                FSLogger.DebugC("bouquetID:%s1\tTitle:%s2\tfocused_bg_icon:%s3", genreId, uiData.title, uiData.focused_bg_icon);
            }
            else
            {
                uiData.type = "VPEPGGenreTile";
                
                String genreRootId;
                // Ids that SetGenreData adds, apart from the launcher, are decimal strings
                // produced by GetGenreId().ToString(), so Convert.ToUInt64 can parse them.
                if(!HybridcastAPIFactory.GetTVPlusAPI().GetGenreId(Convert.ToUInt64(genreId), out genreRootId))
                {
                    FSLogger.ErrorC("ITVPlus::GetGenreId(%s1) fail", genreId);
                    // When the lookup fails, the generic "ALL" root is used so that the tile still
                    // gets a background.
                    genreRootId = "ALL";
                }

                uiData.focused_bg_icon = ResourceEPG.GetResourcePathByGenre(genreRootId);

                // Second fallback: a genre root that has no image path also falls back to the
                // "ALL" image.
                if(string.IsNullOrEmpty(uiData.focused_bg_icon))
                {
                    uiData.focused_bg_icon = ResourceEPG.GetResourcePathByGenre("ALL");
                }

                FSLogger.DebugC("bouquetID:%s1\tGenreID:%s2\tTitle:%s3\tfocused_bg_icon:%s4", genreId, genreRootId, uiData.title, uiData.focused_bg_icon);
            }

            return JsonSerializer.Serialize(uiData);
        }

    }
}
