/*
 * Shows a source icon preview whose width comes from the entity's bottom extension data, passing
 * creation and updates on to the icon-preview base. Create and Update both recompute the width
 * first, so ViewSize.Width is already set when the base code runs. Hover events switch the
 * high-contrast inner line and keep the infotray above the tile while the pointer is over the
 * view.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin;
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// @brief VPHomeSourceIconView (inherited from ViewPluginBase)
    /// </summary>
    class VPHomeSourceIconView : VPHomeIconPreviewBase
    {
#region VP methods

        public static readonly string CLASS_ID = "SourcePreview";
        public static readonly string DOXYGEN = @"This ViewPlugin is used to display sourceIcon in EdenView. SourcePreview is the subclass of iconpreview.
@Required Item : focused_icon, unfocused_icon
@Optional Item : title, subtitle
@Extension : icon_downscale, current_source, power_state, check_icon, power_off_icon, bottom_badge_icon
@UpdateAttribute : title_bindstyle, subtitle_bindstyle";

        public VPHomeSourceIconView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC();
            // Cleared in the constructor, before any Create call can read it.
            this.bBGPlateRound = false;

        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeSourceIconView(parent, CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            // Runs before base.Create so the width is decided before the base builds the view.
            UpdateWidthAttr(entity);
            base.Create(myView, entity);
        }

        public override void Update(Entity entity)
        {
            UpdateWidthAttr(entity);
            base.Update(entity);
        }

        public override void OnHovered(
            global::System.Object source,
            Tizen.NUI.BaseComponents.View. HoverEventArgs e)
        {
            FSLogger.DebugC("OnHovered %s1 - %s2", ClassID, InstanceID);

            // Only the state of the first hover point is checked.
            Tizen.NUI.PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());
            switch (stateType)
            {
                case Tizen.NUI.PointStateType.Down:
                case Tizen.NUI.PointStateType.Motion:
                    // The inner line is hidden before it is shown with true, and the infotray is
                    // then raised so it is drawn above the tile.
                    imageTile?.HideHCInnerLine();
                    imageTile?.ShowHCInnerLine(true);
                    infotray?.RaiseToTop();
                    bHovered = true;
                    break;
                case Tizen.NUI.PointStateType.Leave:
                case Tizen.NUI.PointStateType.Interrupted:
                    imageTile?.HideHCInnerLine();
                    // On leave, the line is shown again with false only when high contrast is on
                    // and isIconFit is set; otherwise it stays hidden.
                    if (SystemProperty.Instance.HighContrast && isIconFit)
                    {
                        imageTile?.ShowHCInnerLine(false);
                        infotray?.RaiseToTop();
                    }
                    bHovered = false;
                    break;
            }
        }

#endregion

#region internal methods
        /// <summary>
        /// Accepts a bottom-extension width only from 11 up to one below defaultUnfocusedWidth;
        /// anything else, including a missing extension (width stays 0), uses the default. For
        /// example, a width of 5 gives the default. Because of the 11 lower bound, the extension is
        /// never null when it is read in the first branch.
        /// </summary>
        private void UpdateWidthAttr(Entity entity)
        {
            int width = 0;
            UIData uiData = GetUIData(entity);

            VPHomeIconPreviewBase.VPImageTileBottomExtension bottomExtensionData = GetBottomExtension(uiData);

            if (bottomExtensionData != null)
            {
                width = bottomExtensionData.width;
            }

            if (width >= 11 && width < defaultUnfocusedWidth)
            {
                ViewSize.Width = bottomExtensionData.width;
                FSLogger.DebugC("%s1 : width = %d1 -> %d2", uiData.title, width, ViewSize.Width);
            }
            else
            {
                ViewSize.Width = defaultUnfocusedWidth;
            }
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
#endregion
    }

}
