/*
 * Shows a bookmark as a content preview tile: the inherited image view supplies the image area,
 * and this class places a centred title and an optional subtitle over it. Create builds a flex
 * layout inside mainImageBox and two text boxes, then binds the entity's data. Update later
 * rebinds new entities the same way. Each binding copies the texts and rebuilds the layout, sized
 * from viewSize, which CalculateImageSize derives from the parent height. Destroy releases the
 * layout and text boxes this class owns before the base view is torn down.
 */
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using UIThemeManager = Tizen.TV.UIFW.UIConfig.UIThemeManager;
using NUIConstants = Tizen.NUI.Constants;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// VPHomeBookMarkView
    /// </summary>
    internal class VPHomeBookMarkView : VPHomeImageView
    {
        public static readonly string CLASS_ID = "BookmarkContent";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display Bookmark in Contents Browser.";

        Layout textFlexV;
        TextBox title;
        TextBox subtitle;

        private static readonly int imageBoxHeight = 22;
        private static readonly int contentPreviewWidth = 52;
        /// <summary>
        /// Base tile size of 52 by 22 units. CalculateImageSize uses it as the size when there is
        /// no parent height, and otherwise as the aspect ratio to scale by.
        /// </summary>
        private static readonly UnitSize unfocusedSize = new UnitSize(contentPreviewWidth, imageBoxHeight);

        public VPHomeBookMarkView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Factory that builds an instance using this class's CLASS_ID as its class id.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeBookMarkView(parent, CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, entity);

            using (CheckTime chekTime = new CheckTime("Create BookMarkContentView"))
            {
                textFlexV = new Layout(LayoutTypes.FlexH);
                textFlexV.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                textFlexV.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                textFlexV.Name = "textFlexV";
                textFlexV.LayoutParam.ItemGap = 1;
                textFlexV.LayoutParam.Align = Aligns.TopCenter | Aligns.LeftCenter;
                // Only the layout is attached here. The text boxes are added to it later by
                // UpdateTextLayout, once their text is known.
                this.mainImageBox.Add(textFlexV);

                // The title starts 48 units wide (52 minus 4). UpdateTextLayout later resizes it
                // to the current view width minus 4.
                title = new TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "title",
                    HorizontalAlign = HorizontalAlignment.Center,
                    ThemeTextColorChip = "CC_Basic1100",
                    PointSize = Constant.T28,
                    UnitSizeHeight = 6,
                    UnitSizeWidth = contentPreviewWidth - 4,
                    TextWeight = "QuavilorOneUI_700",
                    OverflowOption = 4,
                };
                title.InputEnabler["Touch"] = false;
                title.InputEnabler["Tap"] = false;
                title.UpdateLayout();

                subtitle = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = "subtitle",
                    HorizontalAlign = HorizontalAlignment.Center,
                    ThemeTextColorChip = "CC_Basic1100",
                    PointSize = Constant.T16,
                    UnitSizeHeight = 8,
                    UnitSizeWidth = contentPreviewWidth - 4,
                    TextWeight = "QuavilorOneUI_500",
                    OverflowOption = 1,
                };
                subtitle.InputEnabler["Touch"] = false;
                subtitle.InputEnabler["Tap"] = false;
                subtitle.UpdateLayout();

                textFlexV.UpdateLayout();
            }
            UpdateView(entity);
        }

        /// <summary>
        /// Rebuilds the text layout on every bind. Both boxes are detached first, so neither is
        /// added twice and a subtitle that has become empty is dropped. The title is always shown,
        /// and the subtitle only when it has text. Sizes come from viewSize, so the text follows
        /// the tile scaling set by CalculateImageSize.
        /// </summary>
        private void UpdateTextLayout()
        {
            subtitle.Unparent();
            title.Unparent();

            textFlexV.UnitSize = viewSize;

            title.UnitSizeWidth = viewSize.Width - 4;
            // Portrait mode uses the smaller T24 title size; otherwise the title uses T28.
            title.PointSize = PortraitMode ? Constant.T24 : Constant.T28;

            subtitle.UnitSizeWidth = viewSize.Width - 4;

            // UpdateView always assigns a non-null string, so in practice this checks only whether
            // the subtitle is empty.
            if (string.IsNullOrEmpty(subtitle.Text))
            {
                textFlexV.Add(title);
                textFlexV.UpdateLayout();
            }
            else
            {
                textFlexV.Add(title);
                textFlexV.Add(subtitle);

                textFlexV.UpdateLayout();
            }
        }

        private void UpdateView(Entity entity)
        {
            using (var chekTime = new CheckTime("BindData BookMarkContentView"))
            {
                var uiData = GetUIData(entity);

                // Null data fields become empty strings, so the subtitle test in UpdateTextLayout
                // and the log always see a defined value.
                title.Text = uiData.title ?? string.Empty;
                subtitle.Text = uiData.subtitle ?? string.Empty;
                
                FSLogger.DebugC("title  = %s1, subtitle = %s2", title.Text, subtitle.Text);

                // Must run after the texts are assigned, because the layout uses the subtitle text
                // to decide whether the subtitle is shown.
                UpdateTextLayout();
            }
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);
            // Disposes the components created in Create, then lets the base class release its own.
            EraseUtil.DisposeAndEraseComponent(ref title);
            EraseUtil.DisposeAndEraseComponent(ref subtitle);
            EraseUtil.DisposeAndEraseLayout(ref textFlexV);
            base.Destroy();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // Focus is forwarded to both text boxes, including a subtitle that is not currently in
            // the layout.
            title.SetFocus();
            subtitle.SetFocus();
        }
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            title.KillFocus();
            subtitle.KillFocus();
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Also stores the result in viewSize, which UpdateTextLayout reads. Example: with
        /// ParentHeight 44 the tile becomes 52*44/22 = 104 wide by 44 high, keeping the 52:22
        /// ratio. With a parent height of 0 the base 52 by 22 size is used.
        /// </summary>
        public override UnitSize CalculateImageSize(string imagePath)
        {
            if (ParentHeight == 0)
            {
                viewSize = unfocusedSize;
            }
            else
            {
                viewSize = new UnitSize(unfocusedSize.Width * ParentHeight / unfocusedSize.Height, ParentHeight);
            }

            return viewSize;
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
