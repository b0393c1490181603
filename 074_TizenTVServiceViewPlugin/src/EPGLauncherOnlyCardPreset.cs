/*
 * A launcher card preset whose only change is the taller 28 by 23 card size.
 */
namespace Tizen.TV.Service.ViewPlugin
{
    class EPGLauncherOnlyCardPreset : EPGLauncherCardPreset
    {
        protected override Tizen.TV.FLUX.UnitSize GetCardSize()
        {
            return new Tizen.TV.FLUX.UnitSize(Const.EPG_LAUNCHER_ONLY_CARD_WIDTH, Const.EPG_LAUNCHER_ONLY_CARD_HEIGHT);
        }
    }
}
