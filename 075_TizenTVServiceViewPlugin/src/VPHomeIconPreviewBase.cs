/*
 * Renders a home-screen tile: a vertical layout with a background plate holding the main icon, an
 * optional pagination row, a title and a subtitle, and optional number, bottom and status badges.
 * Create builds the tile once and runs UpdateView. Update and UpdateView then apply each entity's
 * UI data and its JSON "extension" block, which is parsed into VPImageTileBottomExtension.
 * UpdateAttribute feeds a separate JSON attribute string into fields (bgColor, isDisable,
 * isHomePreview) that later updates read. The focus, unfocus and hover handlers swap icon images,
 * overlay colors, plate colors and high-contrast outlines, using the state that the last
 * UpdateView left behind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;

namespace Tizen.TV.Service.ViewPlugin
{
    // Inherits VPFlexibleViewBase. VPHomeIconPreviewBase.cs
    /**
     * @brief The base class for HomeTiles.
     * @details It shows a tile and also shows the InfoTray in the case of source or power icons in the upper right or left corner. Additional information can be received by inheriting this class.
     * @see VPFlexibleViewBase
     */
    class VPHomeIconPreviewBase : VPFlexibleViewBase
    {
        /**
         * @brief The name of the HomeTile ViewPlugin.
         */
        public static readonly string CLASS_ID = "VPCustomImageTileBottom06";

        /**
         * @brief Doxygen.
         * @details This string constant is returned when the Doxygen function is called.
         */
        public static readonly string DOXYGEN = "This ViewPlugin is base of IconPreview";

        /**
         * @brief The default unfocused width of the tile.
         */
        protected static readonly int defaultUnfocusedWidth = 22;

        /// <summary>
        /// Its property names match the keys that UpdateAttribute reads from the attribute JSON:
        /// bgColor, disable_tileview and home_preview.
        /// </summary>
        internal class Attribute
        {
            /// <summary>
            /// Color value carried in the attribute data for the plate background.
            /// </summary>
            public string bg_color { get; set; }        // for UIPlate color
            public string disable_tileview { get; set; }
            public bool home_preview { get; set; } = false;
        }

        /// <summary>
        /// GetBottomExtension fills this by deserializing the entity's extension JSON with default
        /// System.Text.Json options. Those options match keys case-sensitively, so JSON keys must
        /// equal these snake_case names exactly. A key that is absent keeps its initializer value:
        /// false, 0 or null.
        /// </summary>
        internal class VPImageTileBottomExtension
        {
            public string bg_colorchip { get; set; } = null;
            /// <summary>
            /// UpdateView shows the number badge only when this is greater than 0.
            /// </summary>
            public int badge_number { get; set; } = 0;
            public bool icon_downscale { get; set; } = false;
            public bool icon_fit { get; set; } = false;
            public bool current_source { get; set; }
            /// <summary>
            /// UpdateInfoTray treats 2 as the state that adds power_off_icon to the status tray.
            /// </summary>
            public int power_state { get; set; }
            public string check_icon { get; set; }
            public string power_off_icon { get; set; }
            /// <summary>
            /// Non-null means a bottom badge is created and shown with this resource.
            /// </summary>
            public string bottom_badge_icon { get; set; }
            public bool auto_bg_color { get; set; }
            public bool dim { get; set; }
            public int width { get; set; }
            public bool masking { get; set; }
            public bool support_marker { get; set; } = false;
        }

        /// <summary>
        /// Exists only while at least one status icon must be shown; UpdateInfoTray disposes it
        /// otherwise.
        /// </summary>
        internal InfoTray infotray;

        /// <summary>
        /// Passed to HomeIconImageTile: true gives a "Round" plate, false gives "RoundRect" or
        /// "Rect".
        /// </summary>
        internal bool bBGPlateRound = true;

        protected HomeIconImageTile imageTile = null;
        /// <summary>
        /// Copied from badge_number on each UpdateView and read by CreateBadge to choose the badge
        /// image.
        /// </summary>
        private int numBadge = 0;
        protected bool isDim = false;
        protected bool isSubtitleUpdated = false;
        /// <summary>
        /// Local paths resolved in UpdateView; the icon switches between them on focus changes.
        /// </summary>
        private string focusedImage = null;
        private string unfocusedImage = null;
        private string bottomBadgeImage = null;
        /// <summary>
        /// True when the entity gives no unfocused icon. The focused image is then kept in all
        /// states, and focus is shown by the overlay color chip instead of an image swap.
        /// </summary>
        private bool noUnfocusedImage = false;
        private ImageBox badge = null;
        private ImageBox bottomBadge = null;
        private ImageBox mainIcon = null;
        private bool isDownScale = false;
        internal bool isIconFit = false;
        private bool isMasking = false;
        /// <summary>
        /// Cleared at the start of each UpdateView and set again by UpdateAttribute from
        /// home_preview. It selects the overlay chip used on focus and hover.
        /// </summary>
        private bool isHomePreview = false;
        private string bgColor = null;
        private bool autoBGColor = false;
        /// <summary>
        /// One-shot flag set by UpdateAttribute. The next UpdateView folds it into the dim opacity
        /// and then clears it.
        /// </summary>
        private bool isDisable = false;
        /// <summary>
        /// True when either resolved icon path contains ".json". In that case mainIcon is detached
        /// and the image-swapping code in the focus and hover handlers is skipped.
        /// </summary>
        private bool supportVectorAnimation = false;

        /// <summary>
        /// Tile size 22x20 units; UpdateView applies it to the FluxView and to the tile whenever
        /// they differ.
        /// </summary>
        protected UnitSize ViewSize { get; set; } = new UnitSize(defaultUnfocusedWidth, 20);
        /// <summary>
        /// The plate and the normal-sized main icon use this size; icon_downscale shrinks the icon
        /// to 6x6 instead.
        /// </summary>
        protected UnitSize iconSize = new UnitSize(8, 8);
        protected bool isOff = false;
        protected bool bHovered = false;
        /// <summary>
        /// Plate preset and color chip saved by SetUIPlateColorForHover on hover entry and written
        /// back on hover exit.
        /// </summary>
        private string strThemeBGPlaneCP = "CP_Plane220";
        private string strThemeBGPlaneCC = null;

        /**
         * @brief Constructor of VPHomeIconPreviewBase.
         * @param[in] parent The ViewPlugin who called CreateViewPlugin.
         * @param[in] classId The HomeTile ViewPlugin name.
         * @param[in] instanceId The instanceId given when using CreateViewPlugin .
         */
        public VPHomeIconPreviewBase(ViewPluginBase parent, string classId, string instanceId) :
            base(parent, classId, instanceId)
        {
            // Only logs; all UI is built later in Create.
            FSLogger.DebugC();
        }

        /**
         * @brief Called from CreateViewPlugin.
         * @param[in] parent The ViewPlugin who called CreateViewPlugin .
         * @param[in] instanceId The instanceId given when using CreateViewPlugin .
         * @return ViewPluginBase
         * @see ViewPluginBase.Alloc 
         */
        public new static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            // Every instance made through Alloc uses CLASS_ID as its class id.
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeIconPreviewBase(parent, CLASS_ID, instanceId);
        }

        /**
         * @brief Creates the UI.
         * @details It inherits VPFlexibleViewBase.Create.
         * @param[in] myView The FluxView of the HomeTile ViewPlugin.
         * @param[in] entity The Entity of the HomeTile ViewPlugin.
         * @see VPFlexibleViewBase.Create 
         */
        public override void Create(FluxView myView, Entity entity)
        {
            // base.Create runs first so that the rest of Create and UpdateView can use the base
            // view state, such as MyFluxView.
            base.Create(myView, entity);

            /// @brief CHECK_TIME : called from Create()
            using (new CheckTime("Create C_ImageTileBottom_06"))
            {
                // The tile fills its parent and gets no focus of its own; focus visuals are driven
                // manually through SetFocus and KillFocus.
                imageTile = new HomeIconImageTile(bBGPlateRound)
                {
                    Name = "ImageTile",
                    UnitSize = ViewSize,
                    Focusable = false,
                };
                
                UIPlate uiPlate = imageTile.GetUIPlate();
                if (uiPlate != null)
                {
                    // The plate shrinks from the tile size to the 8x8 icon size and is centered by
                    // the FlexV layout.
                    uiPlate.UnitSize = iconSize;
                }
            }

            // Lets state changes on the tile reach its children.
            imageTile.EnablePropagateState = true;
            myView.Add(imageTile);

            // Applies the initial entity data in the same way as later Update calls.
            UpdateView(entity);
        }

        /**
         * @brief Creates the badge that shows the badge_number.
         */
        private void CreateBadge()
        {
            // The badge is built and attached to the plate once. Later calls only refresh its
            // input flags and image.
            if (badge == null)
            {
                badge = new ImageBox
                {
                    UnitSize = new UnitSize(4, 4),
                    ParentOrigin = ParentOrigin.TopRight,
                    PivotPoint = PivotPoint.TopRight,
                    PositionUsesPivotPoint = true
                };
                badge.InputEnabler["Touch"] = false;
                badge.InputEnabler["Tap"] = false;

                // Anchored to the plate's top-right corner, so the badge overlaps the icon area
                // rather than the text.
                imageTile.GetUIPlate()?.Add(badge);
            }

            badge.InputEnabler["Touch"] = false;
            badge.InputEnabler["Tap"] = false;
            badge.InputEnabler["Hover"] = false;
            // Chooses the image from numBadge; UpdateView only calls this when numBadge is greater
            // than 0.
            badge.ResourceUrl = VPGUIDef.BADGE_NUM(numBadge);
            FSLogger.DebugC("badge resource = %s1", badge.ResourceUrl);
        }

        /**
         * @brief Creates the badge_icon of the bottom_badge_icon extension.
         */
        private void CreateBottomBadge()
        {
            if (bottomBadge == null)
            {
                // 15x3 units, centered horizontally and pushed 13 units down.
                bottomBadge = new ImageBox
                {
                    UnitSize = new UnitSize(15, 3),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    PositionUsesPivotPoint = true
                };
                bottomBadge.UnitPositionY = 13;
                bottomBadge.InputEnabler["Touch"] = false;
                bottomBadge.InputEnabler["Tap"] = false;
                bottomBadge.InputEnabler["Hover"] = false;
                // Added to the tile layout rather than the plate, unlike the number badge.
                imageTile.Add(bottomBadge);
            }

            // Reassigns only on change, which avoids reloading the image on every update.
            if (bottomBadge.ResourceUrl != bottomBadgeImage)
            {
                bottomBadge.ResourceUrl = bottomBadgeImage;
            }
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);

            // All child disposal is passed as a callback to FSEventManager.Send. base.Destroy is
            // called right after Send returns.
            FSEventManager.Send<FSEventManager.Object>(o =>
            {
                /// @brief CHECK_TIME : called from Destroy
                using (new CheckTime("Dispose:VPImageTileBottom06"))
                {
                    // Badges, tray and icon go first; the tile is released last because it owns
                    // the plate they were added to.
                    EraseUtil.DisposeAndErase(ref bottomBadge);
                    EraseUtil.DisposeAndErase(ref badge);

                    EraseUtil.DisposeAndErase(ref infotray);

                    EraseUtil.DisposeAndErase(ref mainIcon);

                    // Destroy releases the tile's own children before the tile itself is disposed.
                    imageTile?.Destroy();
                    EraseUtil.DisposeAndErase(ref imageTile);
                }
            });

            base.Destroy();
        }

        public override void OnHovered(object source, View.HoverEventArgs e)
        {
            FSLogger.DebugC("OnHovered %s1 - %s2", ClassID, InstanceID);
            // Only the first touch point's state is checked.
            PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());

            // This swap runs for every hover state, Leave and Interrupted included. Any hover
            // therefore leaves the focused image on the icon until OnUnfocused or UpdateView
            // changes it.
            if (!supportVectorAnimation && mainIcon != null)
            {
                if (!noUnfocusedImage)
                {
                    // Set Focused Icon
                    if (mainIcon.ResourceUrl != focusedImage)
                    {
                        mainIcon.ResourceUrl = focusedImage;

                        // The alpha mask is kept paired with the image, so a focused image always
                        // gets the focused mask.
                        if (isMasking)
                        {
                            if (mainIcon.AlphaMaskUrl != VPGUIDef.APP_MASKING_FOCUSED)
                            {
                                mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_FOCUSED;
                            }
                        }
                    }
                }
            }

            switch (stateType)
            {
                // Down and Motion both count as hover-active. Repeated Motion events are harmless
                // because each setter compares the current value first.
                case PointStateType.Down:
                case PointStateType.Motion:
                    if (mainIcon != null)
                    {
                        if (mainIcon.ThemeOverlayColorChip != (isHomePreview ? "CC_Basic1100" : "CC_Basic2100"))
                        {
                            mainIcon.ThemeOverlayColorChip = isHomePreview ? "CC_Basic1100" : "CC_Basic2100";
                        }
                    }

                    // Saves the current plate colors before applying the hover chip; the Leave
                    // branch puts them back.
                    SetUIPlateColorForHover(true);
                    if (SystemProperty.Instance.HighContrast && isIconFit)
                    {
                        // In high contrast an icon-fit tile hides its outline while hovered and
                        // shows it again on leave.
                        imageTile?.HideHCInnerLine();
                    }
                    bHovered = true;
                    break;
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    if (mainIcon != null)
                    {
                        if (mainIcon.ThemeOverlayColorChip != "CC_Basic1100")
                        {
                            mainIcon.ThemeOverlayColorChip = "CC_Basic1100";
                        }
                    }

                    SetUIPlateColorForHover(false);
                    if (SystemProperty.Instance.HighContrast && isIconFit)
                    {
                        imageTile?.ShowHCInnerLine(false);
                        // The outline is raised to the top on show, so the tray is raised again to
                        // stay above it.
                        infotray?.RaiseToTop();
                    }
                    // OnUnfocused and UpdateImageResource read this to avoid overriding hover
                    // colors and outlines.
                    bHovered = false;
                    break;
            }

            base.OnHovered(source, e);
        }

        /// <summary>
        /// Needs imageTile, so Create must have run; GetUIPlate is dereferenced without a null
        /// check here.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            // if its internal state is true, then guarantees dettached
            if (imageTile.GetUIPlate().Selected)
            {
                // Clears any Selected state left by an OnUnfocused(selected: true) before the
                // focus visuals are applied.
                imageTile.GetUIPlate().Selected = false;
            }
            imageTile.SetFocus();

            if (!supportVectorAnimation && mainIcon != null)
            {
                if (!noUnfocusedImage)
                {
                    // Set Focused Icon
                    if (mainIcon.ResourceUrl != focusedImage)
                    {
                        mainIcon.ResourceUrl = focusedImage;
                        if (isMasking)
                        {
                            if (mainIcon.AlphaMaskUrl != VPGUIDef.APP_MASKING_FOCUSED)
                            {
                                mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_FOCUSED;
                            }
                        }
                    }
                }
                else
                {
                    if (mainIcon.ThemeOverlayColorChip != (isHomePreview ? "CC_Basic1100" : "CC_Basic2100"))
                    {
                        mainIcon.ThemeOverlayColorChip = isHomePreview ? "CC_Basic1100" : "CC_Basic2100";
                    }
                }

                // The overlay color is used only in the single-image case; with two images the
                // image swap alone shows focus.
                if (mainIcon.UseOverlayColor != noUnfocusedImage)
                {
                    mainIcon.UseOverlayColor = noUnfocusedImage;
                }
            }

            // Any focused tile in high contrast drops its outline, whether icon-fit or not.
            if (SystemProperty.Instance.HighContrast)
            {
                imageTile?.HideHCInnerLine();
            }

            base.OnFocused(notifyEvent);
        }

        /// <summary>
        /// Null titles are treated as empty strings. Empty text clears the title or removes the
        /// subtitle box (see HomeIconImageTile.MainText and SubText).
        /// </summary>
        protected virtual void UpdateTitle(string titleText, string subtitleText, bool supportMarker)
        {
            FSLogger.InfoC("original: <%s1> -> <%s2>, <%s3>", imageTile.MainText ?? "null", titleText, subtitleText);

            if (imageTile.MainText != (titleText ?? string.Empty))
            {
                imageTile.MainText = titleText ?? string.Empty;
            }

            if (imageTile.SubText != (subtitleText ?? string.Empty))
            {
                // Set only when the subtitle text actually changes, and never cleared in this
                // class.
                isSubtitleUpdated = true;
                imageTile.SubText = subtitleText ?? string.Empty;
            }
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2 : isMasking=%s3", ClassID, InstanceID, isMasking ? "T" : "F");
            // Runs the base handler before the plate's Selected state is updated.
            base.OnUnfocused(selected, notifyEvent);
            if (imageTile.GetUIPlate().Selected != selected)
            {
                imageTile.GetUIPlate().Selected = selected;
            }

            // A selected unfocus keeps the focused visuals; only a plain unfocus kills focus and
            // swaps back to the unfocused icon.
            if (!selected)
            {
                imageTile.KillFocus();

                if (!supportVectorAnimation && mainIcon != null)
                {
                    if (!noUnfocusedImage)
                    {
                        // Set Unfocused Icon
                        if (mainIcon.ResourceUrl != unfocusedImage)
                        {
                            mainIcon.ResourceUrl = unfocusedImage;
                            if (isMasking)
                            {
                                if (mainIcon.AlphaMaskUrl != VPGUIDef.APP_MASKING_UNFOCUSED)
                                {
                                    mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_UNFOCUSED;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (mainIcon.ThemeOverlayColorChip != "CC_Basic1100")
                        {
                            mainIcon.ThemeOverlayColorChip = "CC_Basic1100";
                        }
                    }
                    if (mainIcon.UseOverlayColor != noUnfocusedImage)
                    {
                        mainIcon.UseOverlayColor = noUnfocusedImage;
                    }
                }
                
                // The outline comes back only for icon-fit tiles, and only when no hover is
                // active; otherwise the hover Leave branch restores it.
                if (SystemProperty.Instance.HighContrast && isIconFit && !bHovered)
                {
                    imageTile?.ShowHCInnerLine(false);
                    infotray?.RaiseToTop();
                }
            }
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);

            // The base update runs first, then this view is refreshed from the same entity.
            UpdateView(entity);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        public virtual void SetPagination(Entity entity)
        {
            // do nothing...
        }

        /// <summary>
        /// Order matters here. The extension flags are read before UpdateImageResource uses them.
        /// Image paths are resolved before noUnfocusedImage and the icon are set. The color preset
        /// is applied after the plate colors that UpdateImageResource sets. Badges are raised last
        /// so they sit above the icon and tray.
        /// </summary>
        private void UpdateView(Entity entity)
        {
            /// @brief CHECK_TIME : called from Update()
            using (CheckTime checker = new CheckTime("Update C_ImageTileBottom_06"))
            {
                UIData uiData = GetUIData(entity);

                if (MyFluxView.UnitSize != ViewSize)
                {
                    MyFluxView.UnitSize = ViewSize;
                    imageTile.UnitSize = ViewSize;
                }

                // Reset on each update; only a later UpdateAttribute with home_preview true turns
                // it on again.
                isHomePreview = false;
                // Hook for subclasses; the base version does nothing.
                SetPagination(entity);

                checker.Check();

                // Null when the entity has no extension or it fails to parse. Each use below falls
                // back to false or 0.
                VPImageTileBottomExtension extension = GetBottomExtension(uiData);

                UpdateTitle(uiData.title, uiData.subtitle, extension?.support_marker ?? false);
                isIconFit = extension?.icon_fit ?? false;
                isMasking = extension?.masking ?? false;
                isDownScale = extension?.icon_downscale ?? false;
                FSLogger.DebugC("%s1: fit=%s2, downscale=%s3, masking=%s4, width=%d1", ViewSize.Width, uiData.title, isIconFit ? "T" : "F", isDownScale ? "T" : "F", isMasking ? "T" : "F");

                // rmInstance resolves the entity's icon names into local paths and writes them
                // into focusedImage and unfocusedImage.
                rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out focusedImage, out unfocusedImage);

                checker.Check();

                // Based on the raw unfocused_icon value from the UI data, not on the resolved
                // path.
                noUnfocusedImage = string.IsNullOrEmpty(uiData.unfocused_icon);

                isDim = extension?.dim ?? false;
                var setDimmed = isDim || isDisable;
                // Dimmed opacity is 0.4 on a projector and 0.5 otherwise; undimmed is 1.0. For
                // example, dim=false with a pending disable_tileview "1" gives 0.5 on a normal
                // display.
                if (imageTile != null) imageTile.Opacity = setDimmed ? FSSystemProperty.IsProjector ? 0.4f : 0.5f : 1.0f;
                // Cleared here, before UpdateImageResource runs. Inside that method isDisable is
                // therefore always false, and only isDim can stop isOff from being set.
                isDisable = false;

                UpdateImageResource(extension);

                checker.Check();

                // Runs after UpdateImageResource and sets the plate's preset regardless of the
                // chip or preset SetUIPlateColor chose there.
                UpdateColorPreset(extension);

                checker.Check();

                // An unfocused icon-fit tile in high contrast gets an outline matching its plate
                // shape; every other case removes the outline.
                if (SystemProperty.Instance.HighContrast && !Focused && isIconFit)
                {
                    imageTile?.ShowHCInnerLine(false);
                }
                else
                {
                    imageTile?.HideHCInnerLine();
                }

                // Rebuilds or removes the status tray before the badges are raised, so the badges
                // end up above it.
                UpdateInfoTray(extension);

                checker.Check();

                // Create Badge
                numBadge = extension?.badge_number ?? 0;
                // For example, badge_number 3 creates or reuses the badge and loads the
                // BADGE_NUM(3) image, while 0 or a negative value only hides an existing badge.
                if (numBadge > 0)
                {
                    CreateBadge();
                    badge.RaiseToTop();
                    badge.Show();
                }
                else
                {
                    badge?.Hide();
                }

                // create bottom badge
                bottomBadgeImage = extension?.bottom_badge_icon;
                // Only null hides the bottom badge; an empty string still creates it with an empty
                // resource.
                if (bottomBadgeImage != null)
                {
                    CreateBottomBadge();
                    bottomBadge.RaiseToTop();
                    bottomBadge.Show();
                }
                else
                {
                    bottomBadge?.Hide();
                }

                // apply to latest layout
                imageTile?.UpdateLayout();

                checker.Check();
            }
        }

        private void UpdateImageResource(VPImageTileBottomExtension extension)
        {
            // Does nothing when the tile has no plate.
            UIPlate uiPlate = imageTile.GetUIPlate();
            if (uiPlate != null)
            {
                // For example, a focused path "icon.json" marks the tile as vector-animated even
                // if the unfocused path is a PNG.
                supportVectorAnimation = focusedImage?.Contains(".json") == true || unfocusedImage?.Contains(".json") == true;
                if (!supportVectorAnimation)
                {
                    // Created once and reused; it is attached to the plate below on each
                    // non-vector update.
                    if (mainIcon == null)
                    {
                        mainIcon = new ImageBox
                        {
                            ThemeOverlayColorChip = "CC_Basic1100",
                            ParentOrigin = ParentOrigin.Center,
                            PivotPoint = PivotPoint.Center,
                            PositionUsesPivotPoint = true
                        };
                    }

                    // icon_downscale takes precedence over icon_fit. It gives a 6x6 square icon on
                    // an opaque plate with the fixed chip CC_BG14100.
                    if (isDownScale)
                    {
                        mainIcon.UnitSize = new UnitSize(6, 6);
                        mainIcon.RoundCornerEnabled = false;
                        SetUIPlateColor(false, "CC_BG14100");
                    }
                    else if (isIconFit)
                    {
                        mainIcon.UnitSize = iconSize;
                        mainIcon.RoundCornerEnabled = true;
                        // Icon-fit passes transParent=true. Without bg_colorchip the plate then
                        // gets the chip CC_Basic200 instead of the CP_Plane220 preset.
                        SetUIPlateColor(true, extension?.bg_colorchip);
                    }
                    else
                    {
                        mainIcon.UnitSize = iconSize;
                        mainIcon.RoundCornerEnabled = false;
                        // While hovered the plate keeps its hover color; the Leave branch restores
                        // the saved colors instead.
                        if (!bHovered)
                        {
                            SetUIPlateColor(false, extension?.bg_colorchip);
                        }
                    }

                    if (mainIcon.UseOverlayColor != noUnfocusedImage)
                    {
                        mainIcon.UseOverlayColor = noUnfocusedImage;
                    }

                    // A focused tile uses the focused image. An unfocused tile uses the unfocused
                    // image, or the focused image when no unfocused icon exists.
                    string newResourceURL = Focused ? focusedImage : (noUnfocusedImage ? focusedImage : unfocusedImage);
                    if (mainIcon.ResourceUrl != newResourceURL)
                    {
                        mainIcon.ResourceUrl = newResourceURL;
                        // The mask is updated only together with a resource change; masking
                        // toggled on for an unchanged image leaves the old mask.
                        if (isMasking)
                        {
                            if (Focused)
                            {
                                mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_FOCUSED;
                            }
                            else
                            {
                                mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_UNFOCUSED;
                            }
                        }
                    }

                    uiPlate.Attach(mainIcon);
                    FSLogger.DebugC("focus=%s1, unfocus=%s2, flag noUnfocusedImage : %s3", focusedImage, noUnfocusedImage ? "" : unfocusedImage, noUnfocusedImage ? "T" : "F");
                }
                else
                {
                    if (mainIcon != null)
                    {
                        // Vector mode shows no static icon, so a previously attached one is
                        // detached but kept for reuse.
                        uiPlate.Detach(mainIcon);
                    }
                    isOff = false;
                    if (!isDim && !isDisable)
                    {
                        // Lower-cased so the "_off" test ignores case. For example, "TV_OFF.json"
                        // sets isOff, while "picture_off.json" is excluded by the second check.
                        var image = focusedImage?.ToLower(CultureInfo.InvariantCulture);
                        if (image != null && image.Contains("_off") && !image.Contains("picture_off"))
                        {
                            isOff = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each branch clears the background and writes a value only when the plate differs from
        /// the target, which avoids redundant theme resets. With no bgColorchip, transParent picks
        /// the chip CC_Basic200 and otherwise the preset CP_Plane220; a given chip always replaces
        /// the preset.
        /// </summary>
        private void SetUIPlateColor(bool transParent, string bgColorchip = null)
        {
            UIPlate uiPlate = imageTile.GetUIPlate();

            if (uiPlate != null)
            {
                if (string.IsNullOrEmpty(bgColorchip))
                {
                    if (transParent)
                    {
                        if (uiPlate.ThemeBackgroundPlaneColorChip != "CC_Basic200")
                        {
                            uiPlate.ClearBackground();
                            uiPlate.ThemeBackgroundPlaneColorPreset = null;
                            uiPlate.ThemeBackgroundPlaneColorChip = "CC_Basic200";
                        }
                    }
                    else
                    {
                        if (uiPlate.ThemeBackgroundPlaneColorPreset != "CP_Plane220")
                        {
                            uiPlate.ClearBackground();
                            // Only ThemeBackgroundColorChip is nulled here, not
                            // ThemeBackgroundPlaneColorChip.
                            uiPlate.ThemeBackgroundColorChip = null;
                            uiPlate.ThemeBackgroundPlaneColorPreset = "CP_Plane220";
                        }
                    }
                }
                else
                {
                    if (uiPlate.ThemeBackgroundPlaneColorChip != bgColorchip)
                    {
                        uiPlate.ClearBackground();
                        uiPlate.ThemeBackgroundPlaneColorPreset = null;
                        uiPlate.ThemeBackgroundPlaneColorChip = bgColorchip;
                    }
                }
            }
        }

        private void SetUIPlateColorForHover(bool hover)
        {
            UIPlate uiPlate = imageTile.GetUIPlate();

            if (uiPlate != null)
            {
                if (hover)
                {
                    // The guard keeps repeated Down or Motion events from saving the hover chip
                    // itself as the color to restore.
                    if (uiPlate.ThemeBackgroundPlaneColorChip != "CC_Basic1100")
                    {
                        strThemeBGPlaneCP = uiPlate.ThemeBackgroundPlaneColorPreset; 
                        strThemeBGPlaneCC = uiPlate.ThemeBackgroundPlaneColorChip;
                        uiPlate.ClearBackground();
                        uiPlate.ThemeBackgroundPlaneColorPreset = null;
                        uiPlate.ThemeBackgroundPlaneColorChip = "CC_Basic1100";
                    }
                }
                else
                {
                    // Restores unconditionally, even without a prior hover entry. In that case the
                    // saved fields still hold their initial values or the empty strings left by
                    // the last restore.
                    uiPlate.ClearBackground();
                    uiPlate.ThemeBackgroundPlaneColorPreset = strThemeBGPlaneCP;
                    strThemeBGPlaneCP = "";
                    uiPlate.ThemeBackgroundPlaneColorChip = strThemeBGPlaneCC;
                    strThemeBGPlaneCC = "";
                }
            }
        }

        private void UpdateColorPreset(VPImageTileBottomExtension extension)
        {
            // With auto_bg_color the plate uses the bgColor last received by UpdateAttribute,
            // falling back to CP_Plane110 when none has arrived.
            if (extension?.auto_bg_color ?? false)
            {
                // Remembered so that a later UpdateAttribute applies a new bgColor at once.
                autoBGColor = true;

                if (bgColor != null)
                {
                    SetUIPlateColorPreset(bgColor);
                }
                else
                {
                    SetUIPlateColorPreset("CP_Plane110");
                }
            }
            else
            {
                autoBGColor = false;
                SetUIPlateColorPreset("CP_Plane110");
            }
        }

        private void SetUIPlateColorPreset(string colorPreset)
        {
            UIPlate uiPlate = imageTile.GetUIPlate();

            if (uiPlate != null)
            {
                // Skips the assignment when the preset is unchanged.
                if (uiPlate.ThemeBackgroundPlaneColorPreset != colorPreset)
                {
                    uiPlate.ThemeBackgroundPlaneColorPreset = colorPreset;
                }
            }
        }

        private void CreateInfoTray()
        {
            // Built once at 6x3 units inside the plate; later calls only re-anchor it.
            if (infotray == null)
            {
                infotray = new InfoTray("C_InfoTray_01")
                {
                    Name = "infoTray",
                    UnitSize = new UnitSize(6, 3),
                    PositionUsesPivotPoint = true
                };

                UIPlate uiPlate = imageTile.GetUIPlate();
                if (uiPlate != null) uiPlate.Add(infotray);
            }

            // In right-to-left layouts the tray sits on the plate's top-left corner, and on the
            // top-right otherwise.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                infotray.ParentOrigin = ParentOrigin.TopLeft;
                infotray.PivotPoint = PivotPoint.Center;
            }
            else
            {
                infotray.ParentOrigin = ParentOrigin.TopRight;
                infotray.PivotPoint = PivotPoint.Center;
            }
        }
        private void UpdateInfoTray(VPImageTileBottomExtension extension)
        {
            // The vconf value decides whether current_source counts: only a value of 1 lets the
            // check icon show.
            Vconf.GetInt("memory/eden/display_current_source", out int sourceId);
            bool isMonitorSource = (sourceId == 1) ? (extension?.current_source ?? false) : false;

            int powerState = extension?.power_state ?? 0;

            // Either condition keeps a tray. For example, sourceId 1 with current_source true and
            // power_state 2 yields two icons.
            if (isMonitorSource || powerState == 2) // ON or OFF
            {
                CreateInfoTray();
                infotray.RaiseToTop();

                List<string> statusIcons = new List<string>();
                var activeIcon = !isMonitorSource ? null : extension?.check_icon;
                if (!string.IsNullOrEmpty(activeIcon))
                {
                    statusIcons.Add(activeIcon);
                }

                var offIcon = (powerState != 2) ? null : extension?.power_off_icon;
                if (!string.IsNullOrEmpty(offIcon))
                {
                    statusIcons.Add(offIcon);
                }

                if (statusIcons.Count > 0)
                {
                    FSLogger.DebugC("Show InfoTray %d1", statusIcons.Count);
                    infotray.ResourceUrlList = statusIcons;
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        // The tray moves 4 units per extra icon, outward from its corner. For
                        // example, 2 icons give X = 4 (left-to-right) or -4 (right-to-left), while
                        // 1 icon gives 0.
                        infotray.UnitPositionX = -4 * (statusIcons.Count - 1);
                    }
                    else//homeicon => infotray위치
                    {
                        infotray.UnitPositionX = 4 * (statusIcons.Count - 1);
                    }
                    infotray.Show();
                    infotray.RaiseToTop();
                }
                else
                {
                    // Both icon fields were empty, so the tray is disposed rather than left empty.
                    EraseUtil.DisposeAndErase(ref infotray);
                }
            }
            else
            {
                EraseUtil.DisposeAndErase(ref infotray);
            }
        }

        /// <summary>
        /// Lets subclasses replace the icon image; does nothing before UpdateImageResource has
        /// created mainIcon.
        /// </summary>
        protected void SetMainImageResourceURL(string url)
        {
            if (mainIcon != null && mainIcon.ResourceUrl != url)
            {
                mainIcon.ResourceUrl = url;
            }
        }

        public override void UpdateAttribute(string sendData)
        {
            JsonMap json = new JsonMap();
            // Parses the attribute string that the base class also receives at the end of this
            // method.
            json.Parse(sendData);
            // color
            bgColor = json.GetValueStr(json.GetNode("bgColor"));
            if (!string.IsNullOrEmpty(bgColor))
            {
                FSLogger.DebugC("bg_color - %s1", bgColor);
                // Applied at once only when the last UpdateView enabled auto_bg_color.
                if (autoBGColor)
                {
                    SetUIPlateColorPreset(bgColor);
                }
            }

            var disable_tileview = json.GetValueStr(json.GetNode("disable_tileview"));
            if (!string.IsNullOrEmpty(disable_tileview))
            {
                FSLogger.DebugC("disable_tileview %s1", disable_tileview);
                // Only the exact string "1" disables the tile; other non-empty values clear the
                // flag, and an absent key leaves it unchanged. The effect appears on the next
                // UpdateView.
                isDisable = disable_tileview == "1";
            }

            // home preview
            isHomePreview = json.GetValueBool(json.GetNode("home_preview")) ?? false;
            if (isHomePreview)
            {
                if (mainIcon != null)
                {
                    // The icon returns to the full 8x8 size and the base overlay chip, undoing a
                    // downscaled size.
                    mainIcon.UnitSize = iconSize;
                    mainIcon.ThemeOverlayColorChip = "CC_Basic1100";
                }
                // In high contrast an unfocused tile may carry an outline, so the tray and number
                // badge are raised above it.
                if (SystemProperty.Instance.HighContrast && !Focused)
                {
                    infotray?.RaiseToTop();
                    badge?.RaiseToTop();
                }
            }

            base.UpdateAttribute(sendData);
            // The JSON map is disposed only after the base class has processed the same data.
            json.Dispose();
        }

        public override UnitSize UnfocusedUnitSize()
        {
            // Reports the FluxView's current size, which UpdateView keeps equal to ViewSize, or
            // 0x0 before a view exists.
            return MyFluxView?.UnitSize ?? new UnitSize(0, 0);
        }

        protected VPImageTileBottomExtension GetBottomExtension(UIData uiData)
        {
            VPImageTileBottomExtension extension = null;

            try
            {
                // A missing, null or whitespace-only extension returns null without trying to
                // parse.
                if (!string.IsNullOrWhiteSpace(uiData?.extension?.ToString()))
                {
                    extension = JsonSerializer.Deserialize<VPImageTileBottomExtension>(uiData.extension.ToString());
                }
            }
            catch
            {
                FSLogger.ErrorC("[%s1] Fail to Deserialize", uiData?.title);
                extension = null;
            }

            return extension;
        }

        /// <summary>
        /// Vertical flex layout whose child order is: background plate, pagination row, main text,
        /// subtitle. The plate hosts the icon, badges, tray and high-contrast outline added by the
        /// outer class.
        /// </summary>
        internal class HomeIconImageTile : Layout
        {
            private UIPlate bgPlate = null;
            private Layout paginationLayout = null;
            private Pagination pagination = null;
            private TextBox mainText = null;
            private TextBox subText = null;

            private InnerLine innerLineRect = null;
            private InnerLine innerLineRoundRect = null;
            private ImageBox imageBoxRound = null;

            public HomeIconImageTile(bool bPlateRound = true) : base(LayoutTypes.FlexV)
            {
                // Fills the parent with no top padding and no gap between children, centered.
                LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                LayoutParam.Padding.Top = 0;
                LayoutParam.ItemGap = 0;
                LayoutParam.Align = Aligns.Center;

                bgPlate = new UIPlate
                {
                    PlateType = bPlateRound ? "Round" : (VPGUIDef.ROUND_CORNER_SUPPORT ? "RoundRect" : "Rect"),
                    UnitSize = new UnitSize(8, 8),
                };
                bgPlate.InputEnabler["Touch"] = false;
                bgPlate.InputEnabler["Tap"] = false;
                bgPlate.InputEnabler["Hover"] = false;
                Add(bgPlate);


                // Reserves a 4-unit-high row under the plate, even while pagination is off.
                paginationLayout = new Layout(LayoutTypes.FlexV);
                paginationLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                paginationLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                paginationLayout.LayoutParam.Align = Aligns.TopCenter;
                paginationLayout.UnitSizeHeight = 4;
                Add(paginationLayout);

                // The main text box always exists after construction; the subtitle box is created
                // only when text is given.
                CreateMainText();

                UpdateLayout();
            }

            private void CreateMainText()
            {
                if (mainText == null)
                {
                    mainText = new TextBox("C_TextBoxSingleLine_01")
                    {
                        UnitSizeHeight = 4,
                        OverflowOption = 4,
                        AutoScrollLoopDelay = 1.0f,
                        PointSize = Constant.T20,
                        HorizontalAlign = HorizontalAlignment.Center,
                        VerticalAlign = VerticalAlignment.Center,
                        ThemeTextColorChip = "CC_Basic1100",
                        TextWeight = "QuavilorOneUI_700",
                    };
                    mainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    // If the subtitle box already exists it is detached and re-added after the
                    // title, keeping the title above it in the flex order.
                    if (subText != null)
                    {
                        subText.Unparent();
                        Add(mainText);
                        Add(subText);
                    }
                    else
                    {
                        Add(mainText);
                    }
                }
            }

            private void CreateSubText()
            {
                // Created on first non-empty subtitle and appended at the end of the layout, below
                // the title.
                if (subText == null)
                {
                    subText = new TextBox("C_TextBoxSingleLine_01")
                    {
                        UnitSizeHeight = 4,
                        OverflowOption = 4,
                        AutoScrollLoopDelay = 1.0f,
                        PointSize = Constant.T20,
                        HorizontalAlign = HorizontalAlignment.Center,
                        VerticalAlign = VerticalAlignment.Center,
                        ThemeTextColorChip = "CC_Basic170",
                        TextWeight = "QuavilorOneUI_700",
                    };
                    subText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    Add(subText);
                }
            }

            private void DestroySubText()
            {
                EraseUtil.DisposeAndErase(ref subText);
            }

            public Pagination GetPagination()
            {
                return pagination;
            }

            /// <summary>
            /// Setting true creates the pagination control once inside the reserved row; setting
            /// false disposes it.
            /// </summary>
            public bool StatePaginatioEnabled
            {
                get { return statePaginationEnabled; }
                set
                {
                    if (value)
                    {
                        CreatePagination();
                    }
                    else
                    {
                        DestroyPagination();
                    }
                    statePaginationEnabled = value;
                }
            }
            private bool statePaginationEnabled = false;

            private void CreatePagination()
            {
                if (pagination == null)
                {
                    pagination = new Pagination("C_Pagination_01")
                    {
                        UnitSizeHeight = 2
                    };
                    pagination.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    paginationLayout.Add(pagination);
                    paginationLayout.UpdateLayout();
                }
            }

            private void DestroyPagination()
            {
                EraseUtil.DisposeAndErase(ref pagination);
            }

            public void EnableMarkup()
            {
                if (mainText != null) mainText.EnableMarkup = true;
                if (subText != null) subText.EnableMarkup = true;
            }

            public TextBox GetMainText()
            {
                return mainText;
            }

            public TextBox GetSubText()
            {
                return subText;
            }

            public string MainText
            {
                get
                {
                    return mainText?.Text ?? "";
                }
                set
                {
                    // An empty title clears the text but keeps the box, so the layout keeps its
                    // title row.
                    if (string.IsNullOrEmpty(value))
                    {
                        if (mainText != null) mainText.Text = null;
                    }
                    else
                    {
                        CreateMainText();
                        if (mainText.Text != value)
                        {
                            mainText.Text = value;
                        }
                    }
                }
            }

            public string SubText
            {
                get
                {
                    return subText?.Text ?? "";
                }
                set
                {
                    // An empty subtitle disposes the box entirely, so the layout shrinks by one
                    // row.
                    if (string.IsNullOrEmpty(value))
                    {
                        DestroySubText();
                    }
                    else
                    {
                        CreateSubText();
                        if (subText.Text != value)
                        {
                            subText.Text = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Hides or shows the subtitle through opacity only, so it keeps its place in the
            /// layout.
            /// </summary>
            public void SetSubTextOpacity(bool onShow)
            {
                if (subText != null)
                {
                    if (onShow)
                    {
                        if (subText.Opacity != 1.0f)
                        {
                            subText.Opacity = 1.0f;
                        }
                    }
                    else
                    {
                        if (subText.Opacity != 0.0f)
                        {
                            subText.Opacity = 0.0f;
                        }
                    }
                }
            }

            /// <summary>
            /// Focus state is pushed to the plate and to each text box that exists.
            /// </summary>
            public void SetFocus()
            {
                bgPlate.SetFocus();
                subText?.SetFocus();
                mainText?.SetFocus();
            }

            public void KillFocus()
            {
                bgPlate.KillFocus();
                subText?.KillFocus();
                mainText?.KillFocus();
            }

            public UIPlate GetUIPlate()
            {
                return bgPlate;
            }

            /// <summary>
            /// The pagination row is laid out as well, since it has its own layout.
            /// </summary>
            public override void UpdateLayout()
            {
                base.UpdateLayout();

                paginationLayout.UpdateLayout();
            }

            /// <summary>
            /// Releases every child control. It is called directly by the outer Destroy and again
            /// through Dispose when disposal is explicit.
            /// </summary>
            public void Destroy()
            {
                EraseUtil.DisposeAndEraseComponent(ref bgPlate);
                EraseUtil.DisposeAndEraseLayout(ref paginationLayout);
                EraseUtil.DisposeAndEraseComponent(ref pagination);
                EraseUtil.DisposeAndEraseComponent(ref mainText);
                EraseUtil.DisposeAndEraseComponent(ref subText);
                EraseUtil.DisposeAndErase(ref imageBoxRound);
                EraseUtil.DisposeAndErase(ref innerLineRoundRect);
                EraseUtil.DisposeAndErase(ref innerLineRect);
            }

            protected override void Dispose(DisposeTypes type)
            {
                // A second Dispose call returns at once.
                if (Disposed)
                {
                    return;
                }
                FSLogger.DebugC("Dispose HomeIconImageTile");

                if (type == DisposeTypes.Explicit)
                {
                    Destroy();
                }

                base.Dispose(type);
            }

            /// <summary>
            /// Keeps exactly one outline type per plate shape, disposing the other two. "Round"
            /// uses a stroke image, "RoundRect" an InnerLine with corner radius 2, and "Rect" a
            /// square InnerLine. The outline is sized to the plate on every call; bHoveredOrFocused
            /// only affects an outline's color when it is first created.
            /// </summary>
            private void CreateHCInnerLine(bool bHoveredOrFocused)
            {
                if (bgPlate.PlateType == "Round")
                {
                    EraseUtil.DisposeAndEraseComponent(ref innerLineRoundRect);
                    EraseUtil.DisposeAndEraseComponent(ref innerLineRect);
                    if (imageBoxRound == null)
                    {
                        imageBoxRound = new ImageBox()
                        {
                            ResourceUrl = VPGUIDef.ROUND_STROKE,
                            Name = "imageBoxRound",
                            HeightResizePolicy = ResizePolicyType.FillToParent,
                            WidthResizePolicy = ResizePolicyType.FillToParent,
                        };
                        bgPlate.Add(imageBoxRound);
                        bgPlate.UpdateLayout();
                    }
                    imageBoxRound.UnitSize = bgPlate.UnitSize;
                }
                else if (bgPlate.PlateType == "RoundRect")
                {
                    EraseUtil.DisposeAndEraseComponent(ref imageBoxRound);
                    EraseUtil.DisposeAndEraseComponent(ref innerLineRect);
                    if (innerLineRoundRect == null)
                    {
                        innerLineRoundRect = new InnerLine();
                        innerLineRoundRect.UnitCornerRadius = 2.0f;
                        innerLineRoundRect.Name = "innerLineRoundRect";
                        innerLineRoundRect.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                        innerLineRoundRect.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                        innerLineRoundRect.ApplyStateColor(bHoveredOrFocused);
                        bgPlate.Add(innerLineRoundRect);
                        innerLineRoundRect.UpdateLayout();
                    }
                    innerLineRoundRect.UnitSize = bgPlate.UnitSize;
                }
                else if (bgPlate.PlateType == "Rect")
                {
                    EraseUtil.DisposeAndEraseComponent(ref innerLineRoundRect);
                    EraseUtil.DisposeAndEraseComponent(ref imageBoxRound);
                    if (innerLineRect == null)
                    {
                        innerLineRect = new InnerLine();
                        innerLineRect.Name = "innerLineRect";
                        innerLineRect.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                        innerLineRect.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                        innerLineRect.ApplyStateColor(bHoveredOrFocused);
                        bgPlate.Add(innerLineRect);
                        innerLineRect.UpdateLayout();
                    }
                    innerLineRect.UnitSize = bgPlate.UnitSize;
                }
            }
            internal void ShowHCInnerLine(bool bHoveredOrFocused)
            {
                // Does nothing once the plate has been released.
                if (bgPlate == null)
                {
                    return;
                }

                CreateHCInnerLine(bHoveredOrFocused);

                // Raised to the top so the outline draws over the icon; callers raise the tray or
                // badge afterwards when those must stay visible.
                if (bgPlate.PlateType == "Round")
                {
                    imageBoxRound?.Show();
                    imageBoxRound?.RaiseToTop();
                }
                else if (bgPlate.PlateType == "RoundRect")
                {
                    innerLineRoundRect?.Show();
                    innerLineRoundRect?.RaiseToTop();
                }
                else if (bgPlate.PlateType == "Rect")
                {
                    innerLineRect?.Show();
                    innerLineRect?.RaiseToTop();
                }
            }

            /// <summary>
            /// The outlines are disposed rather than hidden, so the next ShowHCInnerLine builds
            /// them again.
            /// </summary>
            public void HideHCInnerLine()
            {
                EraseUtil.DisposeAndEraseComponent(ref imageBoxRound);
                EraseUtil.DisposeAndEraseComponent(ref innerLineRoundRect);
                EraseUtil.DisposeAndEraseComponent(ref innerLineRect);
            }
        }
    }
}
