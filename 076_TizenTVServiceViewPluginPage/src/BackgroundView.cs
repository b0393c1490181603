/*
 * Builds and manages a page background as a layer tree under a parent layout. A full-frame
 * absolute layout sits at the bottom of the parent and holds a frame with a base color layer and a
 * dim layer; inside the base layer is a vertical strip with a gradient image above a bottom band.
 * The constructor creates all of this from a BackgroundExtension. UpdateBackgroundColor can
 * restyle the bottom band later, and UpdateSize reapplies portrait or landscape padding whenever
 * the shared portrait state differs from the cached one. Show and Hide toggle visibility and can
 * detach the frame from the parent and attach it again.
 */
using System.Text.Json;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using NUIView = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class BackgroundView
    {
        /// <summary>
        /// Filled by System.Text.Json from a tile's extension JSON. The snake_case property names
        /// are the JSON keys it matches, and each string starts empty, so a key missing from the
        /// JSON reads as an empty string rather than null.
        /// </summary>
        internal class BackgroundExtension
        {
            public string lighting_url { get; set; } = "";
            public string lighting_url_portrait { get; set; } = "";
            public string gradient_bottom_url { get; set; } = "";
            public string bg_colorchip { get; set; } = "";
            public string bg_dim_colorchip { get; set; } = "";
            public string bg_bottom_colorchip { get; set; } = "";
            public string bg_bottom_resource { get; set; } = "";
            public string menu_colorchip { get; set; } = "";
            public string bg_gradient_url { get; set; } = "";
            public bool support_immservise_banner { get; set; } = false;
        }

        private Layout parentLayout = null;
        private Layout contentBGLayout = null;
        private Layout fullFrameLayout = null;

        private Layout bgFrame = null;
        private Layout dimLayout = null;
        private Layout bgLayout = null;
        private Layout bottomBgLayout = null;
        private Layout gradientLayout = null;
        private ImageBox bottomGradient = null;
        /// <summary>
        /// Orientation last applied by UpdateSize. It starts false, so in landscape the first
        /// UpdateSize does nothing and in portrait it applies the portrait layout.
        /// </summary>
        private bool currentPortraitMode = false;
        /// <summary>
        /// Tracks whether fullFrameLayout is currently a child of parentLayout, so Show adds it
        /// only once and Hide unparents it only once.
        /// </summary>
        private bool addOnRootLayout = false;

        internal BackgroundView(object parentObj, BackgroundExtension extension)
        {
            parentLayout = parentObj as Layout;
            // Without a parent layout the constructor returns before creating any layer, and every
            // layout field stays null.
            if (parentLayout == null)
            {
                FSLogger.ErrorC("parentObj should be exist!");
                return;
            }

            fullFrameLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "fullFrameLayout",
                UnitSize = parentLayout.UnitSize
            };
            fullFrameLayout.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            fullFrameLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            fullFrameLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            fullFrameLayout.LayoutParam.ItemGap = 0;
            parentLayout.Add(fullFrameLayout);
            addOnRootLayout = true;
            // Lowering the frame to the bottom of the parent's children keeps the background
            // behind content that was added to the parent earlier.
            fullFrameLayout.LowerToBottom();

            // CreateGradient must run after CreateBackground because it adds its layout into
            // bgLayout.
            CreateBackground(extension);
            CreateGradient(extension);

            // The parent is laid out first. UpdateSize then runs with onShow true, so it does not
            // copy the parent's unit size again and changes the layout only if the shared state is
            // already portrait.
            parentLayout.UpdateLayout();
            UpdateSize();
        }

        /// <summary>
        /// Builds bgFrame with two full-size absolute children: bgLayout, lowered to the bottom,
        /// and dimLayout, added after it so it sits above. Color chips are set only when the
        /// extension names a base chip, and any requested chip that is missing from ColorChipTable
        /// is replaced by a fixed fallback chip.
        /// </summary>
        private void CreateBackground(BackgroundExtension extension)
        {
            bgFrame = new Layout(LayoutTypes.Absolute)
            {
                Name = "PageBgFrame",
            };
            bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.ItemGap = 0;
            fullFrameLayout.Add(bgFrame);

            bgLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "PageBgLayout"
            };
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.ItemGap = 0;
            bgLayout.LayoutParam.Padding.All = 0;
            bgLayout.LayoutParam.ItemGap = 0;
            bgLayout.LowerToBottom();
            bgFrame.Add(bgLayout);

            dimLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "PageBgDimLayout"
            };
            dimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            dimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            dimLayout.LayoutParam.ItemGap = 0;
            dimLayout.LayoutParam.Padding.All = 0;
            dimLayout.LayoutParam.ItemGap = 0;
            bgFrame.Add(dimLayout);

            if (!string.IsNullOrEmpty(extension?.bg_colorchip))
            {
                bgLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip(extension.bg_colorchip) ? extension.bg_colorchip : "CC_BG1198";
                dimLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip(extension.bg_dim_colorchip) ? extension.bg_dim_colorchip : "CC_BG1198";
            }
        }

        /// <summary>
        /// Inside bgLayout, stacks the 14-unit gradient image above the bottom band in a vertical
        /// flex layout that has top padding. UpdateSize later replaces that padding with 0 or 46
        /// when the orientation changes. The band and the gradient are then styled through
        /// UpdateBackgroundColor.
        /// </summary>
        private void CreateGradient(BackgroundExtension extension)
        {
            gradientLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "gradientLayout"
            };
            gradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            gradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            gradientLayout.LayoutParam.ItemGap = 0;
            gradientLayout.LayoutParam.Padding.Top = 42;
            bgLayout.Add(gradientLayout);

            bottomGradient = new ImageBox()
            {
                Name = "bottomGradient"
            };
            bottomGradient.UnitSizeHeight = 14;
            bottomGradient.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bottomGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            gradientLayout.Add(bottomGradient);

            bottomBgLayout = new Layout
            {
                Name = "PageBottomBgLayout"
            };
            bottomBgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bottomBgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            gradientLayout.Add(bottomBgLayout);

            UpdateBackgroundColor(extension);
        }

        /// <summary>
        /// Chooses one of three styles for the bottom band. In landscape a bottom image resource
        /// wins. Otherwise, if both the base chip and the bottom chip are set and resolve to
        /// different colors, the band takes the bottom chip and the gradient image is shown. In
        /// every other case the band and the gradient are cleared. For example, if there is no
        /// resource and both chips resolve to the same color, the last branch runs and the gradient
        /// URL becomes null.
        /// </summary>
        internal void UpdateBackgroundColor(BackgroundExtension extension)
        {
            bool showGradient = false;

            if (!string.IsNullOrEmpty(extension?.bg_bottom_resource) && !currentPortraitMode)
            {
                showGradient = false;
                // When the resource is unchanged, the band is left as it is instead of being
                // cleared and loaded again.
                if (bottomBgLayout.BackgroundImage != extension.bg_bottom_resource)
                {
                    bottomBgLayout.ClearBackground();
                    bottomBgLayout.ThemeBackgroundColorChip = null;
                    bottomBgLayout.BackgroundImage = extension.bg_bottom_resource;
                }
            }
            else if (!string.IsNullOrEmpty(extension?.bg_colorchip) && !string.IsNullOrEmpty(extension?.bg_bottom_colorchip) &&
                    ColorChipTable.Instance.GetColor(extension.bg_colorchip) != ColorChipTable.Instance.GetColor(extension.bg_bottom_colorchip))
            {
                showGradient = true;
                if (bottomBgLayout.ThemeBackgroundColorChip != extension.bg_bottom_colorchip)
                {
                    bottomBgLayout.ClearBackground();
                    bottomBgLayout.BackgroundImage = null;
                    // If the requested chip is unknown, the band stores the fallback chip instead.
                    // The check above then sees a mismatch on the next call with the same
                    // extension and applies the chip again.
                    bottomBgLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip(extension.bg_bottom_colorchip) ? extension.bg_bottom_colorchip : "CC_BG1198";
                }
            }
            else
            {
                bottomBgLayout.ClearBackground();
                bottomBgLayout.ThemeBackgroundColorChip = null;
                bottomBgLayout.BackgroundImage = null;
            }

            if (showGradient)
            {
                // When the extension gives no gradient URL, the shared default bottom-gradient
                // image is used.
                bottomGradient.ResourceUrl = string.IsNullOrEmpty(extension?.bg_gradient_url) ? VPGUIConfig.TOPBANNER_BOTTOM_GRADIENT : extension.bg_gradient_url;
            }
            else
            {
                bottomGradient.ResourceUrl = null;
            }
        }

        /// <summary>
        /// Does something only when the shared portrait state differs from the cached one. With
        /// onShow false, it first copies the parent's current unit size into the frame. Portrait
        /// hides the gradient image and removes the top padding; landscape shows the image and sets
        /// the top padding to 46 units.
        /// </summary>
        private void UpdateSize(bool onShow = true)
        {
            if (currentPortraitMode != CurrentState.PortraitMode)
            {
                if (!onShow)
                {
                    fullFrameLayout.UnitSize = parentLayout.UnitSize;
                }
                currentPortraitMode = CurrentState.PortraitMode;

                // Without the gradient layout, only the frame is laid out again, but the cached
                // orientation has still been updated.
                if (gradientLayout == null)
                {
                    fullFrameLayout.UpdateLayout();
                    return;
                }

                if (currentPortraitMode)
                {
                    bottomGradient.Hide();
                    gradientLayout.LayoutParam.Padding.Top = 0;
                }
                else
                {
                    bottomGradient.Show();
                    gradientLayout.LayoutParam.Padding.Top = 46;
                }
                fullFrameLayout.UpdateLayout();
            }
        }

        internal void UpdateLayout()
        {
            fullFrameLayout.UpdateLayout();
            contentBGLayout?.UpdateLayout();
        }

        /// <summary>
        /// Attaches the frame again if an earlier Hide(true) detached it. It then checks the
        /// orientation before showing, so a rotation that happened while hidden is applied.
        /// </summary>
        internal void Show()
        {
            if (!addOnRootLayout && parentLayout != null)
            {
                FSLogger.InfoC("Add fullFrameLayout");
                parentLayout.Add(fullFrameLayout);
                addOnRootLayout = true;
            }

            UpdateSize();
            fullFrameLayout.Show();
        }

        /// <summary>
        /// The frame is always hidden. It is unparented only when the caller asks and it is
        /// currently attached, which lets a later Show add it again.
        /// </summary>
        internal void Hide(bool detachRootLayout = false)
        {
            fullFrameLayout.Hide();
            if (addOnRootLayout && detachRootLayout)
            {
                FSLogger.InfoC("Unparent fullFrameLayout");
                fullFrameLayout.Unparent();
                addOnRootLayout = false;
            }
        }

        internal void Destroy()
        {
            EraseUtil.DisposeAndErase(ref bottomGradient);
            EraseUtil.DisposeAndErase(ref gradientLayout);
            EraseUtil.DisposeAndErase(ref bottomBgLayout);
            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref bgFrame);
            EraseUtil.DisposeAndErase(ref dimLayout);
            EraseUtil.DisposeAndErase(ref contentBGLayout);
            EraseUtil.DisposeAndErase(ref fullFrameLayout);
        }

        internal Layout GetBGFrame() => bgFrame;

        internal Layout GetFullFrameLayout() => fullFrameLayout;

        /// <summary>
        /// Passes onShow straight through; a false value makes UpdateSize copy the parent's current
        /// size before adjusting the padding.
        /// </summary>
        internal void OnAngleChanged(bool onShow)
        {
            UpdateSize(onShow);
        }

        /// <summary>
        /// Opacity applies only to the gradient strip and the bottom band, not to the base or dim
        /// layers. The property is written only when the value changes.
        /// </summary>
        internal void SetBGOpacity(float opacity)
        {
            if (gradientLayout != null)
            {
                if (gradientLayout.Opacity != opacity)
                {
                    gradientLayout.Opacity = opacity;
                }
            }
        }

        public void SetTransparent(bool enable)
        {
            FSLogger.DebugC("SetTransparent: %s1", enable ? "TRUE" : "FALSE");
            bgLayout.UpdateLayout();
        }
    }
}
