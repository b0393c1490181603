/*
 * Shows one animated tooltip at a time through the lazily created Instance. ShowTooltip removes
 * any earlier tooltip and narrows the width to fit the screen edge. It then attaches the new
 * tooltip to the given layout and animates it in with the shared animation. HideTooltip detaches
 * and disposes the tooltip, and the finalizer clears the animation.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// FSTooltip
    /// </summary>
    internal class FSTooltip
    {
        private static FSTooltip instance = null;
        private Tooltip tooltip = null;
        private FluxAnimation tooltipAni = null;


        /// <summary>
        /// Created on first access, so every caller shares the same tooltip and animation state.
        /// </summary>
        internal static FSTooltip Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FSTooltip();
                }
                return instance;
            }
        }
        private FSTooltip()
        {
            // The animation object is made once and reused by each ShowTooltip call; StopFinal
            // keeps the end values if the animation is stopped early.
            tooltipAni = new FluxAnimation();
            tooltipAni.Looping = false;
            tooltipAni.EndAction = Animation.EndActions.StopFinal;
        }

        /// <summary>
        /// ~FSTooltip
        /// </summary>
        ~FSTooltip()
        {
            tooltipAni.Clear();
            tooltipAni.Dispose();
            tooltipAni = null;
            HideTooltip();
        }
        
        /// <summary>
        /// Default maximum tooltip width in units, narrowed in ShowTooltip near the screen edge.
        /// </summary>
        private static int tooltipWidth = 98;
        internal enum Type
        {
            AmbientLauncher,
            MovableLauncher,
        }

        /// <summary>
        /// ShowTooltip
        /// </summary>
        internal void ShowTooltip(string message, Layout bg, UnitPosition pos, Type type = Type.AmbientLauncher)
        {
            // Runs before the null check, so a call with a null position still removes the current
            // tooltip.
            HideTooltip();

            if (pos == null)
            {
                FSLogger.DebugC("pos is null");
                return;
            }
            FSLogger.DebugC("msg = %s1 pos = (%d1, %d2)", pos.X, pos.Y, 9999999L, 9999999L, 9999999L, message);

            // Width is reduced so the tooltip stays inside the screen. For example, in LTR with
            // pos.X = 60, maxWidth becomes 55 instead of 98; in RTL with WINDOW_WIDTH = 1920 and pos.X =
            // 1850, maxWidth becomes 65.
            var maxWidth = tooltipWidth;
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                // Shrinks only when fewer than tooltipWidth units remain to the right of pos.X;
                // the 5-unit margin matches the offset used when positioning below.
                if (GUIDef.WINDOW_WIDTH - pos.X < tooltipWidth)
                {
                    maxWidth = GUIDef.WINDOW_WIDTH - pos.X - 5;
                }
            }
            else
            {
                if (pos.X - tooltipWidth < 0)
                {
                    maxWidth = pos.X - 5;
                }
            }

            // The tooltip starts at the reduced SCALE_DISAPPEAR scale and is anchored by its
            // bottom-left pivot, so UnitPosition places its lower edge; y = -3 puts that edge just
            // above the top of bg.
            tooltip = new Tooltip("C_TooltipMultiLine_02", message, null)
            {
                Name = "TooltipAmbient",
                MultiLineMaxWidth = maxWidth,
                Scale = GUIDef.SCALE_DISAPPEAR,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = ParentOrigin.BottomLeft,
                PositionUsesPivotPoint = true
            };

            bg.Add(tooltip);

            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomLeft;
                // In RTL the tooltip extends rightward from pos.X, with its arrow at the bottom
                // left. In LTR the right edge sits at pos.X + 5 and the tooltip extends left by
                // maxWidth.
                tooltip.UnitPosition = new UnitPosition((pos.X - 5), -3);
            }
            else
            {
                tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomRight;
                tooltip.UnitPosition = new UnitPosition((pos.X - maxWidth + 5), -3);
            }
            // Opacity starts at zero and is raised by the animation below, so the tooltip fades in
            // instead of appearing at once.
            tooltip.Opacity = 0.0f;
            tooltip.Show();

            // Clearing drops the animations queued by an earlier call before the new scale and
            // opacity targets are added.
            tooltipAni.Clear();
            tooltipAni.AnimateTo(tooltip, "Scale", GUIDef.SCALE_NORMAL, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_ELASTIC);
            tooltipAni.AnimateTo(tooltip, "Opacity", 1, 100, 500, GUIDef.ALPHAFUNCTION_FLUX_ELASTIC);
            tooltipAni.Play();
        }
        /// <summary>
        /// HideTooltip
        /// </summary>
        internal void HideTooltip()
        {
            // Does nothing when no tooltip is shown, so repeated calls have no further effect;
            // nulling the field lets the next ShowTooltip start from an empty state.
            if (tooltip != null)
            {
                tooltip.Unparent();
                tooltip.Dispose();
                tooltip = null;
            }
        }
    }
}
