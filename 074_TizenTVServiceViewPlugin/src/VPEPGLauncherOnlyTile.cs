/*
 * A launcher tile variant that keeps the launcher tile's selection and JSON handling but uses the
 * taller 28 by 23 card preset and unfocused size. Its own CLASS_ID hides the base one, so Alloc
 * and the factory register it under its own name.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.ViewPlugin
{
    class VPEPGLauncherOnlyTile : VPEPGLauncherTile
    {
        public static readonly string CLASS_ID = nameof(VPEPGLauncherOnlyTile);
        public static readonly string DOXYGEN = CLASS_ID + " Doxygen";

        public VPEPGLauncherOnlyTile(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug($"VPEPGLauncherOnlyTile constructor");
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC($"Alloc: {CLASS_ID} - {instanceId}");
            return new VPEPGLauncherOnlyTile(parent, CLASS_ID, instanceId);
        }

        public override UnitSize UnfocusedUnitSize() { return new UnitSize(Const.EPG_LAUNCHER_ONLY_CARD_WIDTH, Const.EPG_LAUNCHER_ONLY_CARD_HEIGHT); }

        protected override void CreateCard()
        {
            PresetManager.RegisterPreset("C_EPGLauncherOnlyCard_01", typeof(EPGLauncherOnlyCardPreset));

            // The preset name passed to the card must match the one registered on the line above.
            card = new EPGTileCard("C_EPGLauncherOnlyCard_01", true);
            FSLogger.Debug($"C_EPGLauncherOnlyCard_01 created {card}");
        }
    }
}
