/*
 * Defines layout presets for description panels and a floating description panel that appears next
 * to a focused tile. Each `DescriptionDetail` subclass only fills unit sizes and point sizes in
 * its constructor. `FloatingDescription` wraps the base `rootLayout` in a frame layout over a
 * `RoundRect` plate and overrides the base build hooks to fix widths. Its `UpdateLayoutSize` picks
 * a 40 or 78 unit board and hides info items until the row fits. `ShowFloatingDescription` fills
 * the text, places the panel beside the tile inside the window and on a lazily created window
 * layer, which `HideFloatingDescription` or `Destroy` removes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Constant = Tizen.TV.FLUX.Component.Constant;
using T = System.Threading;
using Task = System.Threading.Tasks.Task;
using Tizen.TV.UIFW.UIConfig;
using Platform = Tizen.TV.FLUX.Platform;


namespace Tizen.TV.Service.ViewPlugin.Page{
    /// <summary>
    /// Landscape preset: the `dynamiclinetitle` type keeps the 8-unit title row but drops the title
    /// font from T44 to T32; every other value is fixed.
    /// </summary>
    internal class LandScapeDescription23 : DescriptionDetail {
        public LandScapeDescription23(string descriptionType) {
            TitleLayoutHeight = 8;
            TitleHeight = 8;
            TitlePointSize = (descriptionType == "dynamiclinetitle" ? Constant.T32 : Constant.T44);
            ItemGap = 3;
            InfoLayoutHeight = 13;
            InfoLogoLayoutHeight = 8;
            LogoImageSize = 7;
            ExtraLogoInfoHeight = 5;
            ExtraLogoInfoPointSize = Constant.T24;
            ContentFirstLayerHeight = 8;
            DividerImageSize = 4;
            ContentPointSize = Constant.T24;
            ContentHeight = 5;
            PriceTextWidth = 8;
            DiscountInfoWidth = 13;
            HdrLogoHeight = 4;
            HdrLogoWidth = 15;
            IMDbLayoutHeight = 5;
            IMDbLayoutWidth = 20;
            IMDbScroeWidth = 11;
            DescriptionType = descriptionType;
            DetailType = nameof(LandScapeDescription23);
        }
    }

    /// <summary>
    /// Portrait preset, about one unit smaller than the landscape one throughout;
    /// `dynamiclinetitle` shrinks both title height (7 to 5) and font (T36 to T24).
    /// </summary>
    internal class PortraitDescription23 : DescriptionDetail {
        public PortraitDescription23(string descriptionType) {
            TitleLayoutHeight = 7;
            TitleHeight = descriptionType == "dynamiclinetitle" ? 5 : 7;
            TitlePointSize = (descriptionType == "dynamiclinetitle" ? Constant.T24 : Constant.T36);
            ItemGap = 3;
            InfoLayoutHeight = 11;
            InfoLogoLayoutHeight = 7;
            LogoImageSize = 6;
            ExtraLogoInfoHeight = 4;
            ExtraLogoInfoPointSize = Constant.T20;
            ContentFirstLayerHeight = 7;
            DividerImageSize = 3;
            ContentPointSize = Constant.T20;
            ContentHeight = 4;
            PriceTextWidth = 7;
            DiscountInfoWidth = 10;
            HdrLogoHeight = 3;
            HdrLogoWidth = 14;
            IMDbLayoutHeight = 4;
            IMDbLayoutWidth = 18;
            IMDbScroeWidth = 9;
            DescriptionType = descriptionType;
            DetailType = nameof(PortraitDescription23);
        }
    }

    /// <summary>
    /// Multi-line landscape preset: the title row (11) is taller than the title text (7), and the
    /// logo is rounded; `descriptionType` is stored but changes no size.
    /// </summary>
    internal class LandScapeMultiDescription24 : DescriptionDetail {
        public LandScapeMultiDescription24(string descriptionType) {
            TitleLayoutHeight = 11;
            TitleHeight = 7;
            TitlePointSize = Constant.T40;
            ItemGap = 2;
            LogoRounded = 1;
            InfoLayoutHeight = 7;
            InfoLogoLayoutHeight = 7;
            LogoImageSize = 7;
            ExtraLogoInfoHeight = 5;
            ExtraLogoInfoPointSize = Constant.T24;
            ContentFirstLayerHeight = 7;
            DividerImageSize = 4;
            ContentPointSize = Constant.T24;
            ContentHeight = 5;
            PriceTextWidth = 8;
            DiscountInfoWidth = 11;
            HdrLogoHeight = 3;
            HdrLogoWidth = 14;
            IMDbLayoutHeight = 5;
            IMDbLayoutWidth = 20;
            IMDbScroeWidth = 11;
            DescriptionType = descriptionType;
            DetailType = nameof(LandScapeMultiDescription24);
        }
    }

    /// <summary>
    /// Single-line preset: info, logo row and first content layer heights are zero, and the logo
    /// and price are moved into the title row through `UseTitleLogo` and `UseTitlePrice`.
    /// </summary>
    internal class LandScapeSingleDescription24 : DescriptionDetail {
        public LandScapeSingleDescription24(string descriptionType) {
            TitleLayoutHeight = 8;
            TitleHeight = 6;
            TitlePointSize = Constant.T28;
            ItemGap = 2;
            LogoRounded = 1;
            InfoLayoutHeight = 0;
            InfoLogoLayoutHeight = 0;
            LogoImageSize = 3;
            ExtraLogoInfoHeight = 4;
            ExtraLogoInfoPointSize = Constant.T20;
            ContentFirstLayerHeight = 0;
            DividerImageSize = 4;
            ContentPointSize = Constant.T24;
            ContentHeight = 5;
            PriceTextWidth = 8;
            DiscountInfoWidth = 11;
            UseTitleLogo = true;
            UseTitlePrice = true;
            DescriptionType = descriptionType;
            DetailType = nameof(LandScapeSingleDescription24);
        }
    }

    public class FloatingDescription : Description {
        /// <summary>
        /// Window layer holding the panel while shown; null when hidden, created on first show,
        /// removed and disposed on hide or destroy.
        /// </summary>
        protected Layer FDlayer = null;
        /// <summary>
        /// Frame that stacks the plate and `rootLayout`; this is the view added to the layer and
        /// positioned against the tile.
        /// </summary>
        private Layout backgroundLayout = null;
        private UIPlate backgroundPlate = null;

        /// <summary>
        /// The panel is 90 by 19 units, and 6 units of left and right padding leave 78 units for
        /// content, which is the wide board width used in `UpdateLayoutSize`. The plate is added
        /// before `rootLayout`, so the text stacks over it in the frame.
        /// </summary>
        public FloatingDescription() : base() {
            rootLayout.UnitSizeWidth = 90;
            rootLayout.UnitSizeHeight = 19;
            rootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            rootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            rootLayout.LayoutParam.Padding.Top = 1;
            rootLayout.LayoutParam.Padding.Bottom = 2;
            rootLayout.LayoutParam.Padding.Left = 6;
            rootLayout.LayoutParam.Padding.Right = 6;
            rootLayout.UnitCornerRadius = 2.0f;

            backgroundLayout = new Layout(LayoutTypes.Frame);
            backgroundLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            backgroundLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            backgroundLayout.UnitCornerRadius = 2.0f;

            backgroundPlate = new UIPlate() {
                PlateType = "RoundRect"
            };
            backgroundLayout.Add(backgroundPlate);
            backgroundLayout.Add(rootLayout);
        }

        protected override void CreatePart() {
            base.CreatePart();

            titleLayout.UnitSizeHeight = 8;
            titleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;

            infoLayout.UnitSizeHeight = 7;
            infoLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;

            infoLogoLayout.UnitSize = new UnitSize(27, 7);
            infoLogoLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;

            backgroundPlate.UnitSizeWidth = 90;
            backgroundPlate.UnitSizeHeight = 19;
            // Falls back to `CC_Basic280` when the hovering colour chip is not defined in the
            // colour table.
            backgroundPlate.ThemeColor["PlaneColorInternal"].ColorChip = ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Hovering_Home") ? "CC_Home_BG_Hovering_Home" : "CC_Basic280";
            backgroundPlate.UnitCornerRadius = 2.0f;
            backgroundPlate.BackgroundStrokeColorVisible = true;
            backgroundPlate.ThemeBackgroundStrokeColorChip = "CC_Basic120";
            backgroundPlate.UpdateLayout();
        }

        /// <summary>
        /// Bold weight and truncation keep a long title on one line inside its fixed-width row.
        /// </summary>
        protected override void CreateTitleInfo() {
            base.CreateTitleInfo();

            title.TextWeight = "QuavilorOneUI_700";
            title.OverflowOption = TextOverflowOptions.Truncate;
            titleLayout.UpdateLayout();
        }

        /// <summary>
        /// Fixed widths and zero right padding let `UpdateLayoutSize` set exact widths without the
        /// layers resizing themselves.
        /// </summary>
        protected override void CreateContentInfo() {
            base.CreateContentInfo();

            contentLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            contentFirstLayer.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            contentFirstLayer.LayoutParam.Padding.Right = 0;
            contentSecondLayer.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            contentSecondLayer.LayoutParam.Padding.Right = 0;
            contentLayout.UpdateLayout();
        }

        /// <summary>
        /// Forwards with a width of 90 units, the panel's full width, and fixed flags; a false
        /// result makes `ShowFloatingDescription` stop before placing the panel.
        /// </summary>
        public bool UpdateDescription(ContentDetail contentDetail, string descriptionType) {
            return UpdateDescription(contentDetail, descriptionType, 90, false, true);
        }

        /// <summary>
        /// Runs the base update first, then overrides its title font and sizes with a T28, 6-unit
        /// title inside an 8-unit, 78-wide title row.
        /// </summary>
        protected override bool UpdateTitleLayout(ContentDetail contentDetail, string descriptionType) {
            bool result = base.UpdateTitleLayout(contentDetail, descriptionType);

            title.OverflowOption = TextOverflowOptions.Truncate;
            title.PointSize = Constant.T28;
            title.UnitSizeHeight = 6;
            titleLayout.UnitSizeWidth = 78;
            titleLayout.UnitSizeHeight = 8;
            titleLayout.UpdateLayout();

            return result;
        }

        /// <summary>
        /// Detaches the background from the layer before removing and disposing the layer, in the
        /// same order as `HideFloatingDescription`, then disposes the frame and plate.
        /// </summary>
        public override void Destroy() {
            base.Destroy();
            if (FDlayer) {
                if (backgroundLayout) {
                    FDlayer.Remove(backgroundLayout);
                }
                Window.Instance.RemoveLayer(FDlayer);
                FDlayer.Dispose();
                FDlayer = null;
            }
            EraseUtil.DisposeAndEraseLayout(ref backgroundLayout);
            EraseUtil.DisposeAndEraseComponent(ref backgroundPlate);
        }

        /// <summary>
        /// Chooses the board width, keeping `rootLayout` and the plate 12 units wider for padding.
        /// With `onlytitle` it is 40 when fewer than 3 info items exist. For other types it is 40
        /// only when the year is also blank, otherwise 78.
        /// </summary>
        protected override void UpdateLayoutSize(ContentDetail contentDetail, string descriptionType) {

            int boardWidth = 78;

            if (descriptionType == "onlytitle") {
                if (infoCount < 3) {
                    boardWidth = 40;
                    rootLayout.UnitSizeWidth = 52;
                    backgroundPlate.UnitSizeWidth = 52;
                } else {
                    boardWidth = 78;
                    rootLayout.UnitSizeWidth = 90;
                    backgroundPlate.UnitSizeWidth = 90;
                }

                // Title width is the board minus a visible title logo, e.g. 40 minus a 3-unit logo
                // gives 37. It is clamped when there is no price, or when the title is wider than
                // that.
                var maxTitleWidth = boardWidth - (titleLogoLayoutVisible ? titleLogoLayout.UnitSizeWidth : 0);
                if (titlePriceLayoutWidth == 0 || title.UnitSizeWidth > maxTitleWidth) {
                    title.UnitSizeWidth = maxTitleWidth;
                }

                // When the title row still exceeds the board, price and discount are dropped so
                // the title keeps its space.
                if (titleLayout.UnitSizeWidth > boardWidth) {
                    price.Hide();
                    discountInfo.Hide();
                }
            } else {
                if (string.IsNullOrWhiteSpace(contentDetail.year) && infoCount < 3) {
                    boardWidth = 40;
                    rootLayout.UnitSizeWidth = 52;
                    backgroundPlate.UnitSizeWidth = 52;
                } else {
                    boardWidth = 78;
                    rootLayout.UnitSizeWidth = 90;
                    backgroundPlate.UnitSizeWidth = 90;
                }
                title.UnitSizeWidth = boardWidth;
            }

            // Description text gets whatever width the logo and content leave, each counted with
            // one item gap. For example, a board of 78 with a 7-unit logo, a 30-unit content block
            // and gaps of 2 leaves 37. If they already exceed the board, the text is hidden.
            if (descriptionLayoutVisible) {
                int descriptionTextLayoutWidth = (logoLayoutVisible ? logoLayout.UnitSizeWidth + infoLayout.LayoutParam.ItemGap : 0)
                    + (contentLayoutVisible ? contentLayout.UnitSizeWidth + infoLayout.LayoutParam.ItemGap : 0);

                if (descriptionTextLayoutWidth > boardWidth) {
                    descriptionTextLayout.Hide();
                } else {
                    descriptionTextLayout.UnitSizeWidth = boardWidth - descriptionTextLayoutWidth;
                }

                infoLayout.UpdateLayout();
            }

            // If the info row still overflows, a row of exactly 3 items with a year truncates the
            // year to the board minus the logo and one gap. Otherwise the IMDb block goes first,
            // then content entries and their dividers are hidden from index 5 down, relaying out
            // after each. This stops as soon as the row fits, and hiding index 0 also hides the
            // discount. Indexes 5 to 0 are read, so both lists need six entries.
            if (infoLayout.UnitSizeWidth > boardWidth) {
                if (infoCount == 3 && !string.IsNullOrWhiteSpace(contentDetail.year)) {
                    year.OverflowOption = TextOverflowOptions.Truncate;
                    year.UnitSizeWidth = boardWidth - logoLayout.UnitSizeWidth - infoLayout.LayoutParam.ItemGap;
                    infoLayout.UpdateLayout();
                } else {
                    imdbLayout.Hide();
                    infoLayout.UpdateLayout();
                    for (int index = 5; index >= 0 && infoLayout.UnitSizeWidth > boardWidth; index--) {
                        contentList[index].Hide();
                        divider[index].Hide();
                        infoLayout.UpdateLayout();
                        if (index == 0) {
                            discountInfo.Hide();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tears down the layer the same way `Destroy` does, then hides the description itself.
        /// </summary>
        public void HideFloatingDescription() {
            if (FDlayer) {
                if (backgroundLayout) {
                    FDlayer.Remove(backgroundLayout);
                }
                Window.Instance.RemoveLayer(FDlayer);
                FDlayer.Dispose();
                FDlayer = null;
            }

            HideDescription(false);
        }

        /// <summary>
        /// Does nothing unless the tile is a `TileViewWrapper`. Positions are computed in pixels
        /// from the tile's screen position and converted back to units.
        /// </summary>
        public void ShowFloatingDescription(TileView tileView) {
            var tileViewWrapper = tileView as TileViewWrapper;

            if (tileViewWrapper != null) {
                var windowWidth = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.WINDOW_WIDTH);
                var x = (int)tileViewWrapper.ScreenPosition?.X;
                var tileWidth = DisplayMetrics.Instance.UnitToPixel(tileViewWrapper.UnitSizeWidth);

                var tvm = tileViewWrapper.tvm;
                var contentDetail = tvm?.Tile?.CurrentElement?.ContentDetail?.ToObject<ContentDetail>();
                // The description is updated before sizing so the plate copies the height
                // `rootLayout` ends with; that copy happens even when the update fails, and the
                // panel is then not shown.
                var result = UpdateDescription(contentDetail, "full");
                backgroundPlate.UnitSizeHeight = rootLayout.UnitSizeHeight;
                backgroundPlate.UpdateLayout();
                backgroundLayout.UpdateLayout();
                if (result == false) {
                    return;
                }

                backgroundLayout.UnitPositionX = backgroundLayout.UnitPositionY = 0;
                var backgroundWidth = DisplayMetrics.Instance.UnitToPixel(backgroundLayout.UnitSizeWidth);
                var sideMenuWidth = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.SIDEBAR_FOLDED_WIDTH);
                int offsetX = 0;
                int space = 2;
                // Left to right: the panel starts at the tile's left edge. If it would cross the
                // window's right edge, it is right-aligned to the tile when the tile is fully on
                // screen and the panel's left edge would stay clear of the folded side menu.
                // Otherwise its right edge is pulled to the window edge. In both cases it sits a
                // further 2 units in. E.g. x 1500, tile 300, panel 900 in a 1920 window: 1800
                // minus 900 is 900, which clears the menu, so it shifts left by 600 px in units
                // plus 2.
                if (SystemProperty.Instance.UIDirection == UIDirection.LTR) {
                    backgroundLayout.UnitPositionX = DisplayMetrics.Instance.PixelToUnit(x);
                    if (x + backgroundWidth >= windowWidth) {
                        if (x + tileWidth <= windowWidth && (x + tileWidth - backgroundWidth) > sideMenuWidth) {
                            offsetX = (-1) * DisplayMetrics.Instance.PixelToUnit(backgroundWidth - tileWidth) - space;
                        } else {
                            offsetX = (-1) * DisplayMetrics.Instance.PixelToUnit((backgroundWidth - (windowWidth - x))) - space;
                        }
                    } else {
                        // A tile starting under the side menu pushes the panel to 2 units past the
                        // folded menu width.
                        if (x < sideMenuWidth) {
                            offsetX = DisplayMetrics.Instance.PixelToUnit((-1) * x) + VPGUIConfig.SIDEBAR_FOLDED_WIDTH + space;
                        }
                    }
                } else {
                    // Right to left: the panel's right edge is aligned with the tile's right edge,
                    // mirroring the left-to-right rules.
                    backgroundLayout.UnitPositionX = DisplayMetrics.Instance.PixelToUnit(x + tileWidth - backgroundWidth);
                    var backgroundX = x + tileWidth - backgroundWidth;
                    // Panel off the left edge: left-align it with the tile if the tile is on
                    // screen and the panel then stays clear of the side menu on the right.
                    // Otherwise shift it just enough to start at 0, plus the 2-unit space.
                    if (backgroundX <= 0) {
                        if (x >= 0 && x + backgroundWidth < (windowWidth - sideMenuWidth)) {
                            offsetX = DisplayMetrics.Instance.PixelToUnit(backgroundWidth - tileWidth) + space;
                        } else {
                            offsetX = DisplayMetrics.Instance.PixelToUnit((-1) * backgroundX) + space;
                        }
                    } else {
                        var backgroundTotalWidth = backgroundX + backgroundWidth;
                        // A panel reaching under the side menu on the right is pulled left past
                        // the menu width plus the space.
                        if (backgroundTotalWidth > (windowWidth - sideMenuWidth)) {
                            offsetX = DisplayMetrics.Instance.PixelToUnit((windowWidth - backgroundTotalWidth)) - VPGUIConfig.SIDEBAR_FOLDED_WIDTH - space;
                        }
                    }
                }
                backgroundLayout.UnitPositionX += offsetX;

                var windowHeight = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.WINDOW_HEIGHT);
                var y = (int?)tileViewWrapper.ScreenPosition?.Y;
                var tileHeight = DisplayMetrics.Instance.UnitToPixel(tileViewWrapper.UnitSizeHeight);
                var backgroundHeight = DisplayMetrics.Instance.UnitToPixel(backgroundLayout.UnitSizeHeight);
                int offsetY = 2;
                int downOffset = 0;
                // The panel goes 2 units below the tile. If its bottom plus that gap would pass
                // the window height, it moves above the tile instead. The offset of minus (tile
                // plus panel height plus 2) leaves its bottom 2 units above the tile's top.
                backgroundLayout.UnitPositionY = DisplayMetrics.Instance.PixelToUnit(y.Value + tileHeight);
                var backgroundTop = y.Value + tileHeight + backgroundHeight;
                if (backgroundTop + DisplayMetrics.Instance.UnitToPixel(offsetY) > windowHeight) {
                    downOffset = (-1) * (DisplayMetrics.Instance.PixelToUnit(tileHeight + backgroundHeight) + offsetY);
                } else {
                    downOffset = offsetY;
                }
                backgroundLayout.UnitPositionY += downOffset;

                // The layer is created only on first show and reused until hide or destroy;
                // raising the frame keeps it above other children on the layer.
                if (FDlayer == null) {
                    FDlayer = new Layer();
                    Window.Instance.AddLayer(FDlayer);
                }
                FDlayer.Add(backgroundLayout);
                backgroundLayout.RaiseToTop();
                backgroundLayout.Show();
            }
        }
    }
}
