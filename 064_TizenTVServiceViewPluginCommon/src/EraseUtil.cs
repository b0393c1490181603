using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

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
        public static void DisposeAndEraseAni<T>(ref T animation)
            where T : FluxAnimation
        {
            if(animation != null)
            {
                animation.Stop();
                animation.Clear();
                animation = null;
            }
        }

        /// <summary>
        /// Takes the view off its parent, disposes it and clears the caller's reference; a null reference is
        /// ignored.
        /// </summary>
        public static void DisposeAndErase<T>(ref T view)
            where T : View
        {
            if(view != null)
            {
                view.Unparent();
                view.Dispose();
                view = null;
            }
        }

        /// <summary>
        /// <see cref="DisposeAndErase"/> for a layout.
        /// </summary>
        public static void DisposeAndEraseLayout<T>(ref T layout)
            where T : Layout
        {
            DisposeAndErase(ref layout);
        }

        /// <summary>
        /// <see cref="DisposeAndErase"/> for a component.
        /// </summary>
        public static void DisposeAndEraseComponent<T>(ref T component)
            where T : Component
        {
            DisposeAndErase(ref component);
        }
    }
}
