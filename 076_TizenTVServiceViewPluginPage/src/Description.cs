/*
 * Builds and fills a description panel that shows a title row and an info row of logos, content
 * facts and body text for one item, driven by a ContentDetail and a layout profile.
 * UpdateDescription is the entry point: it picks a DescriptionDetail profile, detaches the widget
 * tree if the profile type changed, rebuilds it through CreatePart, then runs the Update methods
 * that show, hide, fill and measure each widget. Only rootLayout, the animation and the flags are
 * per instance; every child layout and widget is static and shared by all instances, and each is
 * created once and reused. The Update steps run in a fixed order because later steps read flags
 * and widths set by earlier ones. DestroyPart and Destroy dispose the shared widgets.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Each instance owns its own root frame and fade animation, but attaches the shared static
    /// children to it whenever CreatePart runs.
    /// </summary>
    public class Description
    {
        /// <summary>
        /// Number of logo image slots; logo lists longer than this are cut to this many icons.
        /// </summary>
        private static readonly int maxLogoImageCount = 3;
        /// <summary>
        /// One divider per content item: price, season, rating, year, hdr text and hdr logo, in
        /// that order, indexed 0 to 5.
        /// </summary>
        private static readonly int maxDividerImage = 6;

        /// <summary>
        /// Per-instance frame that all shared title and info layouts are attached to; callers get
        /// it through GetRootLayout.
        /// </summary>
        protected Layout rootLayout = null;

        /// <summary>
        /// Static, so every Description instance reuses the same title row; the row is created on
        /// first use and only detached or disposed by UnparentPart and DestroyPart.
        /// </summary>
        protected static Layout titleLayout = null;
        protected static TextBox title = null;

        protected static Layout infoLayout = null;
        protected static Layout logoLayout = null;

        /// <summary>
        /// The logo strip is moved between this title-row holder and infoLogoLayout, depending on
        /// GetTitleLogoState.
        /// </summary>
        protected static Layout titleLogoLayout = null;
        protected static Layout infoLogoLayout = null;

        protected static Layout contentLayout = null;
        protected static Layout contentFirstLayer = null;
        protected static Layout contentSecondLayer = null;
        protected static Layout descriptionTextLayout = null;

        /// <summary>
        /// Holds divider 0, price and discount in the title row; it is added to the tree only when
        /// the profile sets UseTitlePrice.
        /// </summary>
        protected static Layout titlePriceLayout = null;

        private static TextBox descriptionText = null;

        /// <summary>
        /// Logo slots filled from logo_icon_list; Destroy replaces the array with a null-filled
        /// one.
        /// </summary>
        private static ImageBox[] logoImage = new ImageBox[maxLogoImageCount];

        private static TextBox extraLogoinfo = null;
        private static TextBox badgeInfo = null;

        /// <summary>
        /// Divider images, indexed as listed above; each sits after its item in contentFirstLayer,
        /// except divider 0, which goes into titlePriceLayout when the profile uses a title price.
        /// </summary>
        protected static ImageBox[] divider = new ImageBox[maxDividerImage];
        protected static TextBox price = null;
        protected static TextBox discountInfo = null;
        protected static TextBox seasonAndEpisode = null;
        protected static TextBox year = null;
        protected static TextBox hdr = null;
        protected static TextBox parentalGuidance = null;
        protected static ImageBox hdrLogoImage = null;

        protected static Layout imdbLayout = null;
        private static TextBox imdbScore = null;
        private static ImageBox imdbImage = null;

        /// <summary>
        /// Opacity fade on rootLayout, set up in the constructor and played by UpdateDescription
        /// only when withAni is true.
        /// </summary>
        private FluxAnimation textAppearAnimation = null;

        /// <summary>
        /// Total width in layout units, given to UpdateDescription and used by UpdateLayoutSize to
        /// size the content, body text and title.
        /// </summary>
        private int descriptionWidth = 0;

        /// <summary>
        /// Copy of show_title_logo from the latest ContentDetail; together with the profile's
        /// UseTitleLogo it decides whether logos sit in the title row.
        /// </summary>
        private bool showTitleLogo = false;
        /// <summary>
        /// Synced from CurrentState.PortraitMode at the start of UpdateDescription; it picks the
        /// old-UI profile, the height of the second content layer and where the score block goes.
        /// </summary>
        private bool currentPortraitMode = false;

        /// <summary>
        /// Visibility results of the latest update, written by UpdateTitleLayout and
        /// UpdateInfomation and read later by UpdateLayoutSize and UpdateContent.
        /// </summary>
        private bool titleVisible = false;
        protected bool titleLogoLayoutVisible = false;
        /// <summary>
        /// Width of the title price block plus 4 units of extra room, or 0 when there is no title
        /// price.
        /// </summary>
        protected int titlePriceLayoutWidth = 0;
        protected bool logoLayoutVisible = false;
        protected bool descriptionLayoutVisible = false;
        protected bool contentLayoutVisible = false;

        /// <summary>
        /// Set by UpdateContent when the content items plus the info logos exceed 80 units; in
        /// portrait it moves the score block to the second layer.
        /// </summary>
        private bool contentMaxCase = false;

        /// <summary>
        /// Type from the previous UpdateDescription call; UpdateTitleLayout compares it with the
        /// new type before it is overwritten at the end of that call.
        /// </summary>
        private string descriptionType = "full";

        /// <summary>
        /// Current layout profile; it supplies every size, gap and point size that CreatePart and
        /// the Update methods apply.
        /// </summary>
        private DescriptionDetail detail = null;
        /// <summary>
        /// Count of visible pieces of information, reset on each UpdateDescription and raised once
        /// per shown title, title price, logo list, content item or body text.
        /// </summary>
        protected int infoCount = 0;

        /// <summary>
        /// Slots 0 to 5 hold the divider images added by CreateContentInfo and are then overwritten
        /// by UpdateContent with the six content widgets; UnparentPart clears the list.
        /// </summary>
        protected List<ComponentBase> contentList = new List<ComponentBase>();

        public Description()
        {
            // rootLayout is an instance field, so a new object always builds its own frame here,
            // while the static children may already exist from another instance.
            if (rootLayout == null)
            {
                rootLayout = new Layout(LayoutTypes.Frame);
            }
            rootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            rootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            rootLayout.LayoutParam.ItemGap = 0;

            // The fade is registered here from the current opacity to 1 over 0 to 350 ms, with
            // Cancel as end action; it runs only when UpdateDescription calls Play.
            if (textAppearAnimation == null)
            {
                textAppearAnimation = new FluxAnimation(350);
                textAppearAnimation.EndAction = Tizen.NUI.Animation.EndActions.Cancel;
            }
            textAppearAnimation.AnimateTo(rootLayout, "Opacity", 1.0f, 0, 350, VPGUIConfig.ALPHAFUNCTION_FLUX_ELASTIC);
        }

        /// <summary>
        /// Returns the height in units for a description type. With newVersion the value ignores
        /// orientation; with the old version it does not: for example "full" gives 20 in portrait
        /// and 23 in landscape, "onlytitle" 11 or 13, "dynamiclinetitle" 10 or 13. Any other type,
        /// such as "off", gives 0.
        /// </summary>
        public int GetDescriptionSize(string descriptionType, bool newVersion = true)
        {
            if (newVersion == true)
            {
                switch (descriptionType)
                {
                    case "full":
                        return 20;
                    case "onlytitle":
                        return 8;
                    case "dynamiclinetitle":
                        return 13;
                    default:
                        return 0;
                }
            }
            else
            {
                switch (descriptionType)
                {
                    case "full":
                        return CurrentState.PortraitMode ? 20 : 23;
                    case "onlytitle":
                        return CurrentState.PortraitMode ? 11 : 13;
                    case "dynamiclinetitle":
                        return CurrentState.PortraitMode ? 10 : 13;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Chooses the profile class: the new UI uses the single-line profile only for "onlytitle"
        /// and the multi-line profile for every other type, including unknown ones; the old UI
        /// ignores the type when choosing and picks by currentPortraitMode, which UpdateDescription
        /// syncs just before this call.
        /// </summary>
        private DescriptionDetail GetDescriptionDetail(string descriptionType, bool newUI = true)
        {
            FSLogger.InfoC("Type:%s1, isNew:%s2, portrait:%s3", s1: descriptionType, s2: newUI ? "T" : "F", s3: currentPortraitMode ? "T" : "F");
            if (newUI)
            {
                if (descriptionType == "onlytitle")
                {
                    return new LandScapeSingleDescription24(descriptionType);
                }
                else
                {
                    return new LandScapeMultiDescription24(descriptionType);
                }
            }
            else
            {
                if (currentPortraitMode)
                {
                    return new PortraitDescription23(descriptionType);
                }
                else
                {
                    return new LandScapeDescription23(descriptionType);
                }
            }
        }

        /// <summary>
        /// Builds the tree under rootLayout: titleLayout holds titleLogoLayout, the title and an
        /// optional titlePriceLayout; infoLayout holds infoLogoLayout with the logo strip, then
        /// contentLayout, then descriptionTextLayout. Add order sets the left-to-right order inside
        /// each horizontal layout. Sizes come from detail on every call, since the profile may have
        /// changed; existing widgets are reused, not recreated.
        /// </summary>
        protected virtual void CreatePart()
        {
            FSLogger.InfoC("CreatePart");
            if (titleLayout == null)
            {
                titleLayout = new Layout(LayoutTypes.FlexH) { Name = "titleLayout" };
            }
            titleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            titleLayout.LayoutParam.Align = Aligns.LeftCenter;
            // detail must be set before this runs; UpdateDescription assigns it first.
            titleLayout.UnitSizeHeight = detail.TitleLayoutHeight;
            rootLayout.Add(titleLayout);
            if (titleLogoLayout == null)
            {
                titleLogoLayout = new Layout(LayoutTypes.FlexH) { Name = "titleLogoLayout" };
            }
            titleLogoLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            titleLogoLayout.UpdateLayout();
            // Right padding equals the profile's ItemGap, which UpdateLogo also adds to this
            // holder's width so the logos keep their space next to the title.
            titleLogoLayout.LayoutParam.Padding.Right = detail.ItemGap;
            // The title logo holder starts hidden; UpdateLogo shows it only when logos go in the
            // title row.
            titleLogoLayout.Hide();
            titleLayout.Add(titleLogoLayout);
            CreateTitleInfo();
            if (detail.UseTitlePrice == true)
            {
                if (titlePriceLayout == null)
                {
                    titlePriceLayout = new Layout(LayoutTypes.FlexH) { Name = "titlePriceLayout" };
                }
                titlePriceLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                titlePriceLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                titlePriceLayout.LayoutParam.Align = Aligns.LeftCenter;
                titlePriceLayout.LayoutParam.ItemGap = 0;
                titlePriceLayout.UpdateLayout();
                titlePriceLayout.Hide();
                titleLayout.Add(titlePriceLayout);
            }
            // The info row is built after the title row is complete, so it is placed after it
            // inside rootLayout.
            if (infoLayout == null)
            {
                infoLayout = new Layout(LayoutTypes.FlexH) { Name = "infoLayout" };
            }
            infoLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            infoLayout.LayoutParam.Align = Aligns.Center;
            infoLayout.UnitSizeHeight = detail.InfoLayoutHeight;
            infoLayout.LayoutParam.ItemGap = detail.ItemGap;
            rootLayout.Add(infoLayout);
            if (infoLogoLayout == null)
            {
                infoLogoLayout = new Layout(LayoutTypes.FlexH) { Name = "infoLogoLayout" };
            }
            // The width of 10 is only a start value; UpdateLogo later sets it to the measured
            // width of the logos.
            infoLogoLayout.UnitSize = new UnitSize(10, detail.InfoLogoLayoutHeight);
            infoLogoLayout.LayoutParam.Align = Aligns.LeftCenter;
            infoLogoLayout.UpdateLayout();
            infoLayout.Add(infoLogoLayout);
            CreateLogoInfo();
            CreateContentInfo();
            CreateDescriptionTextInfo();
        }

        /// <summary>
        /// Fills the logo strip with the three image slots, then the "+N" extra count, then the
        /// badge, in that order from the left.
        /// </summary>
        private void CreateLogoInfo()
        {
            if (logoLayout == null)
            {
                logoLayout = new Layout(LayoutTypes.FlexH) { Name = "logoLayout" };
            }
            logoLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            logoLayout.LayoutParam.Align = Aligns.LeftCenter;
            logoLayout.LayoutParam.ItemGap = 1;
            infoLogoLayout.Add(logoLayout);
            for (int i = 0; i < maxLogoImageCount; i++)
            {
                if (logoImage[i] == null)
                {
                    logoImage[i] = new ImageBox() { Name = "logoImage_" + i.ToString() };
                }
                // Square size from the profile; UpdateLogo may change it per slot when logos move
                // to the title row.
                logoImage[i].UnitSize = new UnitSize(detail.LogoImageSize, detail.LogoImageSize);
                // Corner rounding is applied only for a positive value; with 0 a reused slot keeps
                // any rounding set by an earlier profile.
                if (detail.LogoRounded > 0)
                {
                    logoImage[i].UnitCornerRadius = (Vector4)(float)detail.LogoRounded;
                }
                logoLayout.Add(logoImage[i]);
            }
            // CreateTextBox applies these settings only when the box is first created, so the
            // badge keeps its 8 by 4 size and point size on later calls even if the profile
            // changes.
            CreateTextBox(ref badgeInfo, "QuavilorOneUI_600", "CC_Basic1100", new UnitSize(8, 4), Constant.T20, (int)TextLabel.OverflowType.Truncation);
            CreateTextBox(ref extraLogoinfo, "QuavilorOneUI_500", "CC_Basic170", new UnitSize(3, detail.ExtraLogoInfoHeight), detail.ExtraLogoInfoPointSize, (int)TextLabel.OverflowType.Truncation);
            logoLayout.Add(extraLogoinfo);
            logoLayout.Add(badgeInfo);
            logoLayout.UpdateLayout();
            infoLogoLayout.UpdateLayout();
        }

        /// <summary>
        /// Stops the fade and forces the root fully transparent, so an interrupted fade does not
        /// leave the panel half visible.
        /// </summary>
        public void StopAppearAnimation()
        {
            textAppearAnimation?.Stop();
            if (rootLayout != null)
            {
                if (rootLayout.Opacity > 0)
                {
                    rootLayout.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// The body text fills its 8-unit-high layout; UpdateLayoutSize later gives the layout its
        /// width.
        /// </summary>
        private void CreateDescriptionTextInfo()
        {
            if (descriptionTextLayout == null)
            {
                descriptionTextLayout = new Layout(LayoutTypes.FlexH) { Name = "descriptionTextLayout" };
            }
            descriptionTextLayout.UnitSizeHeight = 8;
            descriptionTextLayout.LayoutParam.Align = Aligns.LeftCenter;
            descriptionTextLayout.LayoutParam.ItemGap = 0;
            descriptionTextLayout.UpdateLayout();
            if (descriptionText == null)
            {
                descriptionText = new TextBox("C_TextBoxMultiLine_01") { Name = "descriptionText" };
            }
            descriptionText.PointSize = Constant.T20;
            descriptionText.TextWeight = "QuavilorOneUI_700";
            descriptionText.ThemeTextColorChip = "CC_Basic190";
            descriptionText.HorizontalAlign = HorizontalAlignment.Begin;
            descriptionText.VerticalAlign = VerticalAlignment.Center;
            descriptionText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            descriptionText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            descriptionTextLayout.Add(descriptionText);
            descriptionText.UpdateLayout();
            descriptionTextLayout.UpdateLayout();
            // Added last, so the body text sits to the right of the logo strip and the content
            // block in the info row.
            infoLayout.Add(descriptionTextLayout);
        }

        /// <summary>
        /// Title settings come from the profile each time; the placeholder text is used only at
        /// creation and is replaced by UpdateTitle.
        /// </summary>
        protected virtual void CreateTitleInfo()
        {
            if (title == null)
            {
                title = new TextBox("C_TextBoxSingleLine_01") { Name = "descriptionTitle", Text = "Description Title" };
            }
            title.PointSize = detail.TitlePointSize;
            title.TextWeight = "QuavilorOneUI_600";
            title.ThemeTextColorChip = "CC_Basic1100";
            title.HorizontalAlign = HorizontalAlignment.Begin;
            title.VerticalAlign = VerticalAlignment.Center;
            title.UnitSizeHeight = detail.TitleHeight;
            // Wrap height policy with a fixed unit height from the profile; UpdateTitleLayout can
            // change the point size and height again when switching to or from "dynamiclinetitle".
            title.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            titleLayout.Add(title);
            titleLayout.UpdateLayout();
        }

        /// <summary>
        /// Creates a single-line box with every given setting only when the reference is null; for
        /// an existing box the arguments are ignored and only its layout is refreshed. The ref
        /// parameter lets the caller's static field receive the new box.
        /// </summary>
        private void CreateTextBox(ref TextBox textbox, string textWeight, string colorChip, UnitSize unitsize, int pointSize, int overflow)
        {
            if (textbox == null)
            {
                textbox = new TextBox("C_TextBoxSingleLine_01") { Text = "textbox_description", PointSize = pointSize, TextWeight = textWeight, ThemeTextColorChip = colorChip, HorizontalAlign = HorizontalAlignment.Center, VerticalAlign = VerticalAlignment.Center, UnitSize = unitsize, OverflowOption = overflow };
            }
            textbox.UpdateLayout();
        }

        /// <summary>
        /// Places a content text followed by its own divider, so each visible item ends with a
        /// separator that UpdateContent can hide.
        /// </summary>
        private void CreateContentInfoText(ref TextBox textbox, string textWeight, string colorChip, UnitSize unitsize, int pointSize, int overflow, int dividerCount)
        {
            CreateTextBox(ref textbox, textWeight, colorChip, unitsize, pointSize, overflow);
            contentFirstLayer.Add(textbox);
            contentFirstLayer.Add(divider[dividerCount]);
        }

        /// <summary>
        /// Builds the content block: a frame holding a first and a second horizontal layer, six
        /// dividers, then the content items in the order price, season, rating, year, hdr text and
        /// hdr logo. The score block is built but not attached here; SetIMDBPosition attaches it
        /// during UpdateContent.
        /// </summary>
        protected virtual void CreateContentInfo()
        {
            if (contentLayout == null)
            {
                contentLayout = new Layout(LayoutTypes.Frame) { Name = "contentLayout" };
            }
            contentLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            contentLayout.LayoutParam.Align = Aligns.Center;
            contentLayout.LayoutParam.ItemGap = 0;
            contentLayout.UpdateLayout();
            infoLayout.Add(contentLayout);
            if (contentFirstLayer == null)
            {
                contentFirstLayer = new Layout(LayoutTypes.FlexH) { Name = "contentFirstLayer" };
            }
            contentFirstLayer.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            contentFirstLayer.UnitSizeHeight = detail.ContentFirstLayerHeight;
            contentFirstLayer.LayoutParam.Align = Aligns.LeftCenter;
            contentFirstLayer.LayoutParam.Padding.Right = 5;
            contentFirstLayer.LayoutParam.ItemGap = 0;
            contentFirstLayer.UpdateLayout();
            contentLayout.Add(contentFirstLayer);
            if (contentSecondLayer == null)
            {
                contentSecondLayer = new Layout(LayoutTypes.FlexH) { Name = "contentSecondLayer" };
            }
            contentSecondLayer.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            // The second layer is 4 units high in portrait and 5 in landscape; it only receives
            // the score block in portrait when the content overflows.
            contentSecondLayer.UnitSizeHeight = currentPortraitMode ? 4 : 5;
            contentSecondLayer.LayoutParam.Align = Aligns.LeftCenter;
            contentSecondLayer.LayoutParam.Padding.Right = 5;
            contentSecondLayer.LayoutParam.ItemGap = 0;
            contentSecondLayer.UpdateLayout();
            contentLayout.Add(contentSecondLayer);
            // Each of the six dividers is also appended to contentList, which UpdateContent needs
            // so that its writes to slots 0 to 5 are in range; UnparentPart clears the list so the
            // next build starts again at slot 0.
            for (int i = 0; i < maxDividerImage; i++)
            {
                if (divider[i] == null)
                {
                    divider[i] = new ImageBox() { Name = "divider_" + i.ToString() };
                }
                divider[i].UnitSize = new UnitSize(detail.DividerImageSize, detail.DividerImageSize);
                divider[i].ResourceUrl = VPGUIConfig.DIVIDER;
                divider[i].UpdateLayout();
                contentList.Add(divider[i]);
            }
            int pointSize = detail.ContentPointSize;
            int height = detail.ContentHeight;
            // Price uses divider 0 and the other items use dividers 1 to 5, matching the indexes
            // UpdateContent shows, hides and records as lastIndex.
            CreatePriceInfo(height, pointSize, 0);
            CreateContentInfoText(ref seasonAndEpisode, "QuavilorOneUI_700", "CC_Basic1100", new UnitSize(8, height), pointSize, (int)TextLabel.OverflowType.Truncation, 1);
            CreateContentInfoText(ref parentalGuidance, "QuavilorOneUI_500", "CC_Basic170", new UnitSize(4, height), pointSize, (int)TextLabel.OverflowType.Truncation, 2);
            CreateContentInfoText(ref year, "QuavilorOneUI_500", "CC_Basic170", new UnitSize(5, height), pointSize, (int)TextLabel.OverflowType.Truncation, 3);
            CreateContentInfoText(ref hdr, "QuavilorOneUI_500", "CC_Basic170", new UnitSize(4, height), pointSize, (int)TextLabel.OverflowType.Truncation, 4);
            CreateHdrLogoImage(5);
            CreateIMDB();
            contentLayout.UpdateLayout();
        }

        /// <summary>
        /// Creates the price and discount texts, left-aligned, with a 1-unit left padding on the
        /// discount. With a title price the order is divider 0, price, discount in the title row,
        /// so the divider separates them from the title; otherwise price and discount go into the
        /// first content layer followed by the given divider.
        /// </summary>
        private void CreatePriceInfo(int textHeight, int pointSize, int dividerCount)
        {
            CreateTextBox(ref price, "QuavilorOneUI_700", "CC_Point190", new UnitSize(detail.PriceTextWidth, textHeight), pointSize, (int)TextLabel.OverflowType.Truncation);
            price.HorizontalAlign = HorizontalAlignment.Begin;
            CreateTextBox(ref discountInfo, "QuavilorOneUI_600", "CC_Point590", new UnitSize(detail.DiscountInfoWidth, textHeight), Constant.T20, (int)TextLabel.OverflowType.Truncation);
            discountInfo.HorizontalAlign = HorizontalAlignment.Begin;
            discountInfo.UnitPadding = new Extents(1, 0, 0, 0);
            if (detail.UseTitlePrice == true)
            {
                titlePriceLayout.Add(divider[0]);
                titlePriceLayout.Add(price);
                titlePriceLayout.Add(discountInfo);
            }
            else
            {
                contentFirstLayer.Add(price);
                contentFirstLayer.Add(discountInfo);
                contentFirstLayer.Add(divider[dividerCount]);
            }
        }

        /// <summary>
        /// The hdr logo is placed after the hdr text and before the score block, followed by
        /// divider 5.
        /// </summary>
        private void CreateHdrLogoImage(int dividerCount)
        {
            if (hdrLogoImage == null)
            {
                hdrLogoImage = new ImageBox() { Name = "hdrLogoImage" };
            }
            hdrLogoImage.UnitSize = new UnitSize(detail.HdrLogoWidth, detail.HdrLogoHeight);
            hdrLogoImage.UpdateLayout();
            contentFirstLayer.Add(hdrLogoImage);
            contentFirstLayer.Add(divider[dividerCount]);
        }

        /// <summary>
        /// Builds the score block: the logo image at 9 by 4 units, then the score text, both as
        /// high as the content items. The block is not added to any parent here.
        /// </summary>
        private void CreateIMDB()
        {
            if (imdbLayout == null)
            {
                imdbLayout = new Layout(LayoutTypes.FlexH) { Name = "imdbLayout" };
            }
            imdbLayout.UnitSize = new UnitSize(detail.IMDbLayoutWidth, detail.ContentHeight);
            imdbLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            imdbLayout.LayoutParam.Align = Aligns.LeftCenter;
            imdbLayout.LayoutParam.ItemGap = 0;
            if (imdbImage == null)
            {
                imdbImage = new ImageBox() { Name = "imdbImage" };
            }
            imdbImage.UnitSize = new UnitSize(9, 4);
            imdbImage.UpdateLayout();
            imdbLayout.Add(imdbImage);
            CreateTextBox(ref imdbScore, "QuavilorOneUI_700", "CC_Basic1100", new UnitSize(detail.IMDbScroeWidth, detail.ContentHeight), detail.ContentPointSize, (int)TextLabel.OverflowType.Truncation);
            imdbLayout.Add(imdbScore);
            imdbLayout.UpdateLayout();
        }

        public Layout GetRootLayout()
        {
            return rootLayout;
        }

        /// <summary>
        /// True when either the content asks for a title logo or the profile always uses one.
        /// </summary>
        private bool GetTitleLogoState()
        {
            return (showTitleLogo || detail.UseTitleLogo);
        }

        /// <summary>
        /// Runs before the Update methods: it records show_title_logo, moves the logo strip to the
        /// title row or the info row and hides the holder not used. Then for each slot it clears
        /// the background when the slot is beyond the icon list or its image differs from that list
        /// entry, and hides every slot; UpdateLogo shows the ones in use. For example, with two
        /// icons where only the first is unchanged, slot 0 keeps its image and slots 1 and 2 are
        /// cleared.
        /// </summary>
        private void ClearLogoImage(ContentDetail contentDetail)
        {
            showTitleLogo = contentDetail?.show_title_logo ?? false;
            // Detaching first lets the strip be added to whichever holder the new state selects.
            logoLayout.Unparent();
            if (GetTitleLogoState() == true)
            {
                infoLogoLayout.Hide();
                titleLogoLayout.Add(logoLayout);
            }
            else
            {
                titleLogoLayout.Hide();
                infoLogoLayout.Add(logoLayout);
            }
            // With no content or no icon list the strip is only moved; slot images are left as
            // they were.
            if (contentDetail == null || contentDetail.logo_icon_list == null)
            {
                return;
            }
            for (int i = 0; i < maxLogoImageCount; i++)
            {
                int iconCount = contentDetail.logo_icon_list.Count > maxLogoImageCount ? maxLogoImageCount : contentDetail.logo_icon_list.Count;
                if (iconCount > i)
                {
                    if (logoImage[i].BackgroundImage != contentDetail.logo_icon_list[i])
                    {
                        logoImage[i].ClearBackground();
                    }
                }
                else
                {
                    logoImage[i].ClearBackground();
                }
                logoImage[i].Hide();
            }
        }

        /// <summary>
        /// Hides the panel at zero opacity, takes focus from the title and stops the fade, but
        /// keeps every widget for the next update.
        /// </summary>
        public void HideDescription(bool destroy = false)
        {
            if (rootLayout != null)
            {
                rootLayout.Opacity = 0;
                rootLayout.Hide();
            }
            title?.KillFocus();
            textAppearAnimation?.Stop();
        }

        /// <summary>
        /// Main update. It syncs orientation, picks a profile, detaches all parts when the profile
        /// type changed, rebuilds them with CreatePart, then fills the info row before the title
        /// row, since UpdateContent reads logoLayoutVisible set at the start of UpdateInfomation.
        /// It returns true when anything was shown. Null content hides the panel and returns false
        /// without building parts. Types other than "full" hide the info row, and "off" hides the
        /// whole panel, while the return value still reflects the content found.
        /// </summary>
        public bool UpdateDescription(ContentDetail contentDetail, string descriptionType, int descriptionWidth, bool withAni, bool newUI)
        {
            infoCount = 0;
            if (currentPortraitMode != CurrentState.PortraitMode)
            {
                currentPortraitMode = CurrentState.PortraitMode;
            }
            var newDetail = GetDescriptionDetail(descriptionType, newUI);
            // A detached tree is rebuilt by CreatePart in the new profile's order; a profile of
            // the same type keeps the existing tree.
            if (newDetail.DetailType != detail?.DetailType)
            {
                UnparentPart();
            }
            detail = null;
            detail = newDetail;
            this.descriptionWidth = descriptionWidth;
            FSLogger.DebugC("Type = %s1, Width = %d1", d1: descriptionWidth, s1: descriptionType);
            if (contentDetail == null)
            {
                // The type is stored even on this early return, so the next call compares against
                // it.
                this.descriptionType = descriptionType;
                rootLayout.Hide();
                return false;
            }
            CreatePart();
            bool res = false;
            // Starting from zero opacity with the fade stopped makes the panel either fade in from
            // blank or jump straight to full opacity below.
            rootLayout.Opacity = 0f;
            textAppearAnimation.Stop();
            try
            {
                ClearLogoImage(contentDetail);
                bool newInfo = UpdateInfomation(contentDetail);
                bool newTitle = UpdateTitleLayout(contentDetail, descriptionType);
                if (newInfo || newTitle)
                {
                    res = true;
                    rootLayout.Show();
                    infoLayout.UpdateLayout();
                    titleLayout.UpdateLayout();
                    rootLayout.UpdateLayout();
                    // Sizes are set only after all rows have updated their layouts, because
                    // UpdateLayoutSize reads the measured widths of the logo strip and the title
                    // logo holder.
                    UpdateLayoutSize(contentDetail, descriptionType);
                    if (withAni)
                    {
                        textAppearAnimation.Play();
                    }
                    else
                    {
                        rootLayout.Opacity = 1.0f;
                    }
                    // Focus goes to the title only when the panel is shown.
                    title.SetFocus();
                }
                else
                {
                    rootLayout.Hide();
                }
                // This check runs after the visibility updates, so it overrides them: with
                // "onlytitle" or "dynamiclinetitle" only the title row can stay visible.
                if (descriptionType != "full")
                {
                    infoLayout.Hide();
                    if (descriptionType == "off")
                    {
                        rootLayout.Hide();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while filling the widgets is logged and hides the panel instead of
                // leaving it half filled.
                FSLogger.Exception(new Exception("Exception" + e?.ToString()));
                rootLayout.Hide();
            }
            rootLayout.UpdateLayout();
            // Assigned only now, so UpdateTitleLayout above could still see the previous type.
            this.descriptionType = descriptionType;
            return res;
        }

        /// <summary>
        /// Shows the title when content_title has non-blank text and counts it; the text is
        /// reassigned only when it differs, to skip a needless relayout.
        /// </summary>
        private bool UpdateTitle(ContentDetail contentDetail)
        {
            bool res = false;
            string contentTitle = contentDetail.content_title;
            if (string.IsNullOrWhiteSpace(contentTitle) == false)
            {
                infoCount++;
                title.Show();
                res = true;
                if (title.Text != contentTitle)
                {
                    title.Text = contentTitle;
                    title.UpdateLayout();
                }
            }
            else
            {
                title.Hide();
            }
            return res;
        }

        /// <summary>
        /// Fills the title row. Logos are measured here only in title-logo state, and a title price
        /// only when the profile uses one. The title width is reset to 5 before its text is set,
        /// and overflow is truncation when a price follows and extend otherwise. The row stays
        /// visible when any of logo, title or price is present.
        /// </summary>
        protected virtual bool UpdateTitleLayout(ContentDetail contentDetail, string descriptionType)
        {
            bool ret = false;
            titleLogoLayoutVisible = (GetTitleLogoState() == true) && UpdateLogo(contentDetail);
            titlePriceLayoutWidth = detail.UseTitlePrice == true ? UpdatePriceInfo(contentDetail) : 0;
            title.UnitSizeWidth = 5;
            titleVisible = UpdateTitle(contentDetail);
            if (titlePriceLayoutWidth > 0)
            {
                infoCount++;
                title.OverflowOption = (int)TextLabel.OverflowType.Truncation;
                divider[0].Show();
                titlePriceLayout.Show();
                // Adds 4 units of extra room to the measured price width; for example price 10 and
                // discount 6 give 16, so the price layout gets 20.
                titlePriceLayoutWidth += 4;
                titlePriceLayout.UnitSizeWidth = titlePriceLayoutWidth;
                titlePriceLayout.UpdateLayout();
            }
            else
            {
                title.OverflowOption = (int)TextLabel.OverflowType.Extend;
                titlePriceLayout?.Hide();
            }
            if (titleLogoLayoutVisible == true || titleVisible == true || titlePriceLayoutWidth > 0)
            {
                ret = true;
                titleLayout.Show();
            }
            else
            {
                titleLayout.Hide();
            }
            // Point size and height are reapplied only when switching to or from
            // "dynamiclinetitle"; for example "full" to "onlytitle" does not enter this branch.
            if (this.descriptionType != descriptionType)
            {
                if (descriptionType == "dynamiclinetitle" || this.descriptionType == "dynamiclinetitle")
                {
                    FSLogger.InfoC("[TitleUpdated] Type:%s1->%s2, newSize:%d1, newHeight:%d2", d1: detail.TitlePointSize, d2: detail.TitleHeight, s1: this.descriptionType, s2: descriptionType);
                    title.PointSize = detail.TitlePointSize;
                    title.UnitSizeHeight = detail.TitleHeight;
                }
            }
            titleLayout.UpdateLayout();
            return ret;
        }

        /// <summary>
        /// Sets widths from descriptionWidth after the rows are filled. The content block and the
        /// body text each get the full width minus the logo strip plus 8 units, or minus 5 units
        /// without logos: for width 100 and a 20-unit strip that is 72, and without logos 95. A
        /// title with a price is capped at 65 units with extend overflow; without a price it takes
        /// the remaining width beside the title logos the same way.
        /// </summary>
        protected virtual void UpdateLayoutSize(ContentDetail contentDetail, string descriptionType)
        {
            if (contentLayoutVisible)
            {
                contentLayout.UnitSizeWidth = descriptionWidth - (logoLayoutVisible == true ? logoLayout.UnitSizeWidth + 8 : 5);
                contentLayout.UpdateLayout();
            }
            if (descriptionLayoutVisible == true)
            {
                descriptionTextLayout.UnitSizeWidth = descriptionWidth - (logoLayoutVisible == true ? logoLayout.UnitSizeWidth + 8 : 5);
            }
            if (titleVisible == true)
            {
                if (titlePriceLayoutWidth > 0)
                {
                    // The cap applies only when the title already exceeds 65 units; a narrower
                    // title keeps its width.
                    if (title.UnitSizeWidth > 65)
                    {
                        title.OverflowOption = (int)TextLabel.OverflowType.Extend;
                        title.UnitSizeWidth = 65;
                    }
                }
                else
                {
                    title.UnitSizeWidth = descriptionWidth - (titleLogoLayoutVisible == true ? titleLogoLayout.UnitSizeWidth + 8 : 5);
                }
            }
        }

        /// <summary>
        /// Detaches the score block and attaches it to the second layer only in portrait when the
        /// content overflows, otherwise to the end of the first layer. It runs on every update with
        /// a score, so the block always moves to the right place.
        /// </summary>
        private void SetIMDBPosition()
        {
            imdbLayout.Unparent();
            if (contentMaxCase == true && currentPortraitMode == true)
            {
                contentSecondLayer.Add(imdbLayout);
            }
            else
            {
                contentFirstLayer.Add(imdbLayout);
            }
        }

        /// <summary>
        /// Fills the info row. logoLayoutVisible must be set before UpdateContent, which uses it to
        /// decide whether the content overflows. The row is shown when any of logos, content or
        /// body text is visible.
        /// </summary>
        private bool UpdateInfomation(ContentDetail contentDetail)
        {
            bool res = false;
            // Logos appear here only when they are not placed in the title row.
            logoLayoutVisible = (GetTitleLogoState() == false) && UpdateLogo(contentDetail);
            contentLayoutVisible = UpdateContent(contentDetail);
            descriptionLayoutVisible = UpdateDescriptionText(contentDetail);
            if (logoLayoutVisible == true || contentLayoutVisible == true || descriptionLayoutVisible == true)
            {
                res = true;
                infoLayout.Show();
            }
            else
            {
                infoLayout.Hide();
            }
            infoLayout.UpdateLayout();
            return res;
        }

        /// <summary>
        /// Shows the body text when content_description is non-blank, with line feeds, carriage
        /// returns and tabs removed so it flows as one block. The comparison is against the raw
        /// text, so a description containing those characters is reassigned on every update.
        /// </summary>
        private bool UpdateDescriptionText(ContentDetail contentDetail)
        {
            bool res = false;
            if (string.IsNullOrWhiteSpace(contentDetail.content_description) == false)
            {
                infoCount++;
                res = true;
                descriptionTextLayout.Show();
                if (descriptionText.Text != contentDetail.content_description)
                {
                    string newDescription = contentDetail.content_description;
                    descriptionText.Text = newDescription.Replace("\n", "")
                                                         .Replace("\r", "")
                                                         .Replace("\t", "");
                    descriptionText.UpdateLayout();
                }
            }
            else
            {
                descriptionTextLayout.Hide();
            }
            descriptionTextLayout.UpdateLayout();
            return res;
        }

        /// <summary>
        /// Shows up to three logo images, the "+N" extra count and the badge, and adds up the strip
        /// width. The badge alone also makes the result true, but only a logo list raises
        /// infoCount. The width is then given to the strip and to its visible holder.
        /// </summary>
        private bool UpdateLogo(ContentDetail contentDetail)
        {
            bool res = false;
            int allLogoImageWidth = 0;
            if ((contentDetail.logo_icon_list?.Count ?? 0) > 0)
            {
                infoCount++;
                res = true;
                // Caps the icon count at three; for example a list of five shows three icons, and
                // any extra count comes only from extra_logo_count.
                int iconCount = contentDetail.logo_icon_list.Count > maxLogoImageCount ? maxLogoImageCount : contentDetail.logo_icon_list.Count;
                for (int i = 0; i < maxLogoImageCount; i++)
                {
                    if (iconCount > i)
                    {
                        logoImage[i].Show();
                        // Uses the local file path when the resource manager returns one,
                        // otherwise the list entry as given.
                        ResourceManager.GetInstance().GetLocalPath(null, contentDetail.logo_icon_list[i], out string resourceFilePath);
                        resourceFilePath = string.IsNullOrWhiteSpace(resourceFilePath) ? contentDetail.logo_icon_list[i] : resourceFilePath;
                        if (logoImage[i].BackgroundImage != resourceFilePath)
                        {
                            logoImage[i].BackgroundImage = resourceFilePath;
                        }
                        // Title-logo sizing: in content-requested mode the first icon is 8 by 4
                        // units and the others 4 by 4; with a profile-forced title logo every icon
                        // is 6 by 6; otherwise icons keep the profile's square size.
                        if (showTitleLogo)
                        {
                            if (i == 0)
                            {
                                logoImage[i].UnitSize = new UnitSize(8, 4);
                            }
                            else
                            {
                                logoImage[i].UnitSize = new UnitSize(4, 4);
                            }
                        }
                        else if (detail.UseTitleLogo == true)
                        {
                            logoImage[i].UnitSize = new UnitSize(6, 6);
                        }
                        else
                        {
                            logoImage[i].UnitSize = new UnitSize(detail.LogoImageSize, detail.LogoImageSize);
                        }
                        // Adds each icon's width plus a 1-unit gap before every icon after the
                        // first, matching the strip's ItemGap of 1. For three icons at 8, 4 and 4
                        // the sum is 8 + 5 + 5 = 18.
                        allLogoImageWidth += logoImage[i].UnitSizeWidth + (i > 0 ? 1 : 0);
                    }
                    else
                    {
                        logoImage[i].Hide();
                    }
                }
                if (contentDetail.extra_logo_count > 0)
                {
                    extraLogoinfo.Show();
                    extraLogoinfo.Text = "+" + contentDetail.extra_logo_count.ToString();
                    // Adds a 1-unit gap plus the count box width; with the 3-unit width given at
                    // creation, 18 becomes 22.
                    allLogoImageWidth += 1 + extraLogoinfo.UnitSizeWidth;
                }
                else
                {
                    extraLogoinfo.Hide();
                }
            }
            else
            {
                for (int i = 0; i < maxLogoImageCount; i++)
                {
                    logoImage[i].Hide();
                }
                extraLogoinfo.Hide();
            }
            if (string.IsNullOrWhiteSpace(contentDetail.badge_info) == false)
            {
                res = true;
                badgeInfo.Show();
                badgeInfo.Text = contentDetail.badge_info;
                badgeInfo.ThemeBackgroundColorChip = contentDetail.badge_color_chip;
                // Adds the badge width with no gap; with its 8-unit creation width, 22 becomes 30.
                allLogoImageWidth += badgeInfo.UnitSizeWidth;
            }
            else
            {
                badgeInfo.Hide();
            }
            logoLayout.UnitSizeWidth = allLogoImageWidth;
            if (res == true)
            {
                logoLayout.Show();
                if (GetTitleLogoState() == true)
                {
                    infoLogoLayout.Hide();
                    titleLogoLayout.Show();
                    // The title holder gets the strip width plus ItemGap, matching the right
                    // padding set in CreatePart.
                    titleLogoLayout.UnitSizeWidth = allLogoImageWidth + detail.ItemGap;
                }
                else
                {
                    infoLogoLayout.Show();
                    infoLogoLayout.UnitSizeWidth = allLogoImageWidth;
                    titleLogoLayout.Hide();
                }
            }
            else
            {
                logoLayout.Hide();
                titleLogoLayout.Hide();
                infoLogoLayout.Hide();
            }
            logoLayout.UpdateLayout();
            infoLogoLayout.UpdateLayout();
            titleLogoLayout.UpdateLayout();
            return res;
        }

        /// <summary>
        /// Sets the price text and returns the price width plus the discount width, or only the
        /// discount width when the price is blank. It shows or hides the discount, but the callers
        /// show or hide the price itself.
        /// </summary>
        private int UpdatePriceInfo(ContentDetail contentDetail)
        {
            int width = 0;
            if (string.IsNullOrWhiteSpace(contentDetail.price) == false)
            {
                price.Text = contentDetail.price;
                price.UpdateLayout();
                width = price.UnitSizeWidth;
            }
            if (string.IsNullOrWhiteSpace(contentDetail.discount_info) == false)
            {
                discountInfo.Show();
                discountInfo.Text = contentDetail.discount_info;
                discountInfo.UpdateLayout();
                width += discountInfo.UnitSizeWidth;
            }
            else
            {
                discountInfo.Hide();
            }
            return width;
        }

        /// <summary>
        /// Fills the content items in order. Each present item is shown with its trailing divider,
        /// raises infoCount, becomes lastIndex and adds its width and its divider's width to the
        /// total. The total plus any info logo width decides whether the score block overflows.
        /// Every slot of contentList is overwritten with its widget whether shown or not, so the
        /// list must already hold six entries.
        /// </summary>
        private bool UpdateContent(ContentDetail contentDetail)
        {
            bool res = false;
            contentMaxCase = false;
            int lastIndex = -1;
            int ContentLayoutWidthLength = 0;
            if (string.IsNullOrWhiteSpace(contentDetail.price) == false)
            {
                infoCount++;
                res = true;
                price.Show();
                // dcWidth holds the price plus discount width from UpdatePriceInfo.
                int dcWidth = UpdatePriceInfo(contentDetail);
                divider[0].Show();
                lastIndex = 0;
                ContentLayoutWidthLength += divider[0].UnitSizeWidth;
                ContentLayoutWidthLength += dcWidth;
            }
            else
            {
                price.Hide();
                discountInfo.Hide();
                divider[0].Hide();
            }
            contentList[0] = price;
            if (string.IsNullOrWhiteSpace(contentDetail.season_info) == false)
            {
                infoCount++;
                res = true;
                seasonAndEpisode.Show();
                seasonAndEpisode.Text = contentDetail.season_info;
                divider[1].Show();
                lastIndex = 1;
                ContentLayoutWidthLength += divider[1].UnitSizeWidth;
                ContentLayoutWidthLength += seasonAndEpisode.UnitSizeWidth;
            }
            else
            {
                seasonAndEpisode.Hide();
                divider[1].Hide();
            }
            contentList[1] = seasonAndEpisode;
            if (string.IsNullOrWhiteSpace(contentDetail.parental_rating) == false)
            {
                infoCount++;
                res = true;
                parentalGuidance.Show();
                parentalGuidance.Text = contentDetail.parental_rating;
                divider[2].Show();
                lastIndex = 2;
                ContentLayoutWidthLength += divider[2].UnitSizeWidth;
                ContentLayoutWidthLength += parentalGuidance.UnitSizeWidth;
            }
            else
            {
                parentalGuidance.Hide();
                divider[2].Hide();
            }
            contentList[2] = parentalGuidance;
            if (string.IsNullOrWhiteSpace(contentDetail.year) == false)
            {
                infoCount++;
                res = true;
                year.Show();
                year.Text = contentDetail.year;
                year.OverflowOption = (int)TextLabel.OverflowType.Truncation;
                divider[3].Show();
                lastIndex = 3;
                ContentLayoutWidthLength += divider[3].UnitSizeWidth;
                ContentLayoutWidthLength += year.UnitSizeWidth;
            }
            else
            {
                year.Hide();
                divider[3].Hide();
            }
            contentList[3] = year;
            if (string.IsNullOrWhiteSpace(contentDetail.hdr) == false)
            {
                infoCount++;
                res = true;
                hdr.Show();
                hdr.Text = contentDetail.hdr;
                divider[4].Show();
                lastIndex = 4;
                ContentLayoutWidthLength += divider[4].UnitSizeWidth;
                ContentLayoutWidthLength += hdr.UnitSizeWidth;
            }
            else
            {
                hdr.Hide();
                divider[4].Hide();
            }
            contentList[4] = hdr;
            // The hdr logo path is resolved like the logos, falling back to the raw value when no
            // local path is found.
            if (string.IsNullOrWhiteSpace(contentDetail.hdr_logo) == false)
            {
                infoCount++;
                res = true;
                hdrLogoImage.Show();
                ResourceManager.GetInstance().GetLocalPath(null, contentDetail.hdr_logo, out string resourceFilePath);
                resourceFilePath = string.IsNullOrWhiteSpace(resourceFilePath) ? contentDetail.hdr_logo : resourceFilePath;
                if (hdrLogoImage.ResourceUrl != resourceFilePath)
                {
                    hdrLogoImage.ResourceUrl = resourceFilePath;
                }
                divider[5].Show();
                lastIndex = 5;
                ContentLayoutWidthLength += divider[5].UnitSizeWidth;
                ContentLayoutWidthLength += hdrLogoImage.UnitSizeWidth;
            }
            else
            {
                hdrLogoImage.Hide();
                divider[5].Hide();
            }
            contentList[5] = hdrLogoImage;
            // The score block shows only when both score and logo are non-blank; one without the
            // other hides it.
            if (string.IsNullOrWhiteSpace(contentDetail.imdb_score) == false &&
                string.IsNullOrWhiteSpace(contentDetail.imdb_logo) == false)
            {
                infoCount++;
                res = true;
                // For example content widths summing to 70 with a 15-unit info logo strip give 85,
                // which is over 80, so in portrait the score moves to the second layer.
                if (ContentLayoutWidthLength + (logoLayoutVisible ? logoLayout.UnitSizeWidth : 0) > 80)
                {
                    contentMaxCase = true;
                }
                SetIMDBPosition();
                imdbLayout.Show();
                ResourceManager.GetInstance().GetLocalPath(null, contentDetail.imdb_logo, out string resourceFilePath);
                resourceFilePath = string.IsNullOrWhiteSpace(resourceFilePath) ? contentDetail.imdb_logo : resourceFilePath;
                if (imdbImage.ResourceUrl != resourceFilePath)
                {
                    imdbImage.ResourceUrl = resourceFilePath;
                }
                imdbScore.Text = contentDetail.imdb_score;
                imdbLayout.UpdateLayout();
            }
            else
            {
                // Without a score block, the divider after the last shown item is hidden so the
                // row ends without a separator: price and year give "price | year" with divider 3
                // hidden. With a score block that divider stays as the separator before it. When
                // no item is shown lastIndex stays -1 and nothing is hidden.
                if (lastIndex != -1)
                {
                    divider[lastIndex].Hide();
                }
                imdbLayout.Hide();
            }
            if (res == true)
            {
                contentLayout.Show();
            }
            else
            {
                contentLayout.Hide();
            }
            contentLayout.UpdateLayout();
            return res;
        }

        /// <summary>
        /// Detaches every shared layout and widget from its parent without disposing it, so the
        /// next CreatePart can reattach them in the new profile's order. When titleLayout is null
        /// nothing was built yet and the method returns. contentList is cleared so the next build
        /// refills slots 0 to 5.
        /// </summary>
        private void UnparentPart()
        {
            FSLogger.InfoC("UnparentPart");
            if (titleLayout == null)
            {
                return;
            }
            titleLayout?.Unparent();
            infoLayout?.Unparent();

            logoLayout?.Unparent();

            contentFirstLayer?.Unparent();
            contentLayout?.Unparent();
            contentSecondLayer?.Unparent();

            imdbLayout?.Unparent();

            descriptionTextLayout?.Unparent();

            titleLogoLayout?.Unparent();
            titlePriceLayout?.Unparent();
            infoLogoLayout?.Unparent();

            title?.Unparent();
            discountInfo?.Unparent();
            hdrLogoImage?.Unparent();
            extraLogoinfo?.Unparent();
            price?.Unparent();
            parentalGuidance?.Unparent();
            hdr?.Unparent();
            year?.Unparent();
            seasonAndEpisode?.Unparent();
            imdbImage?.Unparent();
            imdbScore?.Unparent();
            descriptionText?.Unparent();
            badgeInfo?.Unparent();

            // Array slots that were never created stay null and are skipped.
            foreach (ImageBox d in divider)
            {
                if (d == null) { continue; }
                d.Unparent();
            }
            foreach (ImageBox l in logoImage)
            {
                if (l == null) { continue; }
                l.Unparent();
            }
            contentList.Clear();
        }

        /// <summary>
        /// Disposes every shared layout and widget and sets each static field to null through the
        /// ref calls, so a later CreatePart by any instance would create new ones. Divider and logo
        /// images are disposed but left in their arrays; Destroy replaces the arrays afterwards.
        /// </summary>
        private void DestroyPart()
        {
            if (titleLayout == null)
            {
                return;
            }
            FSLogger.InfoC("DestroyPart");
            EraseUtil.DisposeAndEraseLayout(ref titleLayout);
            EraseUtil.DisposeAndEraseLayout(ref infoLayout);

            EraseUtil.DisposeAndEraseLayout(ref logoLayout);

            EraseUtil.DisposeAndEraseLayout(ref contentFirstLayer);
            EraseUtil.DisposeAndEraseLayout(ref contentLayout);
            EraseUtil.DisposeAndEraseLayout(ref contentSecondLayer);

            EraseUtil.DisposeAndEraseLayout(ref imdbLayout);

            EraseUtil.DisposeAndEraseLayout(ref descriptionTextLayout);

            EraseUtil.DisposeAndEraseLayout(ref titleLogoLayout);
            EraseUtil.DisposeAndEraseLayout(ref titlePriceLayout);
            EraseUtil.DisposeAndEraseLayout(ref infoLogoLayout);

            EraseUtil.DisposeAndEraseComponent(ref title);
            EraseUtil.DisposeAndEraseComponent(ref discountInfo);

            EraseUtil.DisposeAndEraseComponent(ref hdrLogoImage);

            EraseUtil.DisposeAndEraseComponent(ref extraLogoinfo);

            EraseUtil.DisposeAndEraseComponent(ref price);

            EraseUtil.DisposeAndEraseComponent(ref parentalGuidance);
            EraseUtil.DisposeAndEraseComponent(ref hdr);
            EraseUtil.DisposeAndEraseComponent(ref year);
            EraseUtil.DisposeAndEraseComponent(ref seasonAndEpisode);

            EraseUtil.DisposeAndEraseComponent(ref imdbImage);
            EraseUtil.DisposeAndEraseComponent(ref imdbScore);

            EraseUtil.DisposeAndEraseComponent(ref descriptionText);

            EraseUtil.DisposeAndEraseComponent(ref badgeInfo);

            foreach (ImageBox d in divider)
            {
                d.Unparent();
                d.Dispose();
            }
            foreach (ImageBox l in logoImage)
            {
                l.Unparent();
                l.Dispose();
            }
            contentList.Clear();
        }

        /// <summary>
        /// Releases the shared parts, then the per-instance animation and root. The static arrays
        /// are replaced with empty ones and the list is set to null afterwards, so this object
        /// cannot be used again after this call.
        /// </summary>
        public virtual void Destroy()
        {
            DestroyPart();
            // Since the arrays are static, fresh null-filled arrays mean the next CreateLogoInfo
            // or CreateContentInfo creates new images instead of reusing disposed ones.
            divider = new ImageBox[maxDividerImage];
            logoImage = new ImageBox[maxLogoImageCount];
            contentList = null;

            // The animation and the root frame belong to this instance only, so they are released
            // after the shared parts.
            EraseUtil.DisposeAndEraseAni(ref textAppearAnimation);
            EraseUtil.DisposeAndEraseLayout(ref rootLayout);
        }
    }
}
