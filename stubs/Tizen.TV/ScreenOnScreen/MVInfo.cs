// Stand-in for the TV's multiview screen information (Tizen.TV.ScreenOnScreen.MVInfo): the screen positions.
namespace Tizen.TV.ScreenOnScreen
{
    public class MVInfo
    {
        /// <summary>A screen of the multiview; no caller names one, no file gives their numbers.</summary>
        public enum MVScreenPosition
        {
        }
    }
}
