using Tizen.NUI;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class EraseUtil
    {
        /// <summary>
        /// Stops and disposes the timer, then nulls the caller's reference so a repeated call does
        /// nothing.
        /// </summary>
        public static void DisposeAndEraseTimer<T>(ref T timer)
            where T : Timer
        {
            if(timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Stops and detaches the animation and clears the caller's reference; a null reference is
        /// ignored.
        /// </summary>
        public static void DisposeAndEraseAni(ref FrameAnimation animation)
        {
            if(animation != null)
            {
                animation.Stop();
                animation.Detach();
                animation = null;
            }
        }
    }
}
