/*
 * A home-screen tile built on an image-tile base: it shows a fixed-size, tinted main image and,
 * while focused or hovered, a tooltip whose text comes from the entity's home extension
 * tooltip_msg. Create sets the sizes, colours and disabled inputs, then calls UpdateView, which
 * Update also calls on every later data change. UpdateView stores the text in tooltipText and then
 * shows or removes the tooltip depending on focus. UpdateToolTip builds the tooltip layout and
 * tooltip only when they are missing. Unfocus, the end of a hover, empty text and Destroy each
 * tear them down through DestroyTooltip.
 */
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.Service.ViewPlugin
{
    // -------------------------------------
    // * @class     VPSystemEditView
    // * @brief     VPHomeImageTileBasic03을 이용한 Tile 입니다.
    // * @extension focused_icon, tooltip_msg
    // -------------------------------------
    internal class VPSystemEditView : VPHomeImageTileBasic03
    {
        /// <summary>
        /// Alloc passes this id to the constructor as the class id.
        /// </summary>
        public static readonly string CLASS_ID = "SystemEditPreview";

        /// <summary>
        /// Doxygen() returns this text unchanged.
        /// </summary>
        public static readonly string DOXYGEN = "This ViewPlugin is used to display VPHomeLauncherEditView in Home.\n"
            + "@Required Item : focused_icon extension : tooltip_msg\n";

        /// <summary>
        /// Both tooltip fields are created by UpdateToolTip when null and are passed by ref to
        /// EraseUtil.DisposeAndErase in DestroyTooltip; the tooltip is a child of tooltipLayout.
        /// </summary>
        private Tooltip tooltip = null;
        /// <summary>
        /// Set from the extension's tooltip_msg in UpdateView; null or whitespace means no tooltip
        /// is shown.
        /// </summary>
        private string tooltipText = null;
        private Layout tooltipLayout = null;

        public VPSystemEditView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug("");
        }

        public override void Create(FluxView myView, Entity entity)
        {
            // Assigned before base.Create; UpdateView later compares the view's UnitSize with this
            // 16 by 20 value and resizes on a mismatch.
            viewSize = new UnitSize(16, 20);
            base.Create(myView, entity);
            // The inner tile is 10 by 10 units and the main image inside it is 8 by 8.
            imageTile.UnitSize = new UnitSize(10, 10);
            if (imageTile.GetElement("MainImage") is ImageBox mainImage)
            {
                mainImage.UseOverlayColor = true;
                mainImage.ThemeOverlayColorPreset = "CP_Info1100";
                mainImage.UnitSize = new UnitSize(8, 8);
            }
            bgLayout.LayoutParam.Align = Aligns.BottomLeft;
            bgLayout.LayoutParam.Padding.Top = 2;
            imageTile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
            // Touch, tap and hover input are switched off on the inner image tile.
            imageTile.InputEnabler["Touch"] = false;
            imageTile.InputEnabler["Tap"] = false;
            imageTile.InputEnabler["Hover"] = false;
            UpdateView(entity);
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.Debug("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPSystemEditView(parent, CLASS_ID, instanceId);
        }

        public override void OnSelected()
        {
            base.OnSelected();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.Debug("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // Focus shows the tooltip only if UpdateView has already stored non-blank text.
            UpdateToolTip();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.Debug("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            // Losing focus removes the tooltip whatever the text.
            DestroyTooltip();
        }

        public override void OnHovered(object source, View.HoverEventArgs e)
        {
            FSLogger.Debug("OnHovered %s1 - %s2", ClassID, InstanceID);
            // Only the state of the first touch point (index 0) decides the branch.
            var stateType = e.Hover.GetState(0);
            FSLogger.Info("stateType : %s1", stateType.ToString());
            switch (stateType)
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                {
                    // The tooltip is shown only while no menu is displayed, but the highlight
                    // colours below are applied in either case.
                    if (Page.CurrentState.MenuDisplayed == false)
                    {
                        UpdateToolTip();
                    }
                    imageTile.ThemeColor["PlaneColorInternal"].ColorChip = "CC_Basic1100";
                    if(imageTile.GetElement("MainImage") is ImageBox mainImage)
                    {
                        mainImage.ThemeOverlayColorChip = "CC_Basic2100";
                    }
                    break;
                }
                // These states remove the tooltip and clear the colour chips, then restore the
                // same presets Create set; any other state changes nothing.
                case PointStateType.Up:
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                {
                    DestroyTooltip();
                    if(imageTile.GetElement("MainImage") is ImageBox mainImage)
                    {
                        mainImage.ThemeOverlayColorChip = null;
                        mainImage.ThemeOverlayColorPreset = "CP_Info1100";
                    }
                    imageTile.ThemeColor["PlaneColorInternal"].ColorChip = null;
                    imageTile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    break;
                }
            }
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);
            // UpdateView runs after base.Update so that the tooltip reflects the new entity's
            // text.
            UpdateView(entity);
        }

        private void UpdateToolTip()
        {
            if (string.IsNullOrWhiteSpace(tooltipText))
            {
                // Blank text removes any existing tooltip rather than showing an empty one.
                DestroyTooltip();
            }
            else
            {
                // This custom key is set to true each time a tooltip is shown.
                Singleton<Vdb>.GetInstance().SetCustomKey("hide_toast", true);
                if (null == tooltipLayout)
                {
                    // Built once: its top centre is pinned to the bottom centre of imageTile, it
                    // is scaled to 0.833, and it wraps its content.
                    tooltipLayout = new Layout(LayoutTypes.Linear)
                    {
                        PivotPoint = PivotPoint.TopCenter,
                        ParentOrigin = ParentOrigin.BottomCenter,
                        PositionUsesPivotPoint = true,
                        Scale = new Vector3(0.833f, 0.833f, 1.0f)
                    };
                    tooltipLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                    tooltipLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                    tooltipLayout.LayoutParam.Padding.Top = 2;
                    imageTile.Attach(tooltipLayout);
                }
                if (null == tooltip)
                {
                    // tooltipText is read only here, so a tooltip that already exists keeps the
                    // text it was created with.
                    tooltip = new Tooltip("C_TooltipMultiLine_02", tooltipText){
                        ArrowPosition = Tooltip.ArrowImagePosition.TopCenter
                    };
                    tooltip.InputEnabler["Touch"] = false;
                    tooltip.InputEnabler["Tap"] = false;
                    tooltip.MultiLineMaxWidth = 22;
                    tooltipLayout.Add(tooltip);
                    tooltipLayout.UpdateLayout();
                }
                // bgLayout is laid out again after the tooltip is attached.
                bgLayout.UpdateLayout();
            }
        }

        private void UpdateView(Entity entity)
        {
            // Resizing and relayout happen only when the size differs, so repeated updates do not
            // redo them.
            if (MyFluxView.UnitSize != viewSize)
            {
                MyFluxView.UnitSize = viewSize;
                bgLayout.UnitSize = viewSize;
                imageTile.UpdateLayout();
                bgLayout.UpdateLayout();
            }

            UIData uiData = GetUIData(entity);
            HomeExtension extension = GetHomeExtension(uiData);

            // A null extension leaves tooltipText null, so no tooltip is shown.
            tooltipText = extension?.tooltip_msg;
            // 포커스 중일 때 Tooltip update
            if (Focused)
            {
                UpdateToolTip();
            }
            // 그 외에는 Tooltip 삭제
            else
            {
                DestroyTooltip();
            }
        }

        private void DestroyTooltip()
        {
            // The tooltip is disposed before the layout that contains it.
            EraseUtil.DisposeAndErase(ref tooltip);
            EraseUtil.DisposeAndErase(ref tooltipLayout);
         }

        public override void Destroy()
        {
            // The tooltip is removed before the base class tears down the tile it is attached to.
            DestroyTooltip();
            base.Destroy();
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
