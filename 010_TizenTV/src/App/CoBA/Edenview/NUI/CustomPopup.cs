/*
 * Builds and manages the body of a custom message-box popup: either a full-size image or a "nudge"
 * layout with a title, a subtitle, a body text and a logo image with a caption. CreateCustom reads
 * the box's type and builds the matching view. It also records a combined text string and a height
 * that the caller reads back through GetContents and Height. The stored type then routes later
 * UpdateLayout calls, which reapply portrait or landscape sizes, and DestroyCustom calls, which
 * dispose the widgets. Widgets are created only while their field is null, so repeated
 * CreateCustom calls reuse them until DestroyCustom has run.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Page = Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    //Custom popup contents (image or nudge)
    internal class CustomPopup {
        /// <summary>
        /// Set by CreateCustom and read by UpdateLayout and DestroyCustom; until the first
        /// CreateCustom it stays Custom, so those two methods only log.
        /// </summary>
        private MessageBox.MsgType type = MessageBox.MsgType.Custom;

        //root layout
        private Layout bgFlexV = null;

        //Property of image popup
        private ImageBox imageBox = null;

        //Nudge
        private Layout titleFlexV = null;
        private TextBox customTitle = null;
        private TextBox customSubtitle = null;
        private Layout middleFlexH = null;
        private Layout customContentsLayout = null;
        private TextBox customContents = null;
        private Layout imageLayout = null;
        private TextBox imageText = null;

        /// <summary>
        /// Height reported before any popup is built; CreateCustomImage sets 32 and
        /// CreateCustomNudge sets the root's unit height (84 in portrait, 72 in landscape), while
        /// unsupported types leave it unchanged.
        /// </summary>
        private int customHeight = 33;
        /// <summary>
        /// Combined text for the popup, null until a CreateCustom call assigns it.
        /// </summary>
        private string contents = null;

        internal View CustomView { get; private set; } = null;

        private string nudgeImageUrl
        {
            // Picks one of four logo assets from two flags, the China TV flag and high contrast,
            // and prefixes "4k/" on 4K resolution, e.g. a non-China TV in high contrast at 4K gets
            // "4k/account_img_nudge_logos_hc.9.webp".
            get
            {
                string assetPath = (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K)? "4k/" : "";
                if (FSSystemProperty.IsChinaTV)
                {
                    return SystemProperty.Instance.HighContrast ? ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", assetPath + "account_img_nudge_logos_hc_cn.9.webp") :
                        ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", assetPath + "account_img_nudge_logos_cn.9.webp");
                }
                else
                {
                    return SystemProperty.Instance.HighContrast ? ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", assetPath + "account_img_nudge_logos_hc.9.webp") :
                        ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", assetPath + "account_img_nudge_logos.9.webp");
                }
            }
        }

        /// <summary>
        /// Unit height of the current custom body, as last set by CreateCustom or UpdateLayout.
        /// </summary>
        internal int Height()
        {
            return customHeight;
        }

        /// <summary>
        /// Stores the box's type before building, so later UpdateLayout and DestroyCustom calls act
        /// on the same kind of view; returns null for types with no custom body and for a nudge
        /// with bad extra contents.
        /// </summary>
        internal View CreateCustom(MessageBox msgBox)
        {
            type = msgBox.Type();
            switch (type)
            {
                case MessageBox.MsgType.Image:
                    {
                        CustomView = CreateCustomImage(msgBox);
                        break;
                    }
                case MessageBox.MsgType.Nudge:
                    {
                        CustomView = CreateCustomNudge(msgBox);
                        break;
                    }
                case MessageBox.MsgType.List:
                default:
                    {
                        // Unsupported types still get their contents text recorded, so GetContents
                        // returns the plain contents even though no view is built.
                        FSLogger.InfoC("Not support custom popup : %s1", FSLogger.GetEnumName(type));
                        contents = msgBox.Contents();

                        CustomView = null;
                        break;
                    }
            }
            return CustomView;
        }

        private View CreateCustomImage(MessageBox msgBox)
        {
            // The image box is built once; on later calls the existing box and its first
            // ResourceUrl are reused until DestroyCustomImage disposes it.
            if (imageBox == null)
            {
                imageBox = new ImageBox
                    {
                        WidthResizePolicy = ResizePolicyType.FillToParent,
                        HeightResizePolicy = ResizePolicyType.FillToParent,
                        ParentOrigin = ParentOrigin.Center,
                        PivotPoint = PivotPoint.Center,
                        PositionUsesPivotPoint = true,
                        ResourceUrl = msgBox.Image(),
                    };
            }

            contents = msgBox.Contents();
            customHeight = 32;

            return imageBox;
        }

        //create flexible view
        private Layout CreateCustomNudge(MessageBox msgBox)
        {
            // Index 0 is the caption under the logo and index 1 is the subtitle; any other count
            // logs an error and returns null, leaving contents and customHeight as they were.
            List<string> extraContents = msgBox.ExtraContents();
            if (extraContents == null || extraContents.Count != 2)
            {
                FSLogger.ErrorC("Need 2 extra contents for Nudge popup");
                return null;
            }
            // Portrait omits the body text because the body column is hidden in portrait; with
            // extras ["A","B"] and contents "C", portrait gives "B, A" and landscape gives "B, C,
            // A".
            if (Page.CurrentState.PortraitMode)
            {
                contents = extraContents[1] + ", " + extraContents[0];
            }
            else
            {
                contents = extraContents[1] + ", " + msgBox.Contents() + ", " + extraContents[0];
            }

            // Root column, fixed in height, that holds the title block above the middle row; its
            // unit size follows the orientation at creation time.
            if (bgFlexV == null)
            {
                bgFlexV = new Layout(LayoutTypes.FlexV)
                {
                    Name = nameof(bgFlexV),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    UnitSizeWidth = Page.CurrentState.PortraitMode ? 109 : 149,
                    UnitSizeHeight = Page.CurrentState.PortraitMode ? 84 : 72,
                    PositionUsesPivotPoint = true
                };

                bgFlexV.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                bgFlexV.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                bgFlexV.LayoutParam.ItemGap = 0;
                bgFlexV.LayoutParam.Padding.All = 0;
                bgFlexV.LayoutParam.Align = Aligns.TopCenter;
            }

            // Title block that stacks the title and subtitle; it is added to the root only when
            // created, so reuse adds no duplicate children.
            if (titleFlexV == null)
            {
                titleFlexV = new Layout(LayoutTypes.FlexV)
                {
                    Name = nameof(bgFlexV),
                    UnitSizeWidth = Page.CurrentState.PortraitMode ? 109 : 149,
                    UnitSizeHeight = Page.CurrentState.PortraitMode ? 37 : 25,
                };
                titleFlexV.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                titleFlexV.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                titleFlexV.LayoutParam.ItemGap = 1;
                titleFlexV.LayoutParam.Padding.Left = Page.CurrentState.PortraitMode ? 0 : 1;
                titleFlexV.LayoutParam.Padding.Right = Page.CurrentState.PortraitMode ? 0 : 1;
                titleFlexV.LayoutParam.Align = Aligns.TopCenter;

                bgFlexV.Add(titleFlexV);
            }

            if (customTitle == null)
            {
                // Title and subtitle texts are set only when their boxes are created, so a reused
                // nudge keeps the first message box's texts.
                customTitle = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = nameof(customTitle),
                    PointSize = T40,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Bottom,
                    UnitSizeHeight = Page.CurrentState.PortraitMode ? 21 : 14,
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_700",
                    Text = msgBox.Title()
                };
                customTitle.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                customTitle.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;

                titleFlexV.Add(customTitle);
            }

            if (customSubtitle == null)
            {
                customSubtitle = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = nameof(customSubtitle),
                    PointSize = T24,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Top,
                    UnitSizeHeight = Page.CurrentState.PortraitMode ? 15 : 10,
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_600",
                    Text = extraContents[1]
                };
                customSubtitle.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                customSubtitle.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;

                titleFlexV.Add(customSubtitle);
            }
            // Relayout the title block after its children may have been added, before the root is
            // laid out.
            titleFlexV.UpdateLayout();

            if (middleFlexH == null)
            {
                // Horizontal row holding the body text column on the left and the logo column on
                // the right, filling the root's remaining height.
                middleFlexH = new Layout(LayoutTypes.Linear)
                {
                    Name = nameof(middleFlexH),
                    UnitSizeHeight = 47,
                };
                middleFlexH.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                middleFlexH.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                middleFlexH.LayoutParam.ItemGap = 1;
                middleFlexH.LayoutParam.Padding.All = 0;
                middleFlexH.LayoutParam.Align = Aligns.TopCenter;

                bgFlexV.Add(middleFlexH);
                middleFlexH.UpdateLayout();
            }

            if (customContentsLayout == null)
            {
                customContentsLayout = new Layout(LayoutTypes.Linear)
                {
                    Name = nameof(customContentsLayout),
                    UnitSizeWidth = 88,
                    UnitSizeHeight = 47
                };
                customContentsLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                customContentsLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                customContentsLayout.LayoutParam.Padding.Left = 1;
                customContentsLayout.LayoutParam.Padding.Top = 1;
                customContentsLayout.LayoutParam.Align = Aligns.TopCenter;

                middleFlexH.Add(customContentsLayout);
                // The body column is hidden in portrait, where the narrower root leaves room
                // mainly for the logo column.
                if (Page.CurrentState.PortraitMode)
                {
                    customContentsLayout.Hide();
                }
                else
                {
                    customContentsLayout.Show();
                }
            }

            if (customContents == null)
            {
                customContents = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = nameof(customContents),
                    PointSize = T24,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Center,
                    UnitSizeWidth = 87,
                    UnitSizeHeight = 45,
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_400",
                    Text = msgBox.Contents()
                };
                customContents.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                customContents.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;

                customContentsLayout.Add(customContents);
            }
            // Lay out the body column now that its text box is attached.
            customContentsLayout.UpdateLayout();

            if (imageLayout == null)
            {
                // The logo is drawn as this column's background image, with the caption text laid
                // over it.
                imageLayout = new Layout(LayoutTypes.FlexV)
                {
                    UnitSizeWidth = 60,
                    UnitSizeHeight = 47,
                    BackgroundImage = nudgeImageUrl,
                };
                imageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                imageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                imageLayout.LayoutParam.Align = Aligns.Center;

                middleFlexH.Add(imageLayout);
            }

            if (imageText == null)
            {
                imageText = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = nameof(imageText),
                    PointSize = T12,
                    HorizontalAlign = HorizontalAlignment.Center,
                    VerticalAlign = VerticalAlignment.Center,
                    UnitSizeWidth = 60,
                    UnitSizeHeight = 9,
                    ThemeTextColorChip = "CC_Basic180",
                    TextWeight = "QuavilorOneUI_400",
                    Text = extraContents[0]
                };
                imageText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                imageText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

                imageLayout.Add(imageText);
            }
            // Inner containers are laid out first, then the middle row and the root, so the root
            // measures children that already have their sizes.
            imageLayout.UpdateLayout();

            middleFlexH.UpdateLayout();
            bgFlexV.UpdateLayout();

            // Height comes from the root's fixed unit height, so the caller sizes the popup to 84
            // units in portrait or 72 in landscape.
            customHeight = bgFlexV.UnitSizeHeight;
            return bgFlexV;
        }

        /// <summary>
        /// Returns the text built by the last CreateCustom call, or null if none has run.
        /// </summary>
        public string GetContents()
        {
            return contents;
        }

        /// <summary>
        /// Reapplies the orientation-dependent sizes, padding and body visibility that
        /// CreateCustomNudge set on first build; once the root exists, its other widgets were built
        /// in the same call, so only the root is checked for null.
        /// </summary>
        private void UpdateCustomNudge()
        {
            if (bgFlexV == null) return;

            bgFlexV.UnitSizeWidth = Page.CurrentState.PortraitMode ? 109 : 149;
            bgFlexV.UnitSizeHeight = Page.CurrentState.PortraitMode ? 84 : 72;
            titleFlexV.UnitSizeHeight = Page.CurrentState.PortraitMode ? 37 : 25;
            titleFlexV.LayoutParam.Padding.Left = Page.CurrentState.PortraitMode ? 0 : 1;
            titleFlexV.LayoutParam.Padding.Right = Page.CurrentState.PortraitMode ? 0 : 1;
            customTitle.UnitSizeHeight = Page.CurrentState.PortraitMode ? 21 : 14;
            customSubtitle.UnitSizeHeight = Page.CurrentState.PortraitMode ? 15 : 10;

            if (customContentsLayout != null)
            {
                if (Page.CurrentState.PortraitMode)
                {
                    customContentsLayout.Hide();
                }
                else
                {
                    customContentsLayout.Show();
                }
            }
            bgFlexV.UpdateLayout();
            middleFlexH.UpdateLayout();
            titleFlexV.UpdateLayout();

            // Keeps Height in step with the new orientation, e.g. 72 after turning to landscape.
            customHeight = bgFlexV.UnitSizeHeight;
        }

        /// <summary>
        /// Dispatches on the type recorded by CreateCustom; the image view only needs a relayout
        /// because it fills its parent.
        /// </summary>
        internal void UpdateLayout()
        {
            switch (type)
            {
                case MessageBox.MsgType.Image:
                    {
                        (CustomView as ImageBox)?.UpdateLayout();
                        break;
                    }
                case MessageBox.MsgType.Nudge:
                    {
                        UpdateCustomNudge();
                        break;
                    }
                case MessageBox.MsgType.List:
                default:
                    {
                        FSLogger.InfoC("Not support custom popup : %s1", FSLogger.GetEnumName(type));
                        break;
                    }
            }
        }

        /// <summary>
        /// Disposal follows the type from the last CreateCustom, then clears CustomView so callers
        /// see no view after this.
        /// </summary>
        internal void DestroyCustom()
        {
            switch (type)
            {
                case MessageBox.MsgType.Image:
                    {
                        DestroyCustomImage();
                        break;
                    }
                case MessageBox.MsgType.Nudge:
                    {
                        DestroyCustomNudge();
                        break;
                    }
                case MessageBox.MsgType.List:
                default:
                    {
                        FSLogger.InfoC("Not support custom popup : %s1", FSLogger.GetEnumName(type));
                        break;
                    }
            }

            CustomView = null;
        }

        private void DestroyCustomImage()
        {
            // The field is passed by reference so the helper can clear it, letting the next
            // CreateCustomImage build a new box.
            EraseUtil.DisposeAndErase(ref imageBox);
        }
        private void DestroyCustomNudge()
        {
            // Fields are passed by reference so they can be cleared, which makes the next
            // CreateCustomNudge rebuild every widget with fresh texts and sizes; the root is
            // disposed last.
            EraseUtil.DisposeAndErase(ref imageText);
            EraseUtil.DisposeAndErase(ref customSubtitle);

            EraseUtil.DisposeAndErase(ref imageLayout);
            EraseUtil.DisposeAndErase(ref customContents);
            EraseUtil.DisposeAndErase(ref titleFlexV);
            EraseUtil.DisposeAndErase(ref middleFlexH);
            EraseUtil.DisposeAndErase(ref customTitle);
            EraseUtil.DisposeAndErase(ref customContentsLayout);
            EraseUtil.DisposeAndErase(ref bgFlexV);
        }
    }
}
