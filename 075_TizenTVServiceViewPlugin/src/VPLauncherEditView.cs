/*
 * Shows a fixed 13x13-unit home tile built on the base image tile, with an optional tooltip whose
 * text comes from the entity's home extension. Create resizes and restyles the image tile, turns
 * off touch, tap and hover input on it, and calls UpdateView; Update calls UpdateView again.
 * UpdateView fits the view to the fixed size, then keeps, rebuilds or removes the tooltip
 * depending on the message, and finally shows or hides it to match focus. The focus and hover
 * handlers toggle the tooltip and swap theme colors. The tooltip and its layout belong to this
 * instance and are disposed before the base teardown, and a static flag makes the first Create in
 * the process write a vconf key once.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Binding;
using static Tizen.NUI.BaseComponents.View;

using Rect = Tizen.NUI.Rectangle;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.Service.ViewPlugin.Common;

using BPIEntity = Tizen.TV.Service.CoBA.BPI.Entity;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPLauncherEditView : VPHomeImageTileBasic03
    {
        public static readonly string CLASS_ID = "HomeEditView";

        private Tooltip tooltip = null;
        /// <summary>
        /// Text the current tooltip was built with; UpdateView compares new messages against it,
        /// and it is kept even after the tooltip is destroyed for a blank message.
        /// </summary>
        private string currentTooltipText = null;
        private Layout tooltipLayout = null;

        /// <summary>
        /// Shared by every instance: 0 until the first Create anywhere, then 1, so the vconf write
        /// happens at most once per process.
        /// </summary>
        private static int firstFocusAfterColdboot = 0;

        public static readonly string DOXYGEN = "This ViewPlugin is used to display VPHomeLauncherEditView in Home.\n"
                                                +"@Required Item : focused_icon extension : tooltip_msg\n";
        public VPLauncherEditView(ViewPluginBase parent, String classId, String instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        public override void Create(FluxView myView, BPIEntity entity)
        {
            // Fixed size that UpdateView later pushes onto the FluxView and the background layout
            // whenever they differ.
            viewSize = new UnitSize(13, 13);
            base.Create(myView,entity);

            var mainImage = imageTile.GetElement("MainImage") as ImageBox;
            if (mainImage != null)
            {
                mainImage.UseOverlayColor = true;
                mainImage.ThemeOverlayColorPreset = "CP_Info1100";
            }

            // Resting plane color; the hover Up/Leave/Interrupted branch re-applies this same
            // preset after clearing the chip.
            imageTile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";

            imageTile.InputEnabler["Touch"] = false;
            imageTile.InputEnabler["Tap"] = false;
            imageTile.InputEnabler["Hover"] = false;

            UpdateView(entity);

            SetVconfForItemClickAppControl();
        }

        /// <summary>
        /// Factory that always tags the instance with CLASS_ID.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : {0} {1}", instanceId, CLASS_ID);
            return new VPLauncherEditView(parent, CLASS_ID, instanceId);
        }

        public override void OnSelected()
        {
            base.OnSelected();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused {0} - {1}", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // The layout is null when there is no tooltip message, hence the null-conditional
            // call.
            tooltipLayout?.Show();
            FSLogger.DebugC("OnFocused - end {0} - {1}", ClassID, InstanceID);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused {0} - {1}", ClassID, InstanceID);

            base.OnUnfocused(selected, notifyEvent);

            tooltipLayout?.Hide();
        }

        public override void OnHovered(object source, HoverEventArgs e)
        {
            FSLogger.DebugC("OnHovered {0} - {1}", ClassID, InstanceID);
            // Only the state of the first hover point (index 0) is examined; states not listed
            // below leave colors and tooltip unchanged.
            PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : {0}", stateType.ToString());
            switch(stateType)
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                    // While the page menu is displayed the tooltip stays hidden, but the hover
                    // colors still change.
                    if(!Page.CurrentState.MenuDisplayed)
                    {
                        tooltipLayout?.Show();
                    }
                    imageTile.ThemeColor["PlaneColorInternal"].ColorChip = "CC_Basic1100";
                    ImageBox mainImage1 = imageTile.GetElement("MainImage") as ImageBox;
                    if(mainImage1 != null)
                    {
                        mainImage1.ThemeOverlayColorChip = "CC_Basic2100";
                    }
                    break;
                case PointStateType.Up:
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    tooltipLayout?.Hide();
                    ImageBox mainImage2 = imageTile.GetElement("MainImage") as ImageBox;
                    if(mainImage2 != null)
                    {
                        // The chip is cleared and the preset re-applied so the tile returns to the
                        // same look Create set up.
                        mainImage2.ThemeOverlayColorChip = null;
                        mainImage2.ThemeOverlayColorPreset= "CP_Info1100";
                    }
                    imageTile.ThemeColor["PlaneColorInternal"].ColorChip = null;
                    imageTile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    break;
            }
        }

        public override void Update(BPIEntity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Idempotent: builds the layout below the tile (its top center pinned to the background's
        /// bottom center) only when absent, otherwise just refreshes its scale for the current
        /// orientation; the tooltip itself is built from currentTooltipText only when absent, so
        /// repeated calls never duplicate it.
        /// </summary>
        private void CreateTooltip()
        {
            if (tooltipLayout == null)
            {
                tooltipLayout = new Layout(LayoutTypes.Linear)
                {
                    PivotPoint = Tizen.NUI.PivotPoint.TopCenter,
                    ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter,
                    PositionUsesPivotPoint = true,
                    Scale = PortraitMode ? new Vector3(0.5f, 0.5f, 1.0f) :  new Vector3(0.724f, 0.724f, 1.0f),
                };

                tooltipLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                tooltipLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                tooltipLayout.LayoutParam.Padding.Top = 1;

                bgLayout.Attach(tooltipLayout);
            }
            else
            {
                tooltipLayout.Scale = PortraitMode ? new Vector3(0.5f, 0.5f, 1.0f) :  new Vector3(0.724f, 0.724f, 1.0f);
            }

            if (tooltip == null)
            {
                tooltip = new Tooltip("C_TooltipMultiLine_02", currentTooltipText)
                {
                    ArrowPosition = Tooltip.ArrowImagePosition.TopCenter,
                };

                tooltip.InputEnabler["Touch"] = false;
                tooltip.InputEnabler["Tap"] = false;
                tooltip.MultiLineMaxWidth = 25;

                tooltipLayout.Add(tooltip);

                // Both layouts are refreshed only when a new tooltip was added, so its placement
                // is computed.
                tooltipLayout.UpdateLayout();

                bgLayout.UpdateLayout();
            }
        }

        private void UpdateView(BPIEntity entity)
        {
            if (base.MyFluxView.UnitSize != viewSize)
            {
                base.MyFluxView.UnitSize = viewSize;
                bgLayout.UnitSize = viewSize;

                // The image tile is inset inside the background: 2 units per side smaller in
                // portrait, 3 otherwise, e.g. 11x11 or 10x10 for the 13x13 view.
                imageTile.UnitSize = new UnitSize(viewSize.Width - (PortraitMode ? 2 : 3), viewSize.Height - (PortraitMode ? 2 : 3));
                imageTile.UpdateLayout();
                bgLayout.UpdateLayout();
            }

            UIData uiData = GetUIData(entity);
            HomeExtension homeExtension = GetHomeExtension(uiData);

            //1. Info, Tooltip
            string tooltipMsg = homeExtension?.tooltip_msg;
            // Example: message "A" first arrives, differs from null, is stored and built; "A"
            // again takes the last branch, which only rescales; a blank message destroys both
            // objects but keeps "A" stored, so a later "A" goes to the last branch and rebuilds
            // them there.
            if (string.IsNullOrWhiteSpace(tooltipMsg))
            {
                DestroyTooltip();
            }
            else if (tooltipMsg != currentTooltipText)
            {
                currentTooltipText = tooltipMsg;
                DestroyTooltip();
                CreateTooltip();
            }
            else
            {
                CreateTooltip();
            }

            //2. display state
            if(Focused)
            {
                tooltipLayout?.Show();
            }
            else
            {
                tooltipLayout?.Hide();
            }
        }

        private void SetVconfForItemClickAppControl()
        {
            // Writes 1 to the vconf key only on the first call in the process, because the flag is
            // static.
            if (firstFocusAfterColdboot == 0)
            {
                firstFocusAfterColdboot = 1;
                FSLogger.InfoC("Set memory/eden/first_focus_after_coldboot[{0}]", firstFocusAfterColdboot);
                Tizen.TV.System.Vconf.SetInt("memory/eden/first_focus_after_coldboot", firstFocusAfterColdboot);
            }
        }
        private void DestroyTooltip()
        {
            // The tooltip is released before the layout that holds it; CreateTooltip rebuilds each
            // one whose field is null.
            EraseUtil.DisposeAndErase(ref tooltip);
            EraseUtil.DisposeAndErase(ref tooltipLayout);
        }

        public override void Destroy()
        {
            // The tooltip layout is attached to the base's bgLayout, so it is released before the
            // base tears down.
            DestroyTooltip();
            base.Destroy();
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
