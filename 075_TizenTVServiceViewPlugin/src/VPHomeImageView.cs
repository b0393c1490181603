/*
 * Shows a home tile as one rounded, cropped image box, picking a focused or unfocused image URL
 * that follows the tile's focus state. Create builds the image box and a hidden title box, then
 * calls UpdateView, which Update also calls for each new entity. UpdateView resolves the image
 * URLs, falls back to a default image chosen by aspect ratio, and resizes the view. It also builds
 * or tears down an optional rank panel below the image and finishes through UpdateResource and
 * UpdateInnerLine. Focus changes rerun only those last two steps, and Destroy disposes every child
 * it owns.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPHomeImageView : VPFlexibleViewBase
    {
        /// <summary>
        /// Root image component. The rank panel and the high-contrast inner line are attached to
        /// it, so it must exist before CreateRank or CreateInnerLine run.
        /// </summary>
        protected ImageBox mainImageBox = null;
        /// <summary>
        /// Hidden text box whose text tracks the entity title; it is never shown.
        /// </summary>
        TextBox titleForVI = null;
        InnerLine innerLine = null;
        Layout attachLayout = null;
        Layout rankLayout = null;
        Layout rankImageLayout = null;
        Layout rankContentLayout = null;
        ImageBox rankImageBox = null;
        TextBox rankContentTextBox = null;
        TextBox rankDataTextBox = null;

        /// <summary>
        /// When set, UpdateResource clears the image URL instead of choosing a focused or unfocused
        /// one.
        /// </summary>
        protected bool NoBG = false;
        protected string focusedBGURL = null;
        protected string unfocusedBGURL = null;
        /// <summary>
        /// Last rank number whose icon was loaded, so the icon is reloaded only when the number
        /// changes. It is reset to empty by DisposeRank.
        /// </summary>
        private string rankNumber = string.Empty;
        /// <summary>
        /// Width-to-height ratio used to pick a default image when there is no unfocused URL and
        /// the entity gives no usable image size.
        /// </summary>
        protected double defaultImageRatio = 1.7;

        public static readonly string CLASS_ID = "ImagePreview";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display HomeImageTileBasic01 in Home.\n" +
            "@Required Item : focused_icon\n";

        public VPHomeImageView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            CLog.Info("");
        }

        public override void Create(FluxView myView, Entity entity)
        {
            // The base class is set up first, because the code below adds children to myView.
            base.Create(myView, entity);

            using (var time = new CheckTime("Create ImagePreview"))
            {
                FocusLine = FocusLineEffect.None;

                mainImageBox = new ImageBox()
                {
                    Name = "imagebox",

                    PressedStateEnabled = true,
                    ScaleType = ImageBox.ScaleTypes.Crop,
                    SynchronousLoading = false,
                    UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.XXSmall,
                    RoundCornerEnabled = true,
                    RoundCornerStrokeEnabled = true,
                    LayoutParam = { WidthResizePolicy = ResizePolicyTypes.Fixed, HeightResizePolicy = ResizePolicyTypes.Fixed },
                    InputEnabler = { ["Touch"] = false, ["Tap"] = false},
                    ThemeColor = { ["PlaneColorInternal"] = { ColorChip = "CC_BG220", } },
                };
                // Hover is turned off as well, so touch, tap and hover input are all disabled on
                // the image box.
                mainImageBox.InputEnabler["Hover"] = false;
                myView.Add(mainImageBox);

                titleForVI = new TextBox("C_TextBoxSingleLine_01");
                myView.Add(titleForVI);
                titleForVI.Hide();

                // Runs last because UpdateView writes to both mainImageBox and titleForVI.
                UpdateView(entity);
            }
        }

        /// <summary>
        /// Builds the rank panel lazily. Each part is created only while its field is null, so
        /// repeated calls from UpdateView add nothing new, and a call after DisposeRank rebuilds
        /// the whole tree. The nesting is attachLayout, then rankLayout, then an image column and a
        /// text column.
        /// </summary>
        private void CreateRank()
        {
            CLog.Info("");
            if (attachLayout == null)
            {
                // With a bottom-right parent origin and a top-right pivot, this layout's top-right
                // corner sits at the image box's bottom-right corner, so the panel hangs below the
                // image. Its width is the view width plus 4, and UpdateView keeps that width in
                // sync.
                attachLayout = new Layout(LayoutTypes.Linear)
                {
                    ParentOrigin = Tizen.NUI.ParentOrigin.BottomRight,
                    PivotPoint = Tizen.NUI.PivotPoint.TopRight,
                    PositionUsesPivotPoint = true,
                    UnitSizeWidth = viewSize.Width + 4,
                    UnitSizeHeight = 12,
                };
                attachLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                attachLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                attachLayout.LayoutParam.ItemGap = 0;
                attachLayout.LayoutParam.Align = Aligns.TopRight;
                mainImageBox.Attach(attachLayout);
            }

            if (rankLayout == null)
            {
                rankLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "rankLayout",
                    UnitSizeHeight = 14,
                };
                rankLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                rankLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                rankLayout.LayoutParam.ItemGap = 0;
                attachLayout.Add(rankLayout);
            }

            if (rankImageLayout == null)
            {
                rankImageLayout = new Layout(LayoutTypes.Linear)
                {
                    Name = "rankImageLayout",
                    UnitSizeWidth = 12,
                };
                rankImageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                rankImageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                rankImageLayout.LayoutParam.Align = Aligns.TopLeft;
                rankLayout.Add(rankImageLayout);
            }

            if (rankContentLayout == null)
            {
                rankContentLayout = new Layout(LayoutTypes.Linear)
                {
                    Name = "rankContentLayout",
                };
                rankContentLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
                rankContentLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                rankContentLayout.LayoutParam.Align = Aligns.TopLeft;
                rankContentLayout.LayoutParam.Padding.Top = 4;
                rankContentLayout.LayoutParam.ItemGap = 0;
                rankLayout.Add(rankContentLayout);
            }

            if (rankImageBox == null)
            {
                rankImageBox = new ImageBox("C_ImageBox_01")
                {
                    Name = "rankImageBox",
                    UnitSize = new UnitSize(12, 10),
                };
                rankImageLayout.Add(rankImageBox);
            }

            if (rankContentTextBox == null)
            {
                rankContentTextBox = new TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "rankContentTextBox",
                    UnitSizeHeight = 6,
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_600",
                    PointSize = Constant.T28,
                };
                rankContentTextBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                rankContentTextBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                rankContentTextBox.LayoutParam.ItemAlign = Aligns.LeftCenter;
                // Placeholder text; UpdateView overwrites it with the entity's rank content
                // whenever the two differ.
                rankContentTextBox.Text = "Content Tile Info Area";
                rankContentLayout.Add(rankContentTextBox);
            }

            if (rankDataTextBox == null)
            {
                rankDataTextBox = new TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "rankDataTextBox",
                    UnitSizeHeight = 4,
                    ThemeTextColorChip = "CC_Point3100",
                    TextWeight = "QuavilorOneUI_400",
                    PointSize = Constant.T20,
                };
                rankDataTextBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                rankDataTextBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                rankDataTextBox.LayoutParam.ItemAlign = Aligns.LeftCenter;
                rankDataTextBox.Text = "Data information area why it was ranked";
                rankContentLayout.Add(rankDataTextBox);
            }
        }
        /// <summary>
        /// Factory that hides the base Alloc and creates the plugin with CLASS_ID as its class id.
        /// </summary>
        public new static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            CLog.Info("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeImageView(parent, CLASS_ID, instanceId);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            CLog.Info("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);

            // A focused tile is never marked selected.
            mainImageBox.Selected = false;
            // SetFocus runs only when the image box reports a state that lacks "Focused". If the
            // state is unknown (null), no call is made.
            if (mainImageBox.State?.CurrentState != null && mainImageBox.State?.CurrentState?.Contains("Focused") == false)
            {
                CLog.Info("MainImageBox.SetFocus");
                mainImageBox.SetFocus();
            }

            UpdateResource();
            UpdateInnerLine(true);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            CLog.Info("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            // The selected flag from the caller is kept on the image box while the tile is
            // unfocused.
            mainImageBox.Selected = selected;

            UpdateResource();
            UpdateInnerLine(false);
        }
        public override void Update(Entity entity)
        {
            base.Update(entity);

            UpdateView(entity);
        }

        /// <summary>
        /// Each step compares before it writes, so calling this repeatedly with the same entity
        /// changes nothing visible.
        /// </summary>
        void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);
            HomeExtension homeExtension = GetHomeExtension(uiData);

            // Fills focusedBGURL and unfocusedBGURL from the entity's focused_icon and
            // unfocused_icon.
            rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out focusedBGURL, out unfocusedBGURL);

            CLog.Debug("focusedBGURL : %s1, unfocusedBGURL : %s2", focusedBGURL, unfocusedBGURL);
            if (!string.IsNullOrWhiteSpace(unfocusedBGURL))
            {
                CalculateImageSize(unfocusedBGURL);
            }
            else
            {
                // Example: a 1080 by 1920 image gives 0.5625, so the 2_3 default is used. A 1000
                // by 1000 image gives 1.0, so the 1_1 default is used. With a zero or missing size
                // the ratio stays 1.7, which is above 1.2, so the 16_9 default is used.
                double imageRatio = defaultImageRatio;
                if (uiData.image_height > 0 && uiData.image_width > 0)
                {
                    imageRatio = (double)uiData.image_width / uiData.image_height;
                }
                if (imageRatio > 1.2)
                    focusedBGURL = unfocusedBGURL = VPGUIDef.DEFAUTL_IMAGE_16_9;
                else if (imageRatio > 0.9)
                    focusedBGURL = unfocusedBGURL = VPGUIDef.DEFAUTL_IMAGE_1_1;
                else
                    focusedBGURL = unfocusedBGURL = VPGUIDef.DEFAUTL_IMAGE_2_3;

                CalculateImageSize(unfocusedBGURL);
            }

            // The view and image box are resized only when viewSize differs from the current size.
            // The rank panel width is kept at viewSize width plus 4.
            if (MyFluxView.UnitSize != viewSize)
            {
                MyFluxView.UnitSize = viewSize;
                mainImageBox.UnitSize = viewSize;
                if (attachLayout != null)
                {
                    attachLayout.UnitSizeWidth = viewSize.Width + 4;
                }
            }

            if (FSSystemProperty.IsSignage)
            {
                // On signage devices a dim extension lowers the image opacity to 0.4; otherwise
                // the opacity is 1.0.
                mainImageBox.Opacity = (homeExtension?.dim == true) ? 0.4f : 1.0f;
            }

            string titleStr = uiData.title;
            if (titleForVI.Text != titleStr)
            {
                titleForVI.Text = titleStr;
            }

            // The rank panel exists only while the extension has a non-empty rank_number. A null
            // extension or an empty number removes it.
            if (!string.IsNullOrEmpty(homeExtension?.rank_number))
            {
                CreateRank();
                if (rankNumber != homeExtension.rank_number)
                {
                    rankNumber = homeExtension.rank_number;
                    // Example: rank number "3" gives home_i_icon_rank_num_3.svg.
                    string rankImageICon = "home_i_icon_rank_num_" + rankNumber + ".svg";
                    rankImageBox.ResourceUrl = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", rankImageICon);
                }
                if (rankContentTextBox.Text != homeExtension.rank_content)
                {
                    rankContentTextBox.Text = homeExtension.rank_content;
                }
                if (rankDataTextBox.Text != homeExtension.rank_data)
                {
                    rankDataTextBox.Text = homeExtension.rank_data;
                }
                attachLayout?.UpdateLayout();
            }
            else
            {
                DisposeRank();
            }

            UpdateResource();
            UpdateInnerLine(Focused);
        }

        /// <summary>
        /// Chooses the image for the current state. Dummy tiles and NoBG tiles show no image, and
        /// other tiles show the focused or unfocused URL that UpdateView resolved. The URL is
        /// assigned only when it differs, so the image is not set again needlessly.
        /// </summary>
        internal override void UpdateResource()
        {
            base.UpdateResource();
            if (isDummy || NoBG)
            {
                if (mainImageBox.ResourceUrl != null)
                {
                    mainImageBox.ResourceUrl = null;
                }
            }
            else
            {
                if (Focused == false)
                {
                    if (mainImageBox.ResourceUrl != unfocusedBGURL)
                    {
                        mainImageBox.ResourceUrl = unfocusedBGURL;
                    }
                }
                else
                {
                    if (mainImageBox.ResourceUrl != focusedBGURL)
                    {
                        mainImageBox.ResourceUrl = focusedBGURL;
                    }

                }
            }
        }

        /// <summary>
        /// The inner line exists only in high contrast mode. It is created or resized and then
        /// coloured for the given focus. When high contrast is off it is disposed, so switching the
        /// mode takes effect on the next focus change or update.
        /// </summary>
        void UpdateInnerLine(bool focus)
        {
            if (SystemProperty.Instance.HighContrast)
            {
                CreateInnerLine();
                innerLine.ApplyStateColor(focus);
                innerLine.UpdateLayout();
            }
            else
            {
                EraseUtil.DisposeAndEraseComponent(ref innerLine);
            }
        }

        /// <summary>
        /// Creates the inner line once, as a child of the image box, and resizes it to viewSize on
        /// every call.
        /// </summary>
        void CreateInnerLine()
        {
            if (innerLine == null)
            {
                innerLine = new InnerLine();
                if (VPGUIDef.ROUND_CORNER_SUPPORT)
                {
                    innerLine.UnitCornerRadius = new Vector4(2, 2, 2, 2);
                }
                innerLine.Name = "innerLine";
                innerLine.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                innerLine.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                innerLine.ApplyStateColor(Focused);
                mainImageBox.Add(innerLine);
                innerLine.UpdateLayout();
                innerLine.RaiseToTop();           // InnerLine needs to be on top of Rank
            }
            innerLine.UnitSize = viewSize;
        }

        /// <summary>
        /// Disposes the rank panel leaves before their containers and ends with attachLayout.
        /// Clearing rankNumber makes the next CreateRank reload the rank icon.
        /// </summary>
        void DisposeRank()
        {
            EraseUtil.DisposeAndErase(ref rankContentTextBox);
            EraseUtil.DisposeAndErase(ref rankDataTextBox);
            EraseUtil.DisposeAndEraseLayout(ref rankContentLayout);
            EraseUtil.DisposeAndErase(ref rankImageBox);
            EraseUtil.DisposeAndEraseLayout(ref rankImageLayout);
            EraseUtil.DisposeAndEraseLayout(ref rankLayout);
            EraseUtil.DisposeAndEraseLayout(ref attachLayout);
            rankNumber = string.Empty;
        }

        public override void Destroy()
        {
            // The teardown is handed to FSEventManager.Send as a callback. Inside it, the rank
            // panel and other children are disposed before base.Destroy runs.
            FSEventManager.Send<FSEventManager.Object>(o =>
            {
                using (var time = new CheckTime("DestroyImagePreview"))
                {
                    DisposeRank();
                    EraseUtil.DisposeAndEraseComponent(ref titleForVI);
                    EraseUtil.DisposeAndEraseComponent(ref mainImageBox);
                    EraseUtil.DisposeAndEraseComponent(ref innerLine);
                    base.Destroy();
                }
            });
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
