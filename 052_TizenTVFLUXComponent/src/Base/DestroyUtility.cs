/*
 * Each method takes the caller's field by ref, releases what it holds and sets the field to null,
 * so a second call on the same field does nothing.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Takes a view, layer, timer or animation player off what holds it, disposes it and clears the caller's field.
    /// </summary>
    internal static class DestroyUtility
    {
        internal static void DestroyView<T>(ref T view) where T : View
        {
            if (view == null)
            {
                return;
            }
            // A ComponentBase runs its own Destroy before the view is unparented and disposed.
            if (view is ComponentBase component)
            {
                component.Destroy();
            }
            view.Unparent();
            view.Dispose();
            view = null;
        }

        internal static void DestroyLayer(ref Layer layer)
        {
            layer?.Dispose();
            layer = null;
        }

        internal static void DestroyTimer(ref Timer timer)
        {
            if (timer == null)
            {
                return;
            }
            timer.Stop();
            timer.Dispose();
            timer = null;
        }

        internal static void DestroyFluxAnimationPlayer<T>(ref T player) where T : FluxAnimationPlayer
        {
            // The player is only stopped with StopFinal, not disposed, before the field is
            // cleared.
            player?.Stop(FluxAnimationPlayer.EndActions.StopFinal);
            player = null;
        }

        internal static void DestroyFrameAnimation<T>(ref T animation) where T : FrameAnimation
        {
            // Only the reference is cleared; the animation itself is left as it is.
            animation = null;
        }
    }
}
