/*
 * Supplies popup scale defaults and plays appear and disappear animations on a popup view.
 * PlayAppearAnimation picks the scales from PopupDefaultValues by orientation and the system
 * Enlarge setting. PopupUtility creates its two animation players only when
 * FeatureManager.IsSupportFluxAnimation is true. Without that support, both play methods set the
 * final opacity and scale at once.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Provides default values of the popup.
    /// </summary>
    public static class PopupDefaultValues
    {
        /// <summary>
        /// @brief sets the scale of landscape and portrait for Popup.
        /// </summary>
        public static float NormalPortraitScale = Constant.NORMAL_POPUP_SCALE_VALUE_PORTRAIT;
        /// <summary>
        /// @brief sets the scale of enlarge landscape and portrait for Popup.
        /// </summary>
        public static float EnlargePortraitScale = Constant.ENLARGE_POPUP_SCALE_VALUE_PORTRAIT;
        /// <summary>
        /// @brief sets the scale of landscape for Popup.
        /// </summary>
        public static float NormalLandscapeScale = Constant.NORMAL_POPUP_SCALE_VALUE_LANDSCAPE;
        /// <summary>
        /// @brief sets the scale of enlarge landscape for Popup.
        /// </summary>
        public static float EnlargeLandscapeScale = Constant.ENLARGE_POPUP_SCALE_VALUE_LANDSCAPE;
    }

    /// <summary>
    /// Owns both animation players; Dispose hands each one to DestroyUtility by reference.
    /// </summary>
    internal class PopupUtility : IDisposable
    {
        private FluxAnimationPlayer appearAnimationPlayer;
        private FluxAnimationPlayer disappearAnimationPlayer;

        internal PopupUtility()
        {
            // When the feature is off, both players stay null and every later call takes the
            // non-animated path.
            if (FeatureManager.IsSupportFluxAnimation)
            {
                appearAnimationPlayer = new FluxAnimationPlayer(MotionTypes.Undefined);
                disappearAnimationPlayer = new FluxAnimationPlayer(MotionTypes.Undefined);
            }
        }

        public void Dispose()
        {
            DestroyUtility.DestroyFluxAnimationPlayer(ref appearAnimationPlayer);
            DestroyUtility.DestroyFluxAnimationPlayer(ref disappearAnimationPlayer);
        }

        internal void PlayAppearAnimation(FluxView view)
        {
            float scale = 0f;

            // Target scale is the normal scale for the orientation, multiplied by the enlarge
            // scale only when Enlarge is on. For example, in landscape with Enlarge off it is
            // NormalLandscapeScale × 1.0.
            if (FeatureManager.IsPortrait())
            {
                scale = PopupDefaultValues.NormalPortraitScale * (SystemProperty.Instance.Enlarge ? PopupDefaultValues.EnlargePortraitScale : 1.0f);
            }
            else
            {
                scale = PopupDefaultValues.NormalLandscapeScale * (SystemProperty.Instance.Enlarge ? PopupDefaultValues.EnlargeLandscapeScale : 1.0f);
            }

            if (FeatureManager.IsSupportFluxAnimation && appearAnimationPlayer != null)
            {
                // The view starts hidden and scaled by SCALE_APPEAR_01 relative to the target,
                // then animates toward the target.
                view.Opacity = Constant.OPACITY_HIDE;
                view.Scale = new Vector3(scale * Constant.SCALE_APPEAR_01, scale * Constant.SCALE_APPEAR_01, 1.0f);

                // Stops both players at their final state, so a running disappear animation does
                // not compete with this one.
                Reset();
                appearAnimationPlayer.AnimateTo(view, MotionTypes.FadeIn_02);

                // The scale animates only if Appear_01 has a spec entry; otherwise only the fade
                // runs.
                if (MotionSpec.specTable.TryGetValue(MotionTypes.Appear_01, out MotionSpec spec))
                {
                    appearAnimationPlayer.AnimateTo(view, "Scale", new Vector3(scale, scale, 1.0f), spec.StartTime, spec.EndTime, spec.Curve);
                }
                appearAnimationPlayer.Play();
            }
            else
            {
                view.Opacity = Constant.OPACITY_ORIGINAL;
                view.Scale = new Vector3(scale, scale, 1.0f);
            }
        }

        internal void PlayDisappearAnimation(FluxView view)
        {
            if (FeatureManager.IsSupportFluxAnimation && disappearAnimationPlayer != null)
            {
                Reset();
                disappearAnimationPlayer.AnimateTo(view, MotionTypes.FadeOut_02);
                disappearAnimationPlayer.AnimateTo(view, MotionTypes.Disappear_01);
                disappearAnimationPlayer.Play();
            }
            else
            {
                // Without animation the view is hidden at once and its scale set back to
                // SCALE_ORIGINAL.
                view.Opacity = Constant.OPACITY_HIDE;
                view.Scale = new Vector3(Constant.SCALE_ORIGINAL, Constant.SCALE_ORIGINAL, 1.0f);
            }
        }

        /// <summary>
        /// Reached only on the animated paths, where the constructor created both players.
        /// </summary>
        private void Reset()
        {
            appearAnimationPlayer.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            disappearAnimationPlayer.Reset(FluxAnimationPlayer.EndActions.StopFinal);
        }

        internal static bool NeedRestoreKey { get; set; } = true;
    }
}
