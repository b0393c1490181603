/*
 * A sidebar tile view that looks up its title, image, layout and background plate from the
 * preset's element tree, then slides and fades the title (and an optional subtitle) in on focus
 * and out on unfocus. BindData copies a tile element's title, subtitle and icon URLs into the
 * view, creating the subtitle text box the first time one is needed and reading extra settings
 * from the element's JSON extension object. The background plate switches between a placeholder
 * color chip and a real color preset. UpdateNormalVisual always restores the placeholder. The real
 * color is applied at once by an unanimated focus, or when the shared animation finishes with the
 * title fully opaque.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class SideBarItemTileView : TileView
    {
        internal TextBox title = null;
        internal Component image = null;
        internal Layout rootLayout = null;
        internal UIPlate uiPlate = null;
        protected Layout titleLayout = null;
        protected TextBox subTitle = null;
        /// <summary>
        /// Set from the bound tile's ID in BindData; used to tag log lines and to match the
        /// currently selected page tile.
        /// </summary>
        protected string tileID = null;
        /// <summary>
        /// The element's focused icon, or its unfocused icon when no focused one is given.
        /// </summary>
        protected string focusedIconURL = null;
        /// <summary>
        /// Read from the "selected_icon" key of the extension JSON; shown instead of the focused
        /// icon only while this tile is the selected page tile.
        /// </summary>
        protected string selectedIconURL = null;
        /// <summary>
        /// True while the placeholder chip is applied, false after SetRealColorChip.
        /// </summary>
        protected bool isFakeColor = false;
        /// <summary>
        /// Taken from "is_icon_overlay" and stays true when that key is absent.
        /// </summary>
        protected bool isIconOverlay = true;

        /// <summary>
        /// Empty until BindData parses an extension object, then holds its "bp_id" value.
        /// </summary>
        public string bpId { get; private set; } = "";

        /// <summary>
        /// One animation serves both the fade-in and the fade-out. With StopFinal, stopping it
        /// partway leaves the animated properties at their end values, so a new transition starts
        /// from a settled state.
        /// </summary>
        private FluxAnimation opacityAni;

        public SideBarItemTileView(string presetName = "SideBarItemTileViewPreset") : base(presetName, false)
        {
            // Attribute must be assigned first because the focused and selected scales below are
            // read from it.
            Attribute = new TileViewAttribute(1f, 1f, 4);

            UpdateStateProperty(StateUtility.Normal, "Scale", new Vector3(1f, 1f, 1f));
            UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(Attribute.FocusedScale, Attribute.FocusedScale, 1));
            UpdateStateProperty(StateUtility.Selected, "Scale", new Vector3(Attribute.SelectedScale, Attribute.SelectedScale, 1));

            HighContrastStrokeEnabled = false;
            DefaultSelectMotionEnabled = true;
            RoundCornerEnabled = false;

            // These names must match the ones the preset registers; for example, "image" is
            // registered by SidebarItemCircleTileViewPreset.CreateImage. A missing name leaves the
            // field null.
            title = GetElement("title") as TextBox;
            image = GetElement("image") as Component;
            rootLayout = GetElement("RootLayout") as Layout;
            titleLayout = GetElement("titleLayout") as Layout;

            opacityAni = new FluxAnimation
            {
                EndAction = Animation.EndActions.StopFinal
            };
            // The finish handler is what turns on the real plate color after an animated focus.
            opacityAni.Finished += OpacityAniFinished;

            // The background is only adjusted when it is a UIPlate; otherwise uiPlate stays null
            // and both color chip methods only update the flag.
            if (GetElement("Background") is UIPlate)
            {
                uiPlate = GetElement("Background") as UIPlate;
                uiPlate.Shadow1Enable = false;
                uiPlate.Shadow2Enable = false;
                uiPlate.ThemeBackgroundStrokeColorChip = "CC_BG200";
            }

            // Tiles start with the placeholder color until they are first focused.
            SetFakeColorChip();
        }

        protected virtual void InputDeviceChanged()
        {
        }

        protected virtual bool OnTouchEvent(object source, TouchEventArgs e)
        {
            return false;
        }

        protected virtual bool OnHoverEvent(object source, HoverEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Runs after both the fade-out and the fade-in, but only the fade-in ends with the title
        /// at opacity 1, so only a completed focus animation switches to the real color.
        /// </summary>
        private void OpacityAniFinished(object sender, EventArgs e)
        {
            if (title.Opacity == 1f)
            {
                SetRealColorChip();
            }
        }

        /// <summary>
        /// The getter handles two image types and returns null for any other type or a null image.
        /// For ImageTileBasic the setter writes the Background plate's URL, not
        /// MainImageResourceURL.
        /// </summary>
        public string ImageResourceUrl
        {
            get
            {
                if (image is ImageBox)
                {
                    return (image as ImageBox).ResourceUrl;
                }
                
                if (image is ImageTileBasic)
                {
                    return (image as ImageTileBasic).MainImageResourceURL;
                }

                return null;
            }

            set
            {
                if (image != null)
                {
                    // A null or empty URL hides the image but leaves the previous URL in place.
                    if (string.IsNullOrEmpty(value))
                    {
                        image.Hide();
                    }
                    else
                    {
                        if (image is ImageBox)
                        {
                            ImageBox imageBox = image as ImageBox;
                            // The URL is written and logged only when it differs, so rebinding
                            // with the same icon does nothing.
                            if (imageBox.ResourceUrl != value)
                            {
                                imageBox.ResourceUrl = value;
                                LogC.I($"[{tileID}]-[{value}]");
                            }
                        }
                        else if (image is ImageTileBasic)
                        {
                            ImageTileBasic bg = image as ImageTileBasic;

                            if (bg.GetElement("Background") is UIPlate)
                            {
                                UIPlate plate = bg.GetElement("Background") as UIPlate;

                                if (plate != null)
                                {
                                    if (plate.PlaneImageResourceURL != value)
                                    {
                                        plate.PlaneImageResourceURL = value;
                                    }
                                }
                            }
                        }
                        // Any non-empty value shows the image, even when its type matched neither
                        // branch.
                        image.Show();
                    }
                }
            }
        }

        public virtual void UpdateNormalVisual(bool withAni)
        {
            // Stopping first jumps any running focus animation to its end values; Clear then drops
            // its tracks so they don't replay with the new ones.
            opacityAni.Stop();
            opacityAni.Clear();

            SetFakeColorChip();

            if (withAni == true)
            {
                int testX = 0;

                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    testX = title.UnitPositionX - 20;
                }
                else
                {
                    testX = title.UnitPositionX + 20;
                }

                // The fade lasts 100 ms but the slide lasts 500 ms, so the text is already
                // invisible for most of the slide. For example, with UnitPositionX at 10 the title
                // slides to 30, or to -10 when the direction is RTL.
                opacityAni.AnimateTo(title, "Opacity", 0f, 0, 100);
                opacityAni.AnimateTo(title, "UnitPositionX", testX, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);

                if (subTitle != null)
                {
                    opacityAni.AnimateTo(subTitle, "Opacity", 0f, 0, 100);
                    opacityAni.AnimateTo(subTitle, "UnitPositionX", testX, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                }

                opacityAni.Play();
            }
            else
            {
                // Without animation the text vanishes at once and its position is left unchanged.
                title.Opacity = 0f;

                if (subTitle != null)
                {
                    subTitle.Opacity = 0f;
                }
            }

            title.Hide();
        }

        public virtual void SetFakeColorChip()
        {
            isFakeColor = true;

            if (uiPlate != null)
            {
                uiPlate.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG200";
            }
        }

        /// <summary>
        /// Reverses SetFakeColorChip by clearing the chip and assigning the preset.
        /// </summary>
        public virtual void SetRealColorChip()
        {
            isFakeColor = false;

            if (uiPlate != null)
            {
                uiPlate.ThemeColor["PlaneColorInternal"].ColorChip = null;
                uiPlate.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane200";
            }
        }

        public virtual void UpdateFocusedVisual(bool withAni)
        {
            opacityAni.Stop();
            opacityAni.Clear();

            // The title is made transparent but shown before UpdateLayout, so the layout includes
            // it and x below reads its laid-out rest position.
            title.Opacity = 0f;
            title.Show();

            UpdateLayout();

            int x = title.UnitPositionX;

            if (withAni == true)
            {
                // The title starts 20 units off its rest position (left when the direction is
                // RTL, right otherwise) and slides back to x. The fade begins after a 150 ms
                // delay and runs for 300 ms inside the 500 ms slide.
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    title.UnitPositionX = title.UnitPositionX - 20;
                }
                else
                {
                    title.UnitPositionX = title.UnitPositionX + 20;
                }

                opacityAni.AnimateTo(title, "Opacity", 1f, 150, 300);
                opacityAni.AnimateTo(title, "UnitPositionX", x, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);

                if (subTitle != null)
                {
                    subTitle.Opacity = 0f;
                    // The subtitle starts from the title's already-shifted position. For example,
                    // with x at 10 and LTR, both start at 30 and slide back to 10.
                    subTitle.UnitPositionX = title.UnitPositionX;
                    opacityAni.AnimateTo(subTitle, "Opacity", 1f, 150, 300);
                    opacityAni.AnimateTo(subTitle, "UnitPositionX", x, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                }

                opacityAni.Play();
            }
            else
            {
                title.Opacity = 1f;
                title.UnitPositionX = x;

                if (subTitle != null)
                {
                    subTitle.Opacity = 1f;
                    subTitle.UnitPositionX = x;
                }

                // No animation runs here, so no Finished event will apply the real color; it is
                // set directly.
                SetRealColorChip();
            }

            title.Show();
        }

        public string TitleText
        {
            get => title?.Text;
            // Null, empty or whitespace values are still stored but hide the title. Text is only
            // assigned when it changes. Nothing happens when the title element is missing.
            set
            {
                if (title != null)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        if (title.Text != value)
                        {
                            title.Text = value;
                        }

                        title.Hide();
                    }
                    else
                    {
                        if (title.Text != value)
                        {
                            title.Text = value;
                        }

                        title.Show();
                    }
                }
            }
        }

        public string SubTitleText
        {
            get => subTitle?.Text;
            // subTitle is null until BindData creates it, so values set before then are ignored.
            set
            {
                if (subTitle != null)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        if (subTitle.Text != value)
                        {
                            subTitle.Text = value;
                        }

                        subTitle.Hide();
                    }
                    else
                    {
                        if (subTitle.Text != value)
                        {
                            subTitle.Text = value;
                        }

                        subTitle.Show();
                    }
                }
            }
        }

        public virtual void PageChanged(string selectedIcon = null, string systemColorPreset = null)
        {
        }

        public override void OnFocused(TileViewModel tile, string tts = null)
        {
            base.OnFocused(tile, tts);
            // The subtitle takes focus after the base focus handling, and loses it after the base
            // unfocus handling below.
            subTitle?.SetFocus();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            subTitle?.KillFocus();
        }

        public override void ResetView()
        {
            base.ResetView();
        }

        internal virtual void ReloadImage()
        {
        }

        public override void BindData(TileViewModel data)
        {
            // CurrentElement is read before base.BindData. A null element is logged and the method
            // returns after the base binding, leaving the previous title, icons and subtitle in
            // place.
            TileElement tileElement = data.CurrentElement;

            base.BindData(data);

            if (tileElement == null)
            {
                FSLogger.Exception(new Exception("tile element should not be null"));

                return;
            }

            JsonMap userDataJsonMap = new JsonMap();
            // isParsed is false when there is no extension object or when parsing fails. In that
            // case the JSON-based settings below are skipped and the focused icon is used.
            var isParsed = (tileElement != null &&
                tileElement.UiExtensionObject != null &&
                userDataJsonMap.Parse(tileElement.UiExtensionObject));

            LogC.I($"tileID : {data.Tile.ID}");
            tileID = data.Tile.ID;

            string focused = tileElement.FocusedIcon;
            string unFocused = tileElement.UnfocusedIcon;

            LogC.I($"tileElement.FocusedIcon {focused}, tileElement.UnfocusedIcon {unFocused}");

            focusedIconURL = focused ?? unFocused;

            if (this is SsoTileView && string.IsNullOrWhiteSpace(tileElement.Title))
            {
                TitleText = userDataJsonMap.GetValueStr(userDataJsonMap.GetNode("tooltip_msg"));
            }
            else
            {
                TitleText = tileElement.Title;
            }

            if (!string.IsNullOrEmpty(tileElement.Subtitle))
            {
                if (subTitle == null)
                {
                    // The subtitle box is created only once. At the same time the title is resized
                    // for a two-line layout. Later bindings without a subtitle keep that title
                    // size and only hide the subtitle.
                    subTitle = new TextBox("C_TextBoxSingleLine_01");
                    subTitle.UnitSize = new UnitSize(25, 3);
                    subTitle.PointSize = 12;
                    subTitle.TextWeight = "QuavilorOneUI_400";
                    subTitle.ThemeColor["TextColor"].ColorPreset = "CP_Home_Basic_1100";
                    titleLayout.Add(subTitle);

                    title.UnitSize = new UnitSize(25, 4);
                    title.PointSize = 20;
                    title.TextWeight = "QuavilorOneUI_600";
                }

                SubTitleText = tileElement.Subtitle;
            }
            else
            {
                // An empty value hides an existing subtitle.
                SubTitleText = string.Empty;
            }

            if (isParsed)
            {
                selectedIconURL = userDataJsonMap.GetValueStr(userDataJsonMap.GetNode("selected_icon"));
                isIconOverlay = userDataJsonMap.GetValueBool(userDataJsonMap.GetNode("is_icon_overlay")) ?? true;
                bpId = userDataJsonMap.GetValueStr(userDataJsonMap.GetNode("bp_id"));

                // The selected icon and the overlay color chip apply only when this tile's ID
                // equals the selected page tile's ID and a selected icon URL was given.
                if (!string.IsNullOrEmpty(tileID) && 
                    tileID.Equals(CurrentStateManager.SelectedPageTile?.ID) &&
                    !string.IsNullOrEmpty(selectedIconURL))
                {
                    ImageResourceUrl = selectedIconURL;
                    image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                }
                else
                {
                    ImageResourceUrl = focusedIconURL;
                }

                // A non-blank "color_table" value is registered as a color chip table, and the
                // time taken is measured.
                var csPresetStr = userDataJsonMap.GetValueStr(userDataJsonMap.GetNode("color_table"));

                if (!string.IsNullOrWhiteSpace(csPresetStr))
                {
                    using (new CheckTime("ColorTable"))
                    {
                        PresetController.RegisterColorChipTable(csPresetStr);
                    }
                }
            }
            else
            {
                ImageResourceUrl = focusedIconURL;
            }

            // Runs last so the layout reflects the new title, subtitle and image visibility.
            UpdateLayout();
        }

        public override void DisposeItem()
        {
            LogC.I();

            // Handlers are detached and the animation disposed before the base class disposes the
            // item.
            HoverEvent -= OnHoverEvent;
            TouchEvent -= OnTouchEvent;

            EraseUtil.DisposeAndEraseAni(ref opacityAni);

            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;

            base.DisposeItem();
        }        
    }
}
